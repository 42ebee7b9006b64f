/*
 * Shows device details on a wizard page and, when cancelled after a language change, asks for a
 * restart instead of returning true. Each activation clears the field being edited, reads the
 * selected language again, copies five values from the device information model into bound text
 * properties, and enables both wizard buttons. Every text setter raises a change notice, so the
 * view refreshes after the copy. Cancel reads a flag on FieldToEdit, so whatever set IsNewLanguage
 * earlier decides which path it takes.
 */
using System.Linq.Expressions;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.ViewModelHelper;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class DeviceInformation1ViewModel : PageViewModel, IDeviceInformation1ViewModel
    {
        #region Member variables

        private const string ElementHidden = "Hidden";
        private const string ElementShown = "Visible";
        private ILanguage language;

        private readonly IRestartDialogModel restartDialogModel;
        private readonly IDeviceInformationModel deviceInformationModel;
        private readonly ILanguageModel languageModel;

        #endregion

        #region Properties

        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Cleared on every activation, so this page starts with no workshop setting selected
            // for editing.
            FieldToEdit.WorkshopSettingProperty = null;

            // Read here as well as in the constructor, so a language chosen after this view model
            // was built is picked up on the next activation.
            language = languageModel.ReturnSelectedLanguage();
            PopulateDeviceInformation();
            ConfigureWizard();
        }

        string languageText = string.Empty;
        string countryText = string.Empty;
        string internetConnectionText = string.Empty;
        string rRVersionText = string.Empty;
        string fDVersionText = string.Empty;
        #endregion

        #region Constructors

        /// <summary>
        /// The language model is used at once as well as stored, so the constructor reads the
        /// current selection before the field is assigned. Description is set from resources once
        /// here, not on each activation.
        /// </summary>
        public DeviceInformation1ViewModel(IDeviceInformationModel deviceInformationModel, ILanguageModel languageModel 
                                            , IRestartDialogModel restartDialogModel)
        {
            this.deviceInformationModel = deviceInformationModel;
           
            language = languageModel.ReturnSelectedLanguage();
            this.restartDialogModel = restartDialogModel;
            this.languageModel = languageModel;
            Description = WPResources.DeviceInformation;
        }

        #endregion

        #region Methods

        public string LanguageText
        {
            get
            {
                return languageText;

            }

            set
            {
                languageText = value;
                NotifyOfPropertyChange(() => LanguageText);

            }
        }

        public string CountryText
        {
            get
            {
                return countryText;

            }

            set
            {
                countryText = value;
                NotifyOfPropertyChange(() => CountryText);

            }
        }
        public string InternetConnectionText
        {
            get
            {
                return internetConnectionText;

            }

            set
            {
                internetConnectionText = value;
                NotifyOfPropertyChange(() => InternetConnectionText);

            }
        }
        public string RRVersionText
        {
            get
            {
                return rRVersionText;

            }

            set
            {
                rRVersionText = value;
                NotifyOfPropertyChange(() => RRVersionText);

            }
        }
        public string FDVersionText
        {
            get
            {
                return fDVersionText;

            }

            set
            {
                fDVersionText = value;
                NotifyOfPropertyChange(() => FDVersionText);

            }
        }

        private void PopulateDeviceInformation()
        {
        // Passes true to the model's update call and keeps the returned record. Each of its five
        // strings then goes through a property setter rather than the field, so the view gets one
        // change notice per value.
        var deviceInformationDatabase = deviceInformationModel.UpdateDeviceInformation(true);
        LanguageText = deviceInformationDatabase.Language;
        CountryText = deviceInformationDatabase.Country;
        InternetConnectionText = deviceInformationDatabase.InternetConnection;
        RRVersionText = deviceInformationDatabase.RollingRoadSwVersion;
        FDVersionText = deviceInformationDatabase.FixedDistanceSwVersion;
        }

        private void ConfigureWizard()
        {
            // Both directions are allowed because the page only displays data and has no input to
            // check.
            CanNext = true;
            CanPrevious = true;
        }
        /// <summary>
        /// When a new language is flagged, this publishes a restart dialog message carrying the
        /// injected restart dialog model and returns false. With no new language it publishes
        /// nothing and returns true.
        /// </summary>
        public override bool Cancel()
        {
            if (FieldToEdit.IsNewLanguage)
            {
                EA.Publish(new RestartDialogWizardMessage(restartDialogModel));
                return false;
            }
            return true;
        }
        #endregion
    }
}
