/*
 * Manufacturer record whose id is fixed at construction, while the name, resource id and the two
 * image keys stay settable. ManufacturerDataProvider creates it with the id constructor and then
 * assigns the text fields from a result row.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels
{
    public class Manufacturer : IManufacturer
    {
        #region Fields
        /// <summary>
        /// The field is readonly, so only a constructor can set it. The parameterless constructor
        /// leaves it at 0.
        /// </summary>
        private readonly short _manufacturerID;
        private string _name;
        private string _ResourceID;
        private string _ButtonImage;
        private string _LogoImage;
        #endregion

        #region Properties

        public short ManufacturerID
        {
            get
            {
                return _manufacturerID;
            }
        }

        public string Name
        {
            get
            {
                return _name;
            }
            set
            {
                _name = value;
            }
        }

        /// <summary>
        /// Holds the ResourceID column text exactly as read, without trimming.
        /// </summary>
        public string ResourceID
        {
            get 
            { 
                return _ResourceID; 
            }
            set 
            { 
                _ResourceID = value; 
            }
        }


        public string ButtonImage
        {
            get
            {
                return _ButtonImage;
            }
            set
            {
                _ButtonImage = value;
            }
        }

        public string LogoImage
        {
            get
            {
                return _LogoImage;
            }
            set
            {
                _LogoImage = value;
            }
        }
        #endregion
		
		#region Constructors
		/// <summary>
		/// Leaves ManufacturerID at 0 and every string null until the setters run.
		/// </summary>
		public Manufacturer()
        {
        }
        public Manufacturer(short manufacturerId)
        {
            _manufacturerID = manufacturerId;
        }
        #endregion
    }
}
