using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    /// <summary>
    /// Implementation of the IManufacturerDataProvider
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders.IManufacturerDataProvider" />
    public class ManufacturerDataProvider : DataProviderBase, IManufacturerDataProvider
    {

        #region Attributes

        #region Private Attributes

        /// <summary>
        /// This constant is declared but not referenced by the shown members.
        /// </summary>
        private const int SheetTypeApplicationsheets = 0;

        #endregion Private Attributes

        #endregion Attributes

        #region Methods

        #region Constructors

        public ManufacturerDataProvider(string serverName, string databaseName) : base(serverName, databaseName)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Gets all manufacturers matching the selected criteria.
        /// </summary>
        /// <param name="isAdr">Is ADR required</param>
        /// <param name="newConfigFormat">Is new configuration format required</param>
        /// <returns>List of manufacturers with matching criteria.</returns>
        public List<IManufacturer> GetAllManufacturersSE5000(bool isAdr, byte newConfigFormat)
        {
            // Each query below returns an empty list, never null, when no rows match. Every row is
            // mapped through the Manufacturer row constructor.
            var manufacturers = new List<IManufacturer>();

            var parameters = new List<SyleliaSqlParameter>
                                 {
                                     new SyleliaSqlParameter("@adr", SqlDbType.Bit, isAdr),
                                     new SyleliaSqlParameter("@newConfigFormat", SqlDbType.TinyInt, newConfigFormat)
                                 };
            var dt = GetData("usp_SE5000VehicleManufacturersByTachoProperties_Select", parameters);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    manufacturers.Add(new Manufacturer(row));
                }
            }
            return manufacturers;
        }

        /// <summary>
        /// Gets all manufacturers matching the selected criteria.
        /// </summary>
        /// <param name="isAdr">Is adr</param>
        /// <param name="isTachoRevB">The Tacho HW type: Tacho Rev B3 and previous (false), Tacho rev. B5 </param>
        /// <param name="canType">The requested CAN message type</param>
        public List<IManufacturer> GetAllManufacturersSE5000Connekt(bool isAdr, bool isTachoRevB, ushort? canType = null)
        {
            var manufacturers = new List<IManufacturer>();

            var parameters = new List<SyleliaSqlParameter>
                                 {
                                     new SyleliaSqlParameter("@adr", SqlDbType.Bit, isAdr),
                                     new SyleliaSqlParameter("@tachoRevB", SqlDbType.Bit, isTachoRevB)
                                 };
            // The CAN type parameter is only sent when a value is supplied, so the procedure's own
            // default applies when it is omitted.
            if (canType != null)
            {
                parameters.Add(new SyleliaSqlParameter("@canType", SqlDbType.Int, canType));
            }
            var dt = GetData("usp_SE5000ConnektVehicleManufacturersByTachoProperties_Select", parameters);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    manufacturers.Add(new Manufacturer(row));
                }
            }
            return manufacturers;
        }

        /// <summary>
        /// Gets all manufacturers matching the selected criteria.
        /// </summary>
        /// <param name="isAdr">Is ADR required</param>
        /// <param name="version">The tachograph supported version that the user wants to configure</param>
        /// <param name="canType">Request the TP20 or TP16 vehicle manufacturers</param>
        /// <returns>List of manufacturers with matching criteria.</returns>
        public List<IManufacturer> GetAllManufacturersSmart2(bool isAdr, int version, ushort? canType = null)
        {
            var manufacturers = new List<IManufacturer>();

            var parameters = new List<SyleliaSqlParameter>
                                 {
                                     new SyleliaSqlParameter("@adr", SqlDbType.Bit, isAdr),
                                     new SyleliaSqlParameter("@version", SqlDbType.Int, version)
                                 };
            // As above, leaving out canType lets the stored procedure fall back on its default.
            if (canType != null)
            {
                parameters.Add(new SyleliaSqlParameter("@canType", SqlDbType.Int, canType));
            }
            var dt = GetData("usp_Smart2VehicleManufacturersByTachoProperties_Select", parameters);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    manufacturers.Add(new Manufacturer(row));
                }
            }
            return manufacturers;
        }

        /// <summary>
        /// Gets all manufacturers matching the selected criteria.
        /// </summary>
        /// <param name="twelveVolt">Is 12V required</param>
        /// <param name="adrZone1">Is adr zone 1 required</param>
        /// <param name="adrZone2">Is adr zone 2 required</param>
        /// <param name="terminationResistor">Is the termination resistor required</param>
        /// <param name="v2point2"> Is tacho version 2.2 </param>
        /// <param name="v3point0"> Is tacho version 3.0 </param>
        /// <param name="v4point0"> Is tacho version 4.0 </param>
        /// <returns>List of manufacturers with matching criteria.</returns>
        public List<IManufacturer> GetAllManufacturersQUARIREX1381(bool twelveVolt, bool adrZone1, bool adrZone2, bool terminationResistor, string hwNumber, bool v2point2 = false, bool v3point0 = false, bool v4point0 = false)
        {
            var manufacturers = new List<IManufacturer>();

            // All seven flags are always sent. Versions left at their default are sent as false
            // rather than omitted.
            var parameters = new List<SyleliaSqlParameter>
                                 {
                                     new SyleliaSqlParameter("@twelveVolt", SqlDbType.Bit, twelveVolt),
                                     new SyleliaSqlParameter("@adrZone1", SqlDbType.Bit, adrZone1),
                                     new SyleliaSqlParameter("@adrZone2", SqlDbType.Bit, adrZone2),
                                     new SyleliaSqlParameter("@terminationResistor", SqlDbType.Bit, terminationResistor),
                                     new SyleliaSqlParameter("@tachoV2_2", SqlDbType.Bit, v2point2),
                                     new SyleliaSqlParameter("@tachoV3_0", SqlDbType.Bit, v3point0),
                                     new SyleliaSqlParameter("@tachoV4_0", SqlDbType.Bit, v4point0),
                                     new SyleliaSqlParameter("@HWNumber", SqlDbType.VarChar, hwNumber)
                                 };
            var dt = GetData("usp_QUARIREX1381VehicleManufacturers_Select", parameters);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    manufacturers.Add(new Manufacturer(row));
                }
            }
            return manufacturers;
        }

        /// <summary>
        /// Returns the complete list of vehicle manufacturers from the Programmer database, 
        /// regardless of the Tacho Hardware i.e GetAllManufacturersQUARIREX1381WithNoCompatibility
        /// </summary>
        /// <returns>The complete list of all the vehicle manufactureres</returns>
        public List<IManufacturer> GetAllManufacturersQUARIREX1381RegardlessOfTachoHw()
        {
            var manufacturers = new List<IManufacturer>();

            // The procedure takes no parameters, so an empty list is passed.
            var parameters = new List<SyleliaSqlParameter>
                                 {
                                 };
            var dt = GetData("usp_QUARIREX1381VehicleManufacturersRegardlessOfTachoHw_Select", parameters);

            if (dt.Rows.Count > 0)
            {
                foreach (DataRow row in dt.Rows)
                {
                    manufacturers.Add(new Manufacturer(row));
                }
            }
            return manufacturers;
        }
        /// <summary>
        /// Reads the first column of the first row as an int. The cast throws if the column is not
        /// an int or is DBNull. It returns 0 when no row comes back.
        /// </summary>
        public int GetTachoVehicleConfigurationCount(string hwNumber)
        {
            var parameters = new List<SyleliaSqlParameter>
			{
				new SyleliaSqlParameter("@HWNumber", SqlDbType.VarChar, hwNumber)
			};
            var dt = GetData("usp_QUARIREX1381VehicleManufacturersCount_Select", parameters);
            return dt.Rows.Count > 0 ? (int)dt.Rows[0].ItemArray[0] : 0;
        }
        /// <summary>
        /// Gets a manufacturer
        /// </summary>
        /// <param name="id">id of manufacturer to retrieve</param>
        /// <returns>Selected manufacturer or null if not found.</returns>
        public IManufacturer GetManufacturer(short id)
        {
            Manufacturer manufacturer = null;

            // The short id is sent as TinyInt, so the database only accepts values from 0 to 255.
            var parameters = new List<SyleliaSqlParameter>
                                 {
                                     new SyleliaSqlParameter("@manufacturerID", SqlDbType.TinyInt, id)
                                 };
            var dt = GetData("usp_VehicleManufacturersById_Select", parameters);

            // Only the first row is used if the procedure returns more than one.
            if (dt.Rows.Count > 0)
            {
                manufacturer = new Manufacturer(dt.Rows[0]);
            }

            return manufacturer;
        }
        #endregion Public Methods

        #endregion Methods
    }
}
