/*
 * Lists the available rolling road types and records which one is selected. RetrieveRollingRoads
 * builds one RollingRoadType per result row, parsing the ID and taking the name and resource id as
 * text. UpdateRollingRoad sends a single integer id and reports success when any row is affected.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders
{
    public class RollingRoadDataProvider : DataProviderBase, IRollingRoadDataProvider
    {
        public RollingRoadDataProvider(string serverName, string databaseName) 
            : base(serverName, databaseName)
        {
        }

        public IList<IRollingRoadType> RetrieveRollingRoads()
        {
            var rollingRoadTypeArray = new List<IRollingRoadType>();
            var dataTable = GetData("usp_RollingRoadTypes_Select", null);

            foreach (DataRow row in dataTable.Rows)
            {
                var rollingRoadType = new RollingRoadType();

                if (row["ID"] != null)
                {
                    // ID must hold integer text; an empty or non-numeric value makes int.Parse
                    // throw FormatException, which aborts the whole list.
                    rollingRoadType.RollingRoadId = int.Parse(row["ID"].ToString());
                }

                rollingRoadType.RollingRoadName = row["RollingRoadType"] != null ? row["RollingRoadType"].ToString() : string.Empty;
                rollingRoadType.ResourceId = row["ResourceID"] != null ? row["ResourceID"].ToString() : string.Empty;
                rollingRoadTypeArray.Add(rollingRoadType);
            }

            return rollingRoadTypeArray;
        }


        /// <summary>
        /// The argument is passed as an Int input under the parameter name rollingRoadType.
        /// </summary>
        public bool UpdateRollingRoad(int rollingRoadRBTTypeID)
        {
            var parameterList = new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("rollingRoadType", SqlDbType.Int,
                                        rollingRoadRBTTypeID, ParameterDirection.Input)
                };

            var returnValue = Execute("usp_RollingRoadSelected_Update", parameterList);
            return returnValue > 0;
        }

    }
}
