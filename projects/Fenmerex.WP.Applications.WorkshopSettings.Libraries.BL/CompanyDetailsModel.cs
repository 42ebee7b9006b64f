using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models 
{
    public class CompanyDetailsModel : ICompanyDetailsModel
    {
        private readonly ICompanyDetailsDataProvider _companyDetailsDataProvider;
        /// <summary>
        /// Holds the record from the most recent ReturnCompanyDetails call; it is null until that
        /// call.
        /// </summary>
        private ICompanyDetails _companyDetails;

        public CompanyDetailsModel(ICompanyDetailsDataProvider companyDetailsDataProvider)
        {
            _companyDetailsDataProvider = companyDetailsDataProvider;
        }

        public ICompanyDetails ReturnCompanyDetails()
        {
            _companyDetails = _companyDetailsDataProvider.ReturnCompanyDetails();
            return _companyDetails;
        }

        public bool ValidateCompanyName()
        {
            // Wraps the raw value so that the CompanyName type's save rules are applied to it.
            var fieldToValidate = new CompanyName { FieldValue = _companyDetails.CompanyName };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateCompanyPostcode()
        {
            var fieldToValidate = new Postcode { FieldValue = _companyDetails.Postcode };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateCompanyTelephone()
        {
            var fieldToValidate = new TelephoneNumber { FieldValue = _companyDetails.TelephoneNumber };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateCompanyFax()
        {
            var fieldToValidate = new FaxNumber { FieldValue = _companyDetails.FaxNumber };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateCompanyEMailAddress()
        {
            var fieldToValidate = new EMailAddress { FieldValue = _companyDetails.EMailAddress };
            return fieldToValidate.ValidatePropertyForSave();
        }

        public bool ValidateCompanyAddressLine1()
        {
            return _companyDetails.AddressLine1 != string.Empty;
        }

        public bool ValidateCompanyAddressLine2()
        {
            return true;
        }

        public bool ValidateCompanyAddressLine3()
        {
            return true;
        }

        public bool ValidateCompanyAddressLine4()
        {
            return true;
        }
    }
}
