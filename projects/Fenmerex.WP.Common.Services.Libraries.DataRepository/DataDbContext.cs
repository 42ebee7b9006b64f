using System;
using System.Data.Common;
using System.IO;
using Microsoft.EntityFrameworkCore;
using Microsoft.EntityFrameworkCore.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.DataRepository.DataEntities.TachoSwap;
#nullable disable

namespace Fenmerex.WP.Common.Services.Libraries.DataRepository
{
    /// <summary>
    /// Defines the database context for the local SQLite database connection.
    /// </summary>
    internal class DataDbContext : DbContext
    {
        /// <summary>
        /// Gets or sets the path to the local data folder in the shared programdata location.
        /// </summary>
        internal static string dbPath = Path.Join(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "Fenmerex", "Optimo");

        /// <summary>
        /// Gets or sets the filename for the database
        /// </summary>
        private static readonly string dbName = "appdata.db";

        /// <summary>
        /// One row per saved swap record; SaveTachoSwapRecord keeps at most one here.
        /// </summary>
        public DbSet<TachoSwapRecord> TachoSwapRecords { get; set; }

        public DbSet<TachoRDI> TachoRDIs { get; set; }

        protected override void OnConfiguring(DbContextOptionsBuilder optionsBuilder)
        {
            // Every new context resolves the same file in the shared application-data folder, so
            // all users of the machine share one database. The migrations bundle may replace the
            // connection (--connection) after this runs.
            optionsBuilder.UseSqlite("Data Source=" + Path.Join(dbPath, dbName)).AddInterceptors(new DefaultFolderCreator());
        }

        /// <summary>
        /// SQLite creates the database file but not missing folders, so the default folder must exist
        /// before a connection to the default file opens; another connection leaves it alone.
        /// </summary>
        private sealed class DefaultFolderCreator : DbConnectionInterceptor
        {
            public override InterceptionResult ConnectionOpening(DbConnection connection, ConnectionEventData eventData, InterceptionResult result)
            {
                if (connection.DataSource == Path.Join(dbPath, dbName) && !Directory.Exists(dbPath))
                {
                    Directory.CreateDirectory(dbPath);
                }

                return result;
            }
        }
    }
}
