/*
 * Holds a vehicle's id, manufacturer, model, year, configuration file path, ADR flag and CAN type.
 * The row constructor picks its columns by tachograph model. DTCO1381 reads a
 * "ConfigSheetFilePath" column, SE5000CS and SE5000BE read "ConfigFilePath" plus an optional CAN
 * type, and any other model skips year and ADR. VehicleID is read-only after construction.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using System;
using System.Data;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    public class Vehicle: IVehicle {

        #region Constructors

        /// <summary>
        /// The id-free constructor leaves VehicleID at 0, and both short constructors leave the
        /// string properties null.
        /// </summary>
        public Vehicle() { }
        public Vehicle(int vehicleId) {
            VehicleID = vehicleId;
        }

        public Vehicle(DataRow row, EnumSupportedTachographModel currentTacho, bool withCANType = true) {
            // Each branch reads only its own columns, so a row missing one of them throws
            // ArgumentException from the DataRow indexer.
            if (currentTacho == EnumSupportedTachographModel.DTCO1381) {
                VehicleID = int.Parse(row["ID"].ToString());
                VehicleManufacturer = row["VehicleManufacturer"].ToString();
                ModelName = row["VehicleModel"].ToString();
                ModelYear = row["VehicleModelYear"].ToString();
                ConfigSheetFilePath = row["ConfigSheetFilePath"].ToString();
                // Convert.ToBoolean on text accepts "True" or "False" in any case. Text such as
                // "1" or an empty DBNull field throws FormatException.
                IsAdr = Convert.ToBoolean(row["ADRVehicle"].ToString());
            }else if (currentTacho == EnumSupportedTachographModel.SE5000CS || currentTacho == EnumSupportedTachographModel.SE5000BE) {
                VehicleID = int.Parse(row["ID"].ToString());
                VehicleManufacturer = row["VehicleManufacturer"].ToString();
                ModelName = row["VehicleModel"].ToString();
                ModelYear = row["VehicleModelYear"].ToString();
                ConfigSheetFilePath = row["ConfigFilePath"].ToString();
                IsAdr = Convert.ToBoolean(row["ADRVehicle"].ToString());
                int value;
                // With withCANType set, parseable text such as "3" gives 3. Unparseable or empty
                // text, or withCANType false, keeps the current value, which is null here.
                CANType = withCANType ? Int32.TryParse(row["CANType"].ToString(), out value) ? (int?)value : CANType : CANType;
            }
            else {
                // Model year and ADR are not read here, so they stay null and false.
                VehicleID = int.Parse(row["ID"].ToString());
                VehicleManufacturer = row["VehicleManufacturer"].ToString();
                ModelName = row["VehicleModel"].ToString();
                ConfigSheetFilePath = row["ConfigFilePath"].ToString();
            }
        }
        #endregion

        #region Properties

        /// <summary>
        ///     VehicleID
        /// </summary>
        public int VehicleID { get; }

        /// <summary>
        ///     Name of the manufacturer  
        /// </summary>
        public string ManufacturerName { get; set; }

        /// <summary>
        ///     Returns the vehicle model
        /// </summary>
        public string ModelName { get; set; }

        /// <summary>
        ///     Get the model year
        /// </summary>
        public string ModelYear { get; set; }

        /// <summary>
        ///     Get the vehicle manufacturer
        /// </summary>
        public string VehicleManufacturer { get; set; }

        /// <summary>
        ///     Get the config sheet filepath
        /// </summary>
        public string ConfigSheetFilePath { get; set; }

        /// <summary>
        ///     Returns true if vehicle is adr compliant
        ///  </summary>
        public bool IsAdr { get; set; }

        /// <summary>
        ///     ADR vehicle version
        /// </summary>
        public int Version { get; set; }

        /// <summary>
        ///     CAN type
        /// </summary>
        public int? CANType { get; set; }
        #endregion
    }
}
