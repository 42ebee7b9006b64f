namespace Fenmerex.WP.Applications.OptimoDatabaseMigrationTool.DA
{
    #region Using Directives

    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Linq;

    using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

    #endregion

    /// <summary>
    /// This function provides tools to repair and analyse the database
    /// </summary>
    internal class DataProvider : DataProviderBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="DataProvider" /> class.
        /// </summary>
        /// <param name="serverName">Name of the server.</param>
        /// <param name="databaseName">Name of the database.</param>
        public DataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        #region private functions

        /// <summary>
        /// This function gets the list of the store procedures
        /// </summary>
        /// <returns>A list of the store procedures as a string</returns>
        private List<string> GetListOfStoreProcedures()
        {
            List<string> lsp = new List<string>();
            DataTable list = this.GetData("usp_Maintenance_Get_All_Procedures_Select", null);
            if (list.Rows.Count > 0)
            {
                // The procedure list is read once; every name found is then validated one at a
                // time in StoreProceduresRefresh.
                lsp.AddRange(list.Rows.Cast<DataRow>().Select(row => row["name"].ToString()));
            }

            return lsp;
        }

        /// <summary>
        /// This function refreshed the store procedures with the usp_Maintenance_Validate_Stored_Procedure sql. 
        /// </summary>
        /// <param name="lsp">A list of the store procedures</param>
        /// <returns>integer count of the stored procedures</returns>
        private int StoreProceduresRefresh(List<string> lsp)
        {
            int spcount = 0;
            foreach (var sp in lsp)
            {
                // One round trip per procedure, so the time taken grows with the number of
                // procedures in the database.
                DataTable list = this.GetData(
                    "usp_Maintenance_Validate_Stored_Procedures",
                    new List<SyleliaSqlParameter>
                        {
                            new SyleliaSqlParameter(
                                "@name",
                                SqlDbType.VarChar,
                                sp,
                                ParameterDirection.Input)
                        });
                if (list.Rows.Count > 0)
                {
                    // Only an rtValue of exactly "99" in the first row counts as invalid; every
                    // other value, or an empty result, is treated as valid.
                    if (list.Rows[0]["rtValue"].ToString() == "99")
                    {
                        // Prints the procedure name with the message from the server so the
                        // invalid object can be found, e.g. "usp_X :<message>".
                        Console.WriteLine(sp + " :" + list.Rows[0]["rtMessage"]);
                        spcount++;
                    }
                }
            }

            return spcount;
        }

        /// <summary>
        /// This function find the broken references in the database structure.
        /// </summary>
        /// <returns>A list of the references</returns>
        private List<string> GetBrokenReferences()
        {
            // Each row becomes one line of the form "referencingObject : missingReference", so an
            // object with two missing references is counted twice.
            DataTable list = this.GetData("usp_Maintenance_Find_Broken_Dependencies", null);
            List<string> lreferences = new List<string>();
            if (list.Rows.Count > 0)
            {
                lreferences.AddRange(
                    list.Rows.Cast<DataRow>()
                        .Select(row => row["referencingObject"] + " : " + row["missingReference"]));
            }

            // The broken references are printed as a side effect of counting, so
            // CountBrokenReferences also writes to the console.
            foreach (var bro in lreferences)
            {
                Console.WriteLine(bro);
            }

            return lreferences;
        }

        /// <summary>
        /// This function counts the broken dependencies.
        /// </summary>
        /// <returns>
        /// integer count of the broken references
        /// </returns>
        private int Find_Broken_Dependencies()
        {
            var l = this.GetBrokenReferences();
            return l.Count;
        }
        #endregion

        #region public functions
        
        /// <summary>
        /// Counts the broken references.
        /// </summary>
        /// <returns></returns>
        public int CountBrokenReferences()
        {
            return this.Find_Broken_Dependencies();
        }

        /// <summary>
        /// This function is used to validate the store procedures 
        /// </summary>
        /// <returns>integer count of the invalid store procedures</returns>
        public int Validate_Stored_Procedures()
        {
            var lsp = this.GetListOfStoreProcedures();
            return this.StoreProceduresRefresh(lsp);
        }
        #endregion
    }
}
