using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    /// <summary>
    /// Looks up vehicle models by tachograph or card reader serial number through stored
    /// procedures. Server and database names go to the base class, which runs each query through
    /// GetData.
    /// </summary>
    public class VerifyTachoDataProvider : DataProviderBase, IVerifyTachoDataProvider
    {
        public VerifyTachoDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        /// <summary>
        /// Return the Database Row for a specified Serial Number and Tacho ID.
        /// Returns NULL if no row found / SerialNumber is the invalid number 0 (in QUARIREX1381 case).
        /// </summary>
        /// Note: this implmentation is only different from the later
        ///       overload because it's INT based, not STRING based
        public IVehicle VerifySE5000SerialData(EnumSupportedTachographModel tachoId, int serialNumber)
        {
            Vehicle vehicle = null;
            // Zero and negative serial numbers never reach the database, so the method returns
            // null for them.
            if (serialNumber > 0)
            {
                // 0 won't go to the database, may be an QUARIREX 1381 card.
                DataTable dt;
                List<SyleliaSqlParameter> dataIn = new List<SyleliaSqlParameter>();
                // Every branch assigns dt, which the compiler requires before the row check below.
                // Each branch also replaces the empty list made above. SE5000 Connekt and the
                // Smart2 reader have their own procedures, and any other model uses the generic
                // serial number procedure.
                switch (tachoId)
                {
                    case EnumSupportedTachographModel.SE5000_CONNEKT:
                        dataIn = new List<SyleliaSqlParameter>()
                        {
                            new SyleliaSqlParameter("@serialNumber", SqlDbType.Int, serialNumber, ParameterDirection.Input)
                        };
                        dt = GetData("usp_VehicleModelsBySE5000ConnektSerialNumber_Select", dataIn);
                        break;
                    case EnumSupportedTachographModel.SMART2_CARDREADER:
                        dataIn = new List<SyleliaSqlParameter>()
                        {
                            new SyleliaSqlParameter("@serialNumber", SqlDbType.Int, serialNumber, ParameterDirection.Input)
                        };
                        dt = GetData("usp_VehicleModelsBySmart2SerialNumber_Select", dataIn);
                        break;
                    default:
                        dataIn = new List<SyleliaSqlParameter>()
                        {
                            new SyleliaSqlParameter("@serialNumber", SqlDbType.Int, serialNumber, ParameterDirection.Input)
                        };
                        dt = GetData("usp_VehicleModelsBySerialNumber_Select", dataIn);
                        break;
                }

                // Only the first row is used, and any further matching rows are ignored. An empty
                // result leaves vehicle null.
                if (dt.Rows.Count > 0)
                {
                    vehicle = new Vehicle(dt.Rows[0], tachoId, false);
                }
            }

            return vehicle;
        }

        /// <summary>
        /// Return the Database Row for a specified Serial Number and Tacho ID.
        /// Returns NULL if no row found.
        /// </summary>
        /// Note: this implmentation is only different from the prior
        ///       overload because it's STRING based, not INT based
        public IVehicle VerifySE5000SerialData(EnumSupportedTachographModel tachoId, string serialNumber)
        {
            Vehicle vehicle = null;

            DataTable dt;
            List<SyleliaSqlParameter> dataIn = new List<SyleliaSqlParameter>();
            switch (tachoId)
            {
                // Only the Smart2 card reader sends the text serial as NVarChar to a procedure of
                // its own.
                case EnumSupportedTachographModel.SMART2_CARDREADER:
                    dataIn = new List<SyleliaSqlParameter>()
                            {
                                new SyleliaSqlParameter("@serialNumber", SqlDbType.NVarChar, serialNumber, ParameterDirection.Input)
                            };
                    dt = GetData("usp_VehicleModelsBySmart2SerialString_Select", dataIn);
                    break;
                default:
                    dataIn = new List<SyleliaSqlParameter>()
                            {
                                new SyleliaSqlParameter("@serialNumber", SqlDbType.Int, 0, ParameterDirection.Input)
                            };
                    dt = GetData("usp_VehicleModelsBySerialNumber_Select", dataIn);
                    break;
            }

            // As in the int overload, only the first returned row becomes the vehicle, and no row
            // gives null.
            if (dt.Rows.Count > 0)
            {
                vehicle = new Vehicle(dt.Rows[0], tachoId, false);
            }

            return vehicle;
        }

        /// <summary>
        /// Return the Database Row for a specified QUARIREX 1381 Serial Number.
        /// Returns NULL if no row found / SerialNumber is the invalid number 0.
        /// </summary>
        public IVehicle VerifyQUARIREX1381SerialData(int serialNumber)
        {
            IVehicle vehicle = null;
            // As in the int overload, a serial number of zero or below is never sent to the
            // database and gives null.
            if (serialNumber > 0)
            {
                List<SyleliaSqlParameter> dataIn = new List<SyleliaSqlParameter>()
                {
                    new SyleliaSqlParameter("@serialNumber", SqlDbType.Int, serialNumber, ParameterDirection.Input)
                };

                DataTable dt = GetData("usp_VehicleModelsByQUARIREX1381SerialNumber_Select", dataIn);

                if (dt.Rows.Count > 0)
                {
                    // This is the only lookup that builds the vehicle with the last argument true.
                    // The other two methods always pass false, with the caller's tacho ID.
                    vehicle = new Vehicle(dt.Rows[0], EnumSupportedTachographModel.QUARIREX, true);
                }
            }

            return vehicle;
        }
    }
}
