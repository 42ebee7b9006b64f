using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class CompanyDetailsViewModel : PageViewModel, ICompanyDetailsViewModel
    {
        /// <summary>
        /// The warning properties hold one of these two strings, which match the Visibility member
        /// names Hidden and Visible.
        /// </summary>
        private const string ElementHidden = "Hidden";
        private const string ElementShown = "Visible";

        private ILanguage language;       
       
        /// <summary>
        /// Every text field starts empty rather than null, so the properties have a value before
        /// the first activation.
        /// </summary>
        private string companyNameText = string.Empty;
        private string companyAddressText1 = string.Empty;
        private string companyAddressText2 = string.Empty;
        private string companyAddressText3 = string.Empty;
        private string companyAddressText4 = string.Empty;
        private string companyPostcodeText = string.Empty;
        private string companyPhoneText = string.Empty;
        private string companyFaxText = string.Empty;
        private string companyEmailText = string.Empty;
        private string companyCountryText = string.Empty;

        /// <summary>
        /// Both warnings start hidden, so nothing shows until ValidateData runs.
        /// </summary>
        private string companyAddress1Warning = ElementHidden;
        private string companyPostcodeWarning = ElementHidden;

        private readonly ICompanyDetailsModel companyDetailsModel;
        private readonly ICompanyDetailsUpdateModel companyDetailsUpdateModel;
        private readonly IAddressUpdateModel addressUpdateModel;

        /// <summary>
        /// Set by CanWizardMoveForward and never reset, so once the user has tried to advance,
        /// every later activation validates again.
        /// </summary>
        private bool advanceAttempted;

        private readonly IRestartDialogModel restartDialogModel;

        private readonly ILanguageModel languageModel;
        
        public CompanyDetailsViewModel(
            ICompanyDetailsModel companyDetailsModel,
            ICompanyDetailsUpdateModel companyDetailsUpdateModel, 
            ILanguageModel languageModel, 
            IAddressUpdateModel addressUpdateModel, 
            IRestartDialogModel restartDialogModel
        )
        {
            this.companyDetailsModel = companyDetailsModel;
            this.companyDetailsUpdateModel = companyDetailsUpdateModel;
            this.addressUpdateModel = addressUpdateModel;
            this.restartDialogModel = restartDialogModel;
            this.languageModel = languageModel;

            Description =  WPResources.WorkshopSettings;
            
            // Next and Previous are always enabled; the forward check is made in
            // CanWizardMoveForward instead of through CanNext.
            ConfigureWizard();
        }

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // The Set methods fill this slot, so clearing it here means a page returned to starts
            // with no field chosen for editing.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = null;
            
            language = languageModel.ReturnSelectedLanguage();
          
            // Reloads on every activation, so values changed while another page was active appear
            // here.
            PopulateCompanyDetails();

            // If an advance has been attempted, perform
            // validation (in case the validity has been
            // changed as a result of changes elsewhere).
            if (advanceAttempted)
            {
                ValidateData();
            }
        }

        private void ConfigureWizard()
        {
            CanNext = true;
            CanPrevious = true;
        }
       
       private void PopulateCompanyDetails()
       {
           ICompanyDetails companyDetailsRec = companyDetailsModel.ReturnCompanyDetails();

           CompanyNameText = companyDetailsRec.CompanyName;
           CompanyAddressText1 = companyDetailsRec.AddressLine1;
           CompanyAddressText2 = companyDetailsRec.AddressLine2;
           CompanyAddressText3 = companyDetailsRec.AddressLine3;
           CompanyAddressText4 = companyDetailsRec.AddressLine4;
           CompanyPostcodeText = companyDetailsRec.Postcode;
           CompanyPhoneText = companyDetailsRec.TelephoneNumber;
           CompanyFaxText = companyDetailsRec.FaxNumber;
           CompanyEmailText = companyDetailsRec.EMailAddress;
           CompanyCountryText = companyDetailsRec.Country;           
       }
        
       /// <summary>
       /// The flag is set before validating, so even a failed attempt turns on revalidation for
       /// later activations; the warnings are updated as a side effect of the check.
       /// </summary>
       public override bool CanWizardMoveForward()
       {
           advanceAttempted = true;

           return ValidateData();
       }

       /// <summary>
       /// These setters raise a change notification on every assignment, even when the value is
       /// unchanged; the same pattern is used by every property below.
       /// </summary>
       public string CompanyNameText
       {
            get { return companyNameText; }
           set
           {
               companyNameText = value;
               NotifyOfPropertyChange(() => CompanyNameText);
           }
       }
       
       public string CompanyAddressText1
       {
           get { return companyAddressText1; }
           set
           {
               companyAddressText1 = value;
               NotifyOfPropertyChange(() => CompanyAddressText1);
           }
       }

       public string CompanyAddressText2
       {
           get { return companyAddressText2; }
           set
           {
               companyAddressText2 = value;
               NotifyOfPropertyChange(() => CompanyAddressText2);
           }
       }

       public string CompanyAddressText3
       {
           get { return companyAddressText3; }
           set
           {
               companyAddressText3 = value;
               NotifyOfPropertyChange(() => CompanyAddressText3);
           }
       }

       public string CompanyAddressText4
       {
           get { return companyAddressText4; }
           set
           {
               companyAddressText4 = value;
               NotifyOfPropertyChange(() => CompanyAddressText4);
           }
       }

       public string CompanyPostcodeText
       {
           get { return companyPostcodeText; }
           set
           {
               companyPostcodeText = value;
               NotifyOfPropertyChange(() => CompanyPostcodeText);
           }
       }

       public string CompanyPhoneText
       {
           get { return companyPhoneText; }
           set
           {
               companyPhoneText = value;
               NotifyOfPropertyChange(() => CompanyPhoneText);
           }
       }

       public string CompanyFaxText
       {
           get { return companyFaxText; }
           set
           {
               companyFaxText = value;
               NotifyOfPropertyChange(() => CompanyFaxText);
           }
       }

       public string CompanyEmailText
       {
           get { return companyEmailText; }
           set
           {
               companyEmailText = value;
               NotifyOfPropertyChange(() => CompanyEmailText);
           }
       }

       public string CompanyCountryText
       {
           get { return companyCountryText; }
           set
           {
               companyCountryText = value;
               NotifyOfPropertyChange(() => CompanyCountryText);
           }
       }

       public string CompanyAddress1Warning
       {
           get { return companyAddress1Warning; }
           set
           {
               companyAddress1Warning = value;
               NotifyOfPropertyChange(() => CompanyAddress1Warning);
           }
       }

       public string CompanyPostcodeWarning
       {
           get { return companyPostcodeWarning; }
           set
           {
               companyPostcodeWarning = value;
               NotifyOfPropertyChange(() => CompanyPostcodeWarning);
           }
       }

       /// <summary>
       /// Puts the current name into the shared slot as the value to edit, then publishes a message
       /// carrying companyDetailsUpdateModel; the five Set methods below follow the same steps with
       /// their own value type and text.
       /// </summary>
       public void SetCompanyName()
       {
           ViewModelHelper.FieldToEdit.WorkshopSettingProperty =
               new CompanyName {FieldValue = CompanyNameText};

           EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
       }

       public void SetPostcode()
       {
           ViewModelHelper.FieldToEdit.WorkshopSettingProperty =
               new Postcode { FieldValue = CompanyPostcodeText };

           EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
       }

       public void SetTelephone()
       {
           ViewModelHelper.FieldToEdit.WorkshopSettingProperty =
               new TelephoneNumber {FieldValue = CompanyPhoneText};

           EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
       }

       public void SetFaxNumber()
       {
           ViewModelHelper.FieldToEdit.WorkshopSettingProperty =
               new FaxNumber { FieldValue = CompanyFaxText };

           EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
       }

       public void SetEMailAddress()
       {
           ViewModelHelper.FieldToEdit.WorkshopSettingProperty =
               new EMailAddress {FieldValue = CompanyEmailText};

           EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
       }

       public void SetCountry()
       {
           ViewModelHelper.FieldToEdit.WorkshopSettingProperty =
               new CompanyCountry {FieldValue = CompanyCountryText};

           EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
       }

       /// <summary>
       /// Unlike the single-field setters, nothing is written to FieldToEdit here; the message
       /// carries only addressUpdateModel, so the slot keeps whatever it held, which is null after
       /// activation.
       /// </summary>
       public void SetCompanyAddress()
       {
           EA.Publish(new AddressUpdateWizardMessage(addressUpdateModel));
       }

       private bool ValidateData()
        {
            var validDataCaptured = true;

            // Validate Address Line 1

            if (!companyDetailsModel.ValidateCompanyAddressLine1())
            {
                validDataCaptured = false;

                CompanyAddress1Warning = ElementShown;
            }
            else
            {
                CompanyAddress1Warning = ElementHidden;
            }

            // Validate Postcode

            if (!companyDetailsModel.ValidateCompanyPostcode())
            {
                validDataCaptured = false;

                CompanyPostcodeWarning = ElementShown;
            }
            else
            {
                CompanyPostcodeWarning = ElementHidden;
            }

            return validDataCaptured;
        }

        /// <summary>
        /// Returning true lets the cancel go ahead; while IsNewLanguage is set it returns false and
        /// publishes the restart dialog message instead.
        /// </summary>
        public override bool Cancel()
        {
            if (ViewModelHelper.FieldToEdit.IsNewLanguage)
            {
                EA.Publish(new RestartDialogWizardMessage(restartDialogModel));

                return false;
            }

            return true;
        }
    }
}
