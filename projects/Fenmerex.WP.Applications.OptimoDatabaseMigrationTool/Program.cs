namespace Fenmerex.WP.Applications.OptimoDatabaseMigrationTool
{
    #region Using Directives

    using System;
    using System.Diagnostics;
    using System.Reflection;

    using CommandLine;
    using CommandLine.Text;

    using DbUp;

    using Fenmerex.WP.Applications.OptimoDatabaseMigrationTool.DA;

    #endregion

    /// <summary>
    /// The Program class
    /// </summary>
    public class Program
    {
        /// <summary>
        /// The options
        /// </summary>
        private class Options
        {
            #region Properties
            
            /// <summary>
            /// Gets or sets the server name.
            /// </summary>
            /// <value>
            /// The server name.
            /// </value>
            [Option("ServerName", Default = @".\Workshop", Required = false, HelpText = "Server Name")]
            public string ServerName { get; set; }
            
            /// <summary>
            /// Gets or sets the name of the database.
            /// </summary>
            /// <value>
            /// The name of the database.
            /// </value>
            [Option("DatabaseName", Required = false, Default = "WorkshopPlatform", HelpText = "Database Name")]
            public string DatabaseName { get; set; }

            /// <summary>
            /// Gets or sets the optimo version.
            /// </summary>
            /// <value>
            /// The optimo version.
            /// </value>
            [Option("OptimoVersion", Default = "2.4.0.76", Required = false, HelpText = "Server Name")]
            public string OptimoVersion { get; set; }

            /// <summary>
            /// Gets or sets a value indicating whether the tests are run.
            /// </summary>
            /// <value>
            ///   <c>true</c> if the tests are run; otherwise, <c>false</c>.
            /// </value>
            [Option("RunTests", Required = false, Default = true, HelpText = "")]
            public bool RunTests { get; set; }

            #endregion

            #region public functions
            /// <summary>
            /// Gets the usage.
            /// </summary>
            /// <returns></returns>
            public string GetUsage(ParserResult<Options> result)
            {
                // Parsing errors are folded into the help text, so a bad argument prints the usage
                // instead of failing silently.
                return HelpText.AutoBuild(result, (HelpText current) => HelpText.DefaultParsingErrorsHandler(result, current));
            }
            #endregion
        }
        #region Variables

        /// <summary>
        /// The default_server
        /// Default server path
        /// </summary>
        private const string default_server = @".\Workshop";
        
        /// <summary>
        /// The default_database_name
        /// default database name
        /// </summary>
        private const string default_database_name = "WorkshopPlatform";

        /// <summary>
        /// The server name
        /// </summary>
        private static string serverName;
        /// <summary>
        /// The database name
        /// </summary>
        private static string databaseName;

        /// <summary>
        /// The optimo version
        /// </summary>
        private static string optimoVersion;

        #endregion

        #region Property
        
        /// <summary>
        /// Gets or sets a value indicating whether [run tests].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [run tests]; otherwise, <c>false</c>.
        /// </value>
        protected static bool RunTests { get; set; }
        
        #endregion

        #region private function
        /// <summary>
        /// Mains this instance.
        /// </summary>
        /// <returns></returns>
        private static int Main()
        {
            // GetCommandLineArgs includes the executable path as its first element, unlike the
            // args of Main(string[]), so the parser sees that path too.
            string[] args = Environment.GetCommandLineArgs();

            // Handle special args/options
            Options options = new Options();

            Parser parser = new Parser();
            // When parsing fails, only server and database fall back to their defaults;
            // optimoVersion stays null and RunTests stays false, so no legacy scripts run and no
            // report is printed.
            if (parser.ParseArguments<Options>(args).WithParsed(o => options = o).Tag == ParserResultType.Parsed)
            {
                // Options
                if (options.ServerName != null)
                {
                    // The option attributes carry the same defaults as the constants below, so an
                    // omitted switch still yields a usable value here.
                    serverName = options.ServerName;
                }

                if (options.DatabaseName != null)
                {
                    databaseName = options.DatabaseName;
                }

                // RunTests defaults to true in Options, so the report runs unless the switch turns
                // it off.
                RunTests = options.RunTests;

                optimoVersion = options.OptimoVersion;
            }
            else
            {
                // default
                serverName = default_server;
                databaseName = default_database_name;
            }

            int res;

            // Integrated security means the tool connects as the Windows account running it, and
            // that account needs rights to alter the database.
            string connectionString = "server=" + serverName + ";initial catalog=" + databaseName + ";integrated security=true";

            // Legacy scripts must run before the embedded ones, because the embedded scripts
            // assume the schema the legacy chain leaves behind. Its return value is ignored, so a
            // failed legacy run does not stop the embedded upgrade.
            EnsureDatabaseAtbase(connectionString, optimoVersion);

            // DbUp records each applied script in its journal table, so running this tool again
            // applies only embedded scripts not yet recorded.
            var upgrader = 
                DeployChanges.To
                    .SqlDatabase(connectionString)
                    .WithScriptsEmbeddedInAssembly(Assembly.GetExecutingAssembly())
                    .LogToConsole()
                    .Build();

            var result = upgrader.PerformUpgrade();

            if (!result.Successful)
            {
                Console.ForegroundColor = ConsoleColor.Red;
                Console.WriteLine(result.Error);
                Console.ResetColor();
                // Waits for a key so the error stays visible; on an unattended run this blocks
                // until input arrives.
                Console.ReadKey();
                res = -1;
            }
            else
            {
                Console.ForegroundColor = ConsoleColor.Green;
                Console.WriteLine("Success!");
                Console.ResetColor();
                res = 0;
            }

            // The report runs after the upgrade whether it succeeded or failed.
            if (RunTests)
            {
                DisplayProblems();
            }

            return res;
        }
        
        /// <summary>
        /// This function checks the current database Version, compares it with the current,
        /// And applies the box scripts if necessary
        /// </summary>
        /// <param name="connectionString">The Connection string used to connect to the database</param>
        /// <param name="version">The given version for checking</param>
        /// <returns>True if success</returns>
        private static bool EnsureDatabaseAtbase(string connectionString, string version)
        {
            // The serial number is read before any script runs, because the legacy migration drops
            // it and it is written back afterwards.
            DatabaseModel model = new DatabaseModel(serverName, databaseName);
            string serialNumber = model.GetSerialNumber();
            bool needsUpgrade = false;
            
            // The legacy scripts are expected under the 32-bit Program Files folder of the
            // installed application, not beside this tool.
            string startingFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\Fenmerex\WPCoreApplications\WPCoreApplications";

            switch (version)
            {
                case "2.3.2.2653":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_2322653\";
                    needsUpgrade = true;
                    break;
                case "2.3.1.2645":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_2312645\";
                    needsUpgrade = true;
                    break;
                case "2.2.0.2541":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_2202541\";
                    needsUpgrade = true;
                    break;
                case "2.1.0.2534":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_2102534\";
                    needsUpgrade = true;
                    break;
                // 2.0.1.2171 and 2.0.0.2171 share one script folder.
                case "2.0.1.2171":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_2002171\";
                    needsUpgrade = true;
                    break;
                case "2.0.0.2171":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_2002171\";
                    needsUpgrade = true;
                    break;
                case "1.3.1.10":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_13110\";
                    needsUpgrade = true;
                    break;
                case "1.2.0.1987":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_1201987\";
                    needsUpgrade = true;
                    break;
                case "1.1.0.1955":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_1101955\";
                    needsUpgrade = true;
                    break;
                case "1.0.0.1942":
                    startingFolder += @"\Scripts\legacyscripts\WorkshopPlatform_1001942\";
                    needsUpgrade = true;
                    break;
                default:
                    break;
            }
            
            // With DbUp, scripts from the folder run in name order, and those already recorded in
            // the journal are skipped.
            if (needsUpgrade)
            {
                var upgrader =
                    DeployChanges.To
                        .SqlDatabase(connectionString)
                        .WithScriptsFromFileSystem(startingFolder)
                        .LogToConsole()
                        .Build();

                var result = upgrader.PerformUpgrade();

                if (!result.Successful)
                {
                    Console.ForegroundColor = ConsoleColor.Red;
                    Console.WriteLine(result.Error);
                    Console.ResetColor();
                    Console.ReadKey();
                }
                else
                {
                    Console.ForegroundColor = ConsoleColor.Green;
                    Console.WriteLine("Success!");
                    Console.ResetColor();
                }

                // Update serialNumber on the migrated database version (since it has lost its serialNumber during migration)
                if (needsUpgrade && result.Successful)
                {
                    // The value returned by UpdateSerialNumber is not checked, so a failed restore
                    // still reports success.
                    model.UpdateSerialNumber(serialNumber);
                }

                return result.Successful;
            }

            return false;
        }
        
        /// <summary>
        /// This functions displays the problem which are in the database
        /// And integrates it in the log
        /// </summary>
        private static void DisplayProblems()
        {
            int invalidSPCount;
            int brokenDepCount;

            // The report goes to Trace, while the names of the failing objects are written to the
            // console by DataProvider.
            Trace.WriteLine(Environment.NewLine + "Invalidate Stored Procedures");
            invalidSPCount = Invalidate_Stored_Procedures_Count(serverName, databaseName);
            Trace.WriteLine(Environment.NewLine + "Broken dependencies");
            brokenDepCount = Broken_Dependencies_Count(serverName, databaseName);
            Trace.WriteLine(Environment.NewLine +
                            "Invalidate Stored Procedures Count :" +
                            invalidSPCount);
            Trace.WriteLine("Broken dependencies Count :" +
                            brokenDepCount);
        }
        
        /// <summary>
        /// This function counts the invalidate StoredS Procedures
        /// </summary>
        /// <param name="sn">The server name</param>
        /// <param name="dbn">The data base name</param>
        /// <returns>integer count of the invalidate store procedures</returns>
        public static int Invalidate_Stored_Procedures_Count(string sn, string dbn)
        {
            DataProvider dataProvider = new DataProvider(sn, dbn);
            return dataProvider.Validate_Stored_Procedures();
        }

        /// <summary>
        /// This function counts the broken dependencies
        /// </summary>
        /// <param name="sn">The server name</param>
        /// <param name="dbn">The data base name</param>
        /// <returns>integer count of the broken dependencies</returns>
        public static int Broken_Dependencies_Count(string sn, string dbn)
        {
            DataProvider dataProvider = new DataProvider(sn, dbn);
            return dataProvider.CountBrokenReferences();
        }
        #endregion
    }
}
