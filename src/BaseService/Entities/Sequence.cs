using System.ComponentModel.DataAnnotations;

namespace GALREVAN.BaseService.Entities;

public class Sequence
{
    public virtual Guid Id { get; set; }
    public virtual Guid ApplicationId { get; set; }
    public virtual string Code { get; set; }
    public virtual string Name { get; set; }
    public virtual string Implementation { get; set; }
    public virtual bool IsActive { get; set; }
    public virtual string? Prefix { get; set; }
    public virtual string? Suffix { get; set; }

    // Of two calls that advance the counter at once, one fails rather than repeat a number.
    [ConcurrencyCheck]
    public virtual int NumberNext { get; set; }
    public virtual int NumberIncrement { get; set; }
    public virtual int Padding { get; set; }
}
