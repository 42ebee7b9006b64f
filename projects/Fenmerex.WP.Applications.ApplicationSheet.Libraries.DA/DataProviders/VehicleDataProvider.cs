/*
 * Loads vehicle models through stored procedures and maps each row to a Vehicle.
 * GetVehiclesByManufacturer and GetVehicle skip the database entirely for ids of zero or less.
 * Both pass rows to getVehicleData, which copies trimmed text and the sheet flags and then asks
 * _getType for the button image prefix.
 */
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataProviders
{
    public class VehicleDataProvider : DataProviderBase, IVehicleDataProvider
    {
        #region Constructors

        public VehicleDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {

        }
        #endregion

        #region Methods
        /// <summary>
        /// A manufacturerId of zero or below returns an empty list without a query. Otherwise the
        /// id is sent as SmallInt and the sheet type as a TinyInt enum value, and no matching rows
        /// also gives an empty list.
        /// </summary>
        public List<IVehicle> GetVehiclesByManufacturer(short manufacturerId, EnumApplicationSheetType applicationSheetType)
        {
            var allManufacturerVehicles = new List<IVehicle>();
            if (manufacturerId > 0)
            {
                var parms = new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@manufacturerID", SqlDbType.SmallInt, manufacturerId, ParameterDirection.Input),
                    new SyleliaSqlParameter("@SheetType", SqlDbType.TinyInt, (int)applicationSheetType, ParameterDirection.Input)
                };
                DataTable table = GetData("usp_VehicleModelsByManufacturer_Select", parms);
                if (table.Rows.Count > 0)
                {
                    foreach (DataRow row in table.Rows)
                    {
                        allManufacturerVehicles.Add(getVehicleData(row));
                    }
                }
            }
            return allManufacturerVehicles;
        }

        /// <summary>
        /// Returns null for ids of zero or below and when the procedure returns no row. If several
        /// rows come back, only the first is mapped.
        /// </summary>
        public IVehicle GetVehicle(int vehicleId)
        {
            Vehicle vehicle = null;
            if (vehicleId > 0)
            {
                var parms = new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@vehicleID", SqlDbType.SmallInt, vehicleId, ParameterDirection.Input)
                };
                DataTable table = GetData("usp_VehicleModelsByID_Select", parms);
                if (table.Rows.Count > 0)
                    vehicle = getVehicleData(table.Rows[0]);
            }
            return vehicle;
        }
        #endregion

        #region Private Methods
        private Vehicle getVehicleData(DataRow row)
        {
            // The ID cast unboxes and needs an Int32 column, and each bool cast needs a non-null
            // bit value. DBNull in a flag column throws InvalidCastException.
            var vehicle = new Vehicle((int)row["ID"])
                              {
                                  ModelName = row["VehicleModel"].ToString().Trim(),
                                  ModelYear = row["VehicleModelYear"].ToString().Trim(),
                                  ResourceID = row["ResourceID"].ToString().Trim(),
                                  HasAnalogSheet = (bool)row["AnalogSheet"],
                                  HasDigitalSheet = (bool)row["DigitalSheet"],
                                  HasERSLSheet = (bool)row["ERSLSheet"],
                                  ManufacturerName = row["VehicleManufacturer"].ToString().Trim()
                              };

            // This runs after the initializer so that the trimmed names are used. Example:
            // DigitalSheet true, manufacturer "Acme", model "X1" and year "Y" give "D_Acme_X1_Y".
            // With no flag set the prefix is empty, giving "_Acme_X1_Y".
            vehicle.ButtonImage = string.Format("{0}_{1}_{2}_{3}", _getType(row), vehicle.ManufacturerName, vehicle.ModelName, vehicle.ModelYear);
            return vehicle;
        }

        /// <summary>
        /// Checks the flags in fixed precedence (Digital, then Analog, then ERSL) and returns the
        /// letter for the first one that is true. For example, Analog and ERSL both true gives "A".
        /// A null row, or a row with no true flag, gives an empty string.
        /// </summary>
        private string _getType(DataRow row)
        {
            if (row != null)
            {
                if (row["DigitalSheet"] != null && (bool)row["DigitalSheet"])
                {
                    return "D";
                }
                if (row["AnalogSheet"] != null && (bool)row["AnalogSheet"])
                {
                    return "A";
                }
                if (row["ERSLSheet"] != null && (bool)row["ERSLSheet"])
                {
                    return "E";
                }
            }
            return string.Empty;
        }
        #endregion
    }
}
