/*
 * Builds the web app. It registers versioned controllers, a SQLite database context, a per-request
 * sequence service and a single request helper. It then creates the database schema before mapping
 * routes, so the first request finds the tables in place.
 */
using GALREVAN.BaseService.Business.Sequence;
using GALREVAN.Framework.Common;
using Microsoft.EntityFrameworkCore;

namespace GALREVAN.BaseService;

// Both BaseService and ResPartners start here; each serves its own assembly's controllers.
public static class BaseServiceHost
{
    public static WebApplication Build(string[] args)
    {
        var builder = WebApplication.CreateBuilder(args);
        builder.Services.AddControllers();
        builder.Services.AddApiVersioning().AddMvc();
        builder.Services.AddDbContext<BaseServiceDbContext>(options =>
            options.UseSqlite(builder.Configuration.GetConnectionString("BaseService")));
        builder.Services.AddScoped<ISequenceService, SequenceService>();
        builder.Services.AddSingleton<IHttpRequestHelper, HttpRequestHelper>();

        var app = builder.Build();
        // The context is registered as scoped, so it has to be resolved from a scope.
        // EnsureCreated builds the schema from the model when the database is new, without
        // migrations.
        using var scope = app.Services.CreateScope();
        scope.ServiceProvider.GetRequiredService<BaseServiceDbContext>().Database.EnsureCreated();
        app.MapControllers();
        return app;
    }
}
