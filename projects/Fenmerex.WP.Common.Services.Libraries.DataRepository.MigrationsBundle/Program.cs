/*
 * Serves as an Entity Framework Core migrations bundle entry point, passing the command-line
 * arguments to MigrationsBundle.Execute for the named DbContext type.
 */
using Microsoft.EntityFrameworkCore.Migrations.Design;

internal class Program
{
    /// <summary>
    /// One assembly, loaded by name, fills both assembly parameters; Execute's integer result
    /// becomes the process exit code.
    /// </summary>
    private static int Main(string[] args) => MigrationsBundle.Execute("Fenmerex.WP.Common.Services.Libraries.DataRepository.DataDbContext", System.Reflection.Assembly.Load(new System.Reflection.AssemblyName("Fenmerex.WP.Common.Services.Libraries.DataRepository")), System.Reflection.Assembly.Load(new System.Reflection.AssemblyName("Fenmerex.WP.Common.Services.Libraries.DataRepository")), args);
}
