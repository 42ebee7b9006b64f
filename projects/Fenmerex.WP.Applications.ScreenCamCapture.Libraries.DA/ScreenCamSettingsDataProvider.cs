/*
 * Reads and writes the capture save directory through two stored procedures, using
 * DataProviderBase with the server and database passed to the constructor.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataProviders
{
    /// <summary>
    /// The save directory in the workshop database. No part names its stored procedures: usp_ScreenCamSaveDirectory_Select
    /// and usp_ScreenCamSaveDirectory_Update are this project's names.
    /// </summary>
    public class ScreenCamSettingsDataProvider : DataProviderBase, IScreenCamSettingsDataProvider
    {
        public ScreenCamSettingsDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        public string GetSaveDirectory()
        {
            DataTable dt = GetData("usp_ScreenCamSaveDirectory_Select");
            // Only the first row's SaveDirectory column is read. With no rows the result is an
            // empty string, and a database null also gives an empty string because DBNull.ToString
            // returns one.
            return dt.Rows.Count > 0 ? dt.Rows[0]["SaveDirectory"].ToString() : string.Empty;
        }

        public int SetSaveDirectory(string directory)
        {
            // Returns Execute's result unchanged.
            return Execute("usp_ScreenCamSaveDirectory_Update", new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@SaveDirectory", SqlDbType.NVarChar, directory, ParameterDirection.Input)
            });
        }
    }
}
