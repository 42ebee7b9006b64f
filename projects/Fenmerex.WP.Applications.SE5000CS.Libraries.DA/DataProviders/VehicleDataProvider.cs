/*
 * Reads and updates vehicle models for several tachograph models through named stored procedures,
 * which are run by GetData inherited from DataProviderBase. Each returned row is wrapped in a
 * Vehicle tagged with a tachograph model. The lookup methods return null, not an empty list, when
 * no rows come back. The two Process methods chain the pieces together: list the vehicles whose
 * CANType is still null, find each vehicle's configuration file under ConfigFiles by name prefix,
 * parse it into blocks, pick one byte from the matching block, and write that byte back through
 * SetVehicleSE5000CANType.
 */
#region NameSpaces

using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System.Diagnostics;
using static System.Globalization.CultureInfo;


#endregion



namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    public class VehicleDataProvider : DataProviderBase, IVehicleDataProvider
    {
        #region Fields
       const string FiletypeImages = ".png";
        #endregion

        #region Constructor

        /// <summary>
        /// Both names are passed unchanged to the base constructor, and this class keeps no other
        /// state.
        /// </summary>
        public VehicleDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
            // do nothing
        }

        /// <summary>
        /// Processes all Smart2 configurations to determine if they use a CAN or EPT Type configuration
        /// </summary>
        /// <param name="reportProgress"></param>
        public void ProcessSmart2Configs(Action<string> reportProgress = null)
        {

            // One parser instance is reused for every vehicle in the loop.
            ConfigurationDataParser configurationDataParser = new ConfigurationDataParser(EnumSupportedTachographModel.SMART2);

            // GetAllVehiclesSmart2 returns null when there are no rows, so it is replaced with an
            // empty list and the loop simply does not run. Keeping only vehicles whose CANType is
            // null skips those that already have a value.
            List<IVehicle> vehicles = (this.GetAllVehiclesSmart2() ?? new List<IVehicle>()).Where(x => x.CANType == null).ToList();
            var i = 0;
            var count = vehicles.Count;
            foreach (var vehicle in vehicles)
            {
                // The counter is pre-incremented, so ten vehicles report (1/10) through (10/10).
                // With no callback, nothing is reported.
                reportProgress?.Invoke(WPResources.PleaseWait.Trim() + $" ({++i}/{count})");


                // If no matching file exists, GetFilePath throws and the whole run stops. Vehicles
                // updated earlier in the loop keep their new values.
                var fileName = GetFilePath(vehicle.ConfigSheetFilePath);
                List<BlockData> configData = configurationDataParser.ParseSE5000ConnektConfigData(fileName);

                // After Reverse, BitConverter.ToUInt16 on a little-endian machine reads the last
                // two RDI bytes as a big-endian number. For example, RDI {0xFD, 0x4F} is reversed
                // to {0x4F, 0xFD} and gives 0xFD4F. An RDI shorter than two bytes makes ToUInt16
                // throw.
                BlockData RDII = configData.FirstOrDefault(x => BitConverter.ToUInt16(x.RDI.Reverse().ToArray(), 0) == 0xFD4F);

                // When no block matches, RDII is null and the 255 branch below runs.
                if (RDII != null && BitConverter.ToUInt16(RDII.RDI.Reverse().ToArray(), 0) == 0xFD4F)
                {
                    // The first byte of the matching block's data becomes the CAN type. An empty
                    // Data array throws IndexOutOfRangeException here.
                    SetVehicleSE5000CANType(EnumSupportedTachographModel.SMART2, vehicle.VehicleID, RDII.Data[0]);
                }
                else
                {
                    SetVehicleSE5000CANType(EnumSupportedTachographModel.SMART2, vehicle.VehicleID, 255);
                }

            }

        }

        /// <summary>
        /// Processes all  SE5000Connekt Rev B configurations to determine if they use a CAN or EPT Type configuration
        /// </summary>
        /// <param name="reportProgress"></param>
        public void ProcessSE5000ConnektConfigs(Action<string> reportProgress = null)
        {

            ConfigurationDataParser configurationDataParser = new ConfigurationDataParser(EnumSupportedTachographModel.SMART2);

            // This follows the same steps as ProcessSmart2Configs. The difference is that vehicles
            // are listed with GetAllVehiclesSE5000Connekt and the update is written with
            // SE5000_CONNEKT.
            List<IVehicle> vehicles = (this.GetAllVehiclesSE5000Connekt() ?? new List<IVehicle>()).Where(x => x.CANType == null).ToList();
            var i = 0;
            var count = vehicles.Count;
            foreach (var vehicle in vehicles)
            {
                reportProgress?.Invoke(WPResources.PleaseWait.Trim() + $" ({++i}/{count})");


                var fileName = GetFilePath(vehicle.ConfigSheetFilePath);
                List<BlockData> configData = configurationDataParser.ParseSE5000ConnektConfigData(fileName);

                // The block is chosen by the same rule: the last two RDI bytes, read high byte
                // first, must equal 0xFD4F.
                BlockData RDII = configData.FirstOrDefault(x => BitConverter.ToUInt16(x.RDI.Reverse().ToArray(), 0) == 0xFD4F);

                // The second comparison repeats the search predicate, so in practice only the null
                // test decides which branch runs.
                if (RDII != null && BitConverter.ToUInt16(RDII.RDI.Reverse().ToArray(), 0) == 0xFD4F)
                {
                    // Passing SE5000_CONNEKT sends the update to the Connekt procedure instead of
                    // the Smart2 one.
                    SetVehicleSE5000CANType(EnumSupportedTachographModel.SE5000_CONNEKT, vehicle.VehicleID, RDII.Data[0]);
                }
                else
                {
                    SetVehicleSE5000CANType(EnumSupportedTachographModel.SE5000_CONNEKT, vehicle.VehicleID, 255);
                }

            }

        }





        /// <summary>
        /// Every filter is sent as a stored procedure parameter. The three version flags default to
        /// false, so a call that leaves them out sends false for each. The result is null when
        /// nothing matches.
        /// </summary>
        public List<IVehicle> GetVehiclesByManufacturerAndQUARIREX1381TachoProperties(short manufacturerId,
                                                          bool twelveVolt,
                                                          bool adrZone1,
                                                          bool adrZone2,
                                                          bool terminationResistor,
                                                          string hwNumber,
                                                          bool v2point2 = false,
                                                          bool v3point0 = false,
                                                          bool v4point0 = false)
        {
            DataTable dataTable = null;
            List<IVehicle> vehicles = null;
            List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@manufacturerID", SqlDbType.SmallInt, manufacturerId, ParameterDirection.Input),
                new SyleliaSqlParameter("@twelveVolt", SqlDbType.Bit, twelveVolt, ParameterDirection.Input),
                new SyleliaSqlParameter("@adrZone1", SqlDbType.Bit, adrZone1, ParameterDirection.Input),
                new SyleliaSqlParameter("@adrZone2", SqlDbType.Bit, adrZone2, ParameterDirection.Input),
                new SyleliaSqlParameter("@terminationResistor", SqlDbType.Bit, terminationResistor, ParameterDirection.Input),
                new SyleliaSqlParameter("@tachoV2_2", SqlDbType.Bit, v2point2, ParameterDirection.Input),
                new SyleliaSqlParameter("@tachoV3_0", SqlDbType.Bit, v3point0, ParameterDirection.Input),
                new SyleliaSqlParameter("@tachoV4_0", SqlDbType.Bit, v4point0, ParameterDirection.Input),
                new SyleliaSqlParameter("@hwNumber", SqlDbType.VarChar, hwNumber, ParameterDirection.Input)
            };

            dataTable = GetData("usp_QUARIREX1381VehicleModelsByManufacturerAndTachoProperties_Select", parameterList);

            // An empty result leaves vehicles null. Callers must check for null rather than for an
            // empty list.
            if (dataTable.Rows.Count > 0)
            {
                vehicles = new List<IVehicle>();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    // Every row is tagged QUARIREX_1381 regardless of what the row contains.
                    vehicles.Add(new Vehicle(dataRow, EnumSupportedTachographModel.QUARIREX_1381, true));
                }
            }

            return vehicles;
        }




        /// <summary>
        /// Filters on manufacturer alone. Rows are tagged QUARIREX_1381, and null is returned when
        /// none match.
        /// </summary>
        public List<IVehicle> GetVehiclesByManufacturerQUARIREX1381RegardlessOfTachoHw(short manufacturerId)
        {
            DataTable dataTable = null;
            List<IVehicle> vehicles = null;
            List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@manufacturerID", SqlDbType.SmallInt, manufacturerId, ParameterDirection.Input)
            };

            dataTable = GetData("usp_QUARIREX1381VehicleModelsByManufacturerRegardlessOfTachoHw_Select", parameterList);

            if (dataTable.Rows.Count > 0)
            {
                vehicles = new List<IVehicle>();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    vehicles.Add(new Vehicle(dataRow, EnumSupportedTachographModel.QUARIREX_1381, true));
                }
            }
            return vehicles;
        }



        /// <summary>
        /// tachoId is not sent to the procedure; it is used only to tag each Vehicle. The same
        /// query runs whichever SE5000-family model is passed.
        /// </summary>
        public List<IVehicle> GetVehiclesByManufacturerSE5000(EnumSupportedTachographModel tachoId, short manufacturerId, bool isTachoAdr, byte newConfigFormat)
        {
            DataTable dataTable = null;
            List<IVehicle> vehicles = null;
            List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@manufacturerID", SqlDbType.SmallInt, manufacturerId, ParameterDirection.Input),
                new SyleliaSqlParameter("@adr", SqlDbType.Bit, isTachoAdr, ParameterDirection.Input),
                new SyleliaSqlParameter("@newConfigFormat", SqlDbType.TinyInt, newConfigFormat, ParameterDirection.Input)
            };

            // The query is filtered only by manufacturer, the ADR flag and newConfigFormat, which
            // is sent as TinyInt (0 to 255).
            dataTable = GetData("usp_SE5000VehicleModelsByManufacturerAndTachoProperties_Select", parameterList);

            if (dataTable.Rows.Count > 0)
            {
                vehicles = new List<IVehicle>();
                foreach (DataRow dataRow in dataTable.Rows)
                {
                    vehicles.Add(new Vehicle(dataRow, tachoId, true));
                }
            }

            return vehicles;
        }



        /// <summary>
        /// The procedure takes no parameters and returns every Connekt vehicle model.
        /// ProcessSE5000ConnektConfigs relies on this list, with its null-when-empty result
        /// replaced by an empty list.
        /// </summary>
        public List<IVehicle> GetAllVehiclesSE5000Connekt()
        {
            var dataTable = GetData("usp_SE5000ConnektVehicleModelsAll_Select", new List<SyleliaSqlParameter>() { });

            List<IVehicle> vehicles = null;

            if (dataTable.Rows.Count > 0)
            {
                vehicles = new List<IVehicle>();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    vehicles.Add(new Vehicle(dataRow, EnumSupportedTachographModel.SE5000_CONNEKT, true));
                }
            }

            return vehicles;
        }

        public List<IVehicle> GetVehiclesByManufacturerSE5000Connekt(short manufacturerId, bool isTachoAdr, bool isTachoRevB, ushort? canType = null)
        {
            List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@manufacturerID", SqlDbType.SmallInt, manufacturerId, ParameterDirection.Input),
                new SyleliaSqlParameter("@adr", SqlDbType.Bit, isTachoAdr, ParameterDirection.Input),             
                new SyleliaSqlParameter("@tachoRevB", SqlDbType.Bit, isTachoRevB, ParameterDirection.Input),

            };

            if (canType.HasValue)
            {
                parameterList.Add(new SyleliaSqlParameter("@canType", SqlDbType.Int, canType, ParameterDirection.Input));
            }

            var dataTable = GetData("usp_SE5000ConnektVehicleModelsByManufacturerAndTachoProperties_Select", parameterList);

            List<IVehicle> vehicles = null;

            if (dataTable.Rows.Count > 0)
            {
                vehicles = new List<IVehicle>();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    vehicles.Add(new Vehicle(dataRow, EnumSupportedTachographModel.SE5000_CONNEKT, true));
                }
            }

            return vehicles;
        }


        /// <summary>
        /// Lists all Smart2 vehicle models with no filter, returning null when the table is empty.
        /// ProcessSmart2Configs is the caller that guards against that null.
        /// </summary>
        public List<IVehicle> GetAllVehiclesSmart2()
        {

            var dataTable = GetData("usp_Smart2VehicleModelsAll_Select", new List<SyleliaSqlParameter>() { });

            List<IVehicle> vehicles = null;

            if (dataTable.Rows.Count > 0)
            {
                vehicles = new List<IVehicle>();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    vehicles.Add(new Vehicle(dataRow, EnumSupportedTachographModel.SMART2, true));
                }
            }

            return vehicles;
        }


        public List<IVehicle> GetVehiclesByManufacturerSmart2(short manufacturerId, bool isTachoAdr, int version, ushort? canType = null)
        {
            List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@manufacturerID", SqlDbType.SmallInt, manufacturerId, ParameterDirection.Input),
                new SyleliaSqlParameter("@adr", SqlDbType.Bit, isTachoAdr, ParameterDirection.Input),
                new SyleliaSqlParameter("@version", SqlDbType.Int, version, ParameterDirection.Input),

            };

            if (canType.HasValue)
            {
                parameterList.Add(new SyleliaSqlParameter("@canType", SqlDbType.Int, canType, ParameterDirection.Input));
            }

            var dataTable = GetData("usp_Smart2VehicleModelsByManufacturerAndTachoProperties_Select", parameterList);

            List<IVehicle> vehicles = null;

            if (dataTable.Rows.Count > 0)
            {
                vehicles = new List<IVehicle>();

                foreach (DataRow dataRow in dataTable.Rows)
                {
                    vehicles.Add(new Vehicle(dataRow, EnumSupportedTachographModel.SMART2, true));
                }
            }

            return vehicles;
        }

        /// <summary>
        /// A vehicleId of zero or less returns null without touching the database. A positive id
        /// that matches nothing also returns null.
        /// </summary>
        public IVehicle GetVehicleSE5000(EnumSupportedTachographModel tachoId, int vehicleId)
        {
            Trace.WriteLine("GetVehicleSE5000 is being called with vehicleId: " + vehicleId);

            DataTable dataTable = null;
            Vehicle vehicle = null;

            if (vehicleId > 0)
            {
                List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@vehicleID", SqlDbType.Int, vehicleId, ParameterDirection.Input)
                };
                // QUARIREX 1381 is not handled here and throws, because it has its own lookup method.
                switch (tachoId)
                {                    
                    // Each supported model maps to its own by-ID procedure, all taking the same
                    // @vehicleID parameter list.
                    case EnumSupportedTachographModel.SE5000:
                        dataTable = GetData("usp_SE5000VehicleModelsByID_Select", parameterList);
                        break;
                    case EnumSupportedTachographModel.SE5000_CONNEKT:
                        dataTable = GetData("usp_SE5000ConnektVehicleModelsByID_Select", parameterList);
                        break;                   
                    case EnumSupportedTachographModel.SMART2:
                        dataTable = GetData("usp_Smart2VehicleModelsByID_Select", parameterList);
                        break;
                    default:
                        throw new SyleliaException("Unknown tachograph type encountered!", EnumErrorCode.GENERIC_ERROR);
                }

                // Only the first row is used, so any further rows the procedure returns are
                // ignored.
                if (dataTable.Rows.Count > 0)
                {
                    vehicle = new Vehicle(dataTable.Rows[0], tachoId, true);
                }
            }

            return vehicle;
        }


        /// <summary>
        /// Writes the CAN type and returns a Vehicle built from the first row the update procedure
        /// returns, or null if it returns none. A vehicleId of zero or less does nothing and
        /// returns null. Only SE5000_CONNEKT and SMART2 are accepted; plain SE5000 and every other
        /// model throw.
        /// </summary>
        public IVehicle SetVehicleSE5000CANType(EnumSupportedTachographModel tachoId, int vehicleId, byte canType)
        {

            Trace.WriteLine("GetVehicleSE5000 is being called with vehicleId: " + vehicleId);

            DataTable dataTable = null;
            Vehicle vehicle = null;

            if (vehicleId > 0)
            {
                List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@vehicleID", SqlDbType.Int, vehicleId, ParameterDirection.Input),
                    new SyleliaSqlParameter("@canType", SqlDbType.Int, canType, ParameterDirection.Input)

                };
                switch (tachoId)
                {

                    case EnumSupportedTachographModel.SE5000_CONNEKT:
                        dataTable = GetData("usp_SE5000ConnektVehicleModelCANType_Update", parameterList);
                        break;
                    case EnumSupportedTachographModel.SMART2:
                        dataTable = GetData("usp_Smart2VehicleModelCANType_Update", parameterList);
                        break;
                    default:
                        throw new SyleliaException("Unknown tachograph type encountered!", EnumErrorCode.GENERIC_ERROR);
                }

                // The returned Vehicle is built from whatever row the update procedure selects,
                // tagged with the tachoId the caller passed.
                if (dataTable.Rows.Count > 0)
                {
                    vehicle = new Vehicle(dataTable.Rows[0], tachoId, true);
                }
            }

            return vehicle;


        }

        /// <summary>
        /// QUARIREX 1381 has its own by-ID procedure and is tagged QUARIREX_1381. The null rules
        /// match GetVehicleSE5000: an id of zero or less, or no matching row, gives null.
        /// </summary>
        public IVehicle GetVehicleQUARIREX1381(int vehicleId)
        {
            Trace.WriteLine("GetVehicleQUARIREX1381 is being called with vehicleId: " + vehicleId);

            Vehicle vehicle = null;

            if (vehicleId > 0)
            {
                List<SyleliaSqlParameter> parameterList = new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@vehicleID", SqlDbType.Int, vehicleId, ParameterDirection.Input)
                };

                DataTable dataTable = GetData("usp_QUARIREX1381VehicleModelsByID_Select", parameterList);

                if (dataTable.Rows.Count > 0)
                {
                    vehicle = new Vehicle(dataTable.Rows[0], EnumSupportedTachographModel.QUARIREX_1381, true);
                }
            }

            return vehicle;
        }



        #region helper functions

        /// <summary>
        /// Finds the first file in ConfigFiles whose name starts with partialName. For example,
        /// "ABC" would match "ABC_v2.cfg". ConfigFiles is a relative path, so it is resolved
        /// against the process's current directory. When several files match, the one taken is
        /// whichever GetFiles lists first.
        /// </summary>
        private string GetFilePath(string partialName)
        {
            Trace.WriteLine("GetFilePath(" + partialName + ")");
            var d = new DirectoryInfo("ConfigFiles");

            string filename;
            try
            {
                // GetFiles also runs inside the trace call, so the directory is scanned twice. A
                // failure in this line is caught just like one in the assignment.
                Trace.WriteLine("Directory.GetFiles = " + d.GetFiles(partialName + "*").First().FullName);
                filename = d.GetFiles(partialName + "*").First().FullName;

            }
            catch (Exception exception)
            {
                // A missing directory, or no file at all with the prefix, ends here. The cause is
                // wrapped as FILE_NOT_FOUND, with the searched prefix attached as supporting data.
                throw new SyleliaException(exception.Message, exception, EnumErrorCode.FILE_NOT_FOUND, new SyleliaAppExtendedExceptionInfo { SupportingData = "fileName = " + partialName });
            }


            return filename;
        }
        #endregion

        #endregion
    }
}
