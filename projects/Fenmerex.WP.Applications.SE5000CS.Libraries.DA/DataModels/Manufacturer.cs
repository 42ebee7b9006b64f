/*
 * Builds a manufacturer record from just an id or from a database row. When built from a row, it
 * derives lower-case button and logo image names from the stored image path. The id is read-only
 * and set only by the constructors, while the name, culture code and image names stay settable.
 */
using System;
using System.Data;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels
{
    /// <summary>
    ///     Data model of the Manufacturer table from the database
    /// </summary>
    public class Manufacturer: IManufacturer
    {
        #region Constants

        /// <summary>
        ///     Image file extension
        /// </summary>
        private const string FileTypeImages = ".png";

        #endregion

        #region Variables

        /// <summary>
        ///     Holds the ManufacturerID value
        /// </summary>
        private readonly short _manufacturerId;

        #endregion

        #region Constructor

        /// <summary>
        ///     No args constructor
        /// </summary>
        public Manufacturer()
        {
        }

        /// <summary>
        ///     Constructor to build data model
        /// </summary>
        /// <param name="manufacturerId">Id of the manufacturer</param>
        public Manufacturer(short manufacturerId)
        {
            _manufacturerId = manufacturerId;
        }

        /// <summary>
        ///     Constructor to build from a DataRow
        /// </summary>
        public Manufacturer(DataRow row)
        {
            // Convert.ToInt16 on the text form throws FormatException for non-numeric or empty
            // text (a DBNull field gives empty text) and OverflowException for values above 32767.
            _manufacturerId = Convert.ToInt16(row["ID"].ToString());
            Name = row["VehicleManufacturer"].ToString();
            // Every case-sensitive ".png" is removed and "_btn" is appended, so "Alpha.png"
            // becomes "alpha_btn" and the logo name below becomes "alpha". An upper-case ".PNG" is
            // not removed, giving "alpha.png_btn".
            ButtonImage = (row["VehicleManufacturerImagePath"].ToString().Replace(FileTypeImages, "") + "_btn").ToLower();
            LogoImage = row["VehicleManufacturerImagePath"].ToString().Replace(FileTypeImages, "").ToLower();

            ButtonImage = ButtonImage.Replace("ı", "i");
            LogoImage = LogoImage.Replace("ı", "i");

            ResourceID = row["ResourceID"].ToString();
        }

        #endregion

        #region Public Properties

        /// <summary>
        ///     Gets the id of the manufacturer [Forced by interface]
        /// </summary>
        public short ManufacturerID => _manufacturerId;

        /// <summary>
        ///     Name of the manufacturer [Forced by interface]
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Culture code of Manufacuter
        /// </summary>
        public string ResourceID { get; set; }

        /// <summary>
        ///     Manufacturer button image [Forced by interface]
        /// </summary>
        public string ButtonImage { get; set; }

        /// <summary>
        ///     Manufacturer logo image [Forced by interface]
        /// </summary>
        public string LogoImage { get; set; }

        #endregion
    }
}
