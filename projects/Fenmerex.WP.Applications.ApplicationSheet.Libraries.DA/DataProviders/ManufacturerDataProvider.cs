/*
 * Loads manufacturers through stored procedures and maps each result row to a Manufacturer. Both
 * public methods build a parameter list, call GetData and pass the rows to getManufacturerData.
 * That method derives both the button key and the logo key from a single image path column.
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
    public class ManufacturerDataProvider : DataProviderBase, IManufacturerDataProvider
    {
        #region Constructors

        public ManufacturerDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {

        }
        #endregion

        #region Methods
        private const string FILETYPE_IMAGES = ".png";

        /// <summary>
        /// The sheet type is sent as a TinyInt holding the enum's integer value. When no rows come
        /// back, the result is an empty list, not null.
        /// </summary>
        public List<IManufacturer> GetAllManufacturers(EnumApplicationSheetType applicationSheetType)
        {

            var allManufacturers = new List<IManufacturer>();
            
            var parms = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@SheetType", SqlDbType.TinyInt, (int)applicationSheetType, ParameterDirection.Input)
            };

            DataTable table = GetData("usp_VehicleManufacturersBySheetType_Select", parms);
            if (table.Rows.Count > 0)
            {
                foreach (DataRow row in table.Rows)
                {
                    allManufacturers.Add(getManufacturerData(row));
                }
            }

            return allManufacturers;

        }

        /// <summary>
        /// Returns null when the procedure finds no row. If several rows match, only the first is
        /// used.
        /// </summary>
        public IManufacturer GetManufacturer(short id)
        {
            Manufacturer manufacturer = null;
            var parms = new List<SyleliaSqlParameter>
            {
                new SyleliaSqlParameter("@manufacturerID", SqlDbType.TinyInt, id, ParameterDirection.Input)
            }; 
            
            DataTable table = GetData("usp_VehicleManufacturersById_Select", parms);
            if (table.Rows.Count > 0)
                manufacturer = getManufacturerData(table.Rows[0]);

            return manufacturer;
        }
        #endregion

        #region Private Methods
        private Manufacturer getManufacturerData(DataRow row)
        {
            // This is an unboxing cast, so the ID column's runtime type must be exactly Int16. Any
            // other type throws InvalidCastException.
            var id = (short)row["ID"];
            var name = row["VehicleManufacturer"].ToString();
            // Example: the path "Acme.png" gives "acme_btn" here and "acme" as the logo key.
            // Replace is case-sensitive and runs before ToLower, so a ".PNG" suffix is not removed
            // and ends up as "acme.png_btn".
            var btnImage = (row["VehicleManufacturerImagePath"].ToString().Replace(FILETYPE_IMAGES, "") + "_btn").ToLower();
            var logoImage = row["VehicleManufacturerImagePath"].ToString().Replace(FILETYPE_IMAGES, "").ToLower();
            var resourceID = row["ResourceID"].ToString();


            // ToLower uses the current culture, and under a Turkish culture "I" lowers to the
            // dotless "ı". This replacement makes the image keys use the ordinary letter i.
            btnImage = btnImage.Replace("ı", "i");
            logoImage = logoImage.Replace("ı", "i");

            Manufacturer manufacturer = new Manufacturer(id);
            manufacturer.Name = name;
            manufacturer.ButtonImage = btnImage;
            manufacturer.LogoImage = logoImage;
            manufacturer.ResourceID = resourceID;
            return manufacturer;
        }
        #endregion
    }
}
