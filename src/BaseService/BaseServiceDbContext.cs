/*
 * Gives Entity Framework Core access to the stored sequences as one queryable table.
 */
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseService;

public class BaseServiceDbContext(DbContextOptions<BaseServiceDbContext> options) : DbContext(options)
{
    public DbSet<Entities.Sequence> Sequences { get; set; }
}
