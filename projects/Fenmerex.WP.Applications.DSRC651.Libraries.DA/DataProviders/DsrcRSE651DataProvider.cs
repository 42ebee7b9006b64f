/*
 * Reads the DSRC settings from the database through DataProviderBase, which is built from a server
 * name and a database name. GetDsrcSettings runs the usp_DsrcSettings_Select stored procedure with
 * no parameters. It then passes the returned table to ReturnDsrcSettings, which copies the first
 * row onto a new DsrcRSE651Settings.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataProviders
{
  public class DsrcRSE651DataProvider: DataProviderBase, IDsrcRSE651DataProvider
  {
    public DsrcRSE651DataProvider(string serverName, string databaseName)
      : base(serverName, databaseName)
    {
    }

    public IDsrcRSE651Settings GetDsrcSettings()
    {
      IDsrcRSE651Settings settings = new DsrcRSE651Settings();
      DataTable dataTable = GetData("usp_DsrcSettings_Select", (List<SyleliaSqlParameter>)null);

      settings = ReturnDsrcSettings(dataTable);

      return settings;
    }

    private static IDsrcRSE651Settings ReturnDsrcSettings(DataTable dataTable)
    {
      IDsrcRSE651Settings settings = new DsrcRSE651Settings();

      // With no rows, the caller gets settings with null URLs and zero ports; any rows after the
      // first are ignored.
      if (dataTable.Rows.Count > 0)
      {
        var row = dataTable.Rows[0];

        // DBNull cells are overwritten in the row itself with an empty string or 0. This lets the
        // ToString and Convert.ToInt32 calls below read them, where Convert.ToInt32 would
        // otherwise throw on DBNull.
        if (row["DsrcServerUrl"] is System.DBNull)
        {
          row["DsrcServerUrl"] = string.Empty;
        }

        if (row["DsrcServerPort"] is System.DBNull)
        {
          row["DsrcServerPort"] = 0;
        }

        if (row["WebServiceUrl"] is System.DBNull)
        {
          row["WebServiceUrl"] = string.Empty;
        }

        if (row["WebServicePort"] is System.DBNull)
        {
          row["WebServicePort"] = 0;
        }

        settings.DsrcServerUrl = row["DsrcServerUrl"].ToString();
        settings.DsrcServerPort = System.Convert.ToInt32(row["DsrcServerPort"]);
        settings.WebServiceUrl = row["WebServiceUrl"].ToString();
        settings.WebServicePort = System.Convert.ToInt32(row["WebServicePort"]);
      }

      return settings;
    }
  }
}
