/*
 * Holds four address lines, each paired with a boolean flag, as plain get/set properties over
 * private fields. There are no checks or logic. A flag is stored on its own: changing a line's
 * text does not clear or set its flag.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class AddressDetails : IAddressDetails
    {
        #region Private Variables

        /// <summary>
        /// No constructor assigns these, so each line starts as null and readers must allow for
        /// that, unlike CompanyDetails, which starts every field as an empty string.
        /// </summary>
        private string _addressLine1;
        private string _addressLine2;
        private string _addressLine3;
        private string _addressLine4;
        /// <summary>
        /// Each flag stays false until a caller sets it.
        /// </summary>
        private bool _addressLine1Validated;
        private bool _addressLine2Validated;
        private bool _addressLine3Validated;
        private bool _addressLine4Validated;

        #endregion
        #region Public Properties
        public string AddressLine1
        {
            get { return _addressLine1; }
            set { _addressLine1 = value; }
        }

        public string AddressLine2
        {
            get { return _addressLine2; }
            set { _addressLine2 = value; }
        }

        public string AddressLine3
        {
            get { return _addressLine3; }
            set { _addressLine3 = value; }
        }

        public string AddressLine4
        {
            get { return _addressLine4; }
            set { _addressLine4 = value; }
        }
        public bool AddressLine1Validated
        {
            get { return _addressLine1Validated; }
            set { _addressLine1Validated = value; }
        }

        public bool AddressLine2Validated
        {
            get { return _addressLine2Validated; }
            set { _addressLine2Validated = value; }
        }

        public bool AddressLine3Validated
        {
            get { return _addressLine3Validated; }
            set { _addressLine3Validated = value; }
        }

        public bool AddressLine4Validated
        {
            get { return _addressLine4Validated; }
            set { _addressLine4Validated = value; }
        }
        #endregion


    }
}
