/*
 * Holds a company's name, address lines, postcode, phone and fax numbers, e-mail address and
 * country as string properties over private fields. The constructor starts every property as an
 * empty string, so a new instance returns no nulls until a caller assigns one. Unlike the
 * per-setting classes such as CompanyName and CompanyCountry, nothing here checks lengths or
 * formats.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class CompanyDetails : ICompanyDetails
    {
        private string _companyName;
        private string _addressLine1;
        private string _addressLine2;
        private string _addressLine3;
        private string _addressLine4;
        private string _postCode;
        private string _telephoneNumber;
        private string _faxNumber;
        private string _emailAddress;
        private string _country;

        /// <summary>
        /// The setters only store the value, so going through the properties gives the same result
        /// as setting the fields. With all ten fields non-null, callers can read Length or compare
        /// values without null checks.
        /// </summary>
        public CompanyDetails()
        {
            CompanyName = string.Empty;
            AddressLine1 = string.Empty;
            AddressLine2 = string.Empty;
            AddressLine3 = string.Empty;
            AddressLine4 = string.Empty;
            TelephoneNumber = string.Empty;
            Postcode = string.Empty;
            FaxNumber = string.Empty;
            EMailAddress = string.Empty;
            Country = string.Empty;
        }


        #region Public Properties

        public string CompanyName
        {
            get { return _companyName; }
            set { _companyName = value; }
        }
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

        public string Postcode
        {
            get { return _postCode; }
            set { _postCode = value; }
        }

        public string TelephoneNumber
        {
            get { return _telephoneNumber; }
            set { _telephoneNumber = value; }
        }

        public string FaxNumber
        {
            get { return _faxNumber; }
            set { _faxNumber = value; }
        }


        /// <summary>
        /// Any string, including an empty one, is stored, because no e-mail format is checked.
        /// </summary>
        public string EMailAddress
        {
            get { return _emailAddress; }
            set { _emailAddress = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        #endregion
    }
}
