/*
 * Wizard page that offers a paginated list of rolling road types from the rolling road model and
 * saves the type the user picks. Choosing a type stores its identifier and then sets the wireless
 * brake shortcut flag from IsValidRbtType, the negation of its result. After that the page enables
 * Next and publishes AutoAdvanceWizardMessage.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using Common.Controls.MKIIIButtonLib.Interface;
    using Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Common.Controls.MKIIIButtonLib.Models;
    using DA.Interfaces.DataModels;
    using Interfaces;
    using Common.XCut.Enum;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    public class RollingRoadSelectViewModel : PageViewModel, IRollingRoadSelectViewModel
    {
        private PaginatedObservableCollection<ICustomButton> options;
        private readonly ISettingsModel workshopSettingsModel;
        private readonly IRollingRoadSelectModel rollingRoadModel;
        private readonly ILanguageModel _languageModel;
        private readonly ILanguage language;
        

        public RollingRoadSelectViewModel(ISettingsModel workshopSettingsModel, IRollingRoadSelectModel rollingRoadModel,ILanguageModel languageModel)
        {
            this.workshopSettingsModel = workshopSettingsModel;
            this.rollingRoadModel = rollingRoadModel;
            _languageModel = languageModel;
            language = _languageModel.ReturnSelectedLanguage();
        }

        public PaginatedObservableCollection<ICustomButton> Options
        {
            get
            {
                return this.options;
            }

            set
            {
                this.options = value;
                this.NotifyOfPropertyChange(() => this.Options);
            }
        }

        /// <summary>
        /// Loads the options and then calls ParentRefresh, so the parent can redraw with the new
        /// collection.
        /// </summary>
        public override void Populate()
        {
            this.PopulateRollingRoadMenu();
            this.ParentRefresh();
        }

        /// <summary>
        /// Sets the page title, enables Next and disables Previous, so the user can move forward or
        /// stay but cannot go back from this page.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            this.UpdatePageTitle();
            this.ConfigureWizard();
        }

        private void UpdatePageTitle()
        {
            this.Description = Resources.Properties.WPResources.RollingRoadRBTType;
        }

        private void ConfigureWizard()
        {
            this.CanNext = true;
            this.CanPrevious = false;
        }

        private void PopulateRollingRoadMenu()
        {
            this.Options = this.rollingRoadModel.RetrieveRollingRoadOptions();
        }

        /// <summary>
        /// The button's identifier is cast to int and stored as the new type. IsValidRbtType is
        /// called only after that update, and it reads the type name back from the workshop
        /// settings. A listed name gives false for the shortcut flag; an unlisted name or null
        /// gives true.
        /// </summary>
        public void OptionSelected(CustomMenuButton selectedOption)
        {
            this.rollingRoadModel.UpdateRollingRoadType((int)selectedOption.AssociatedIdentifier);
            this.rollingRoadModel.UpdateWirelessBrakeShortCut(!IsValidRbtType());
          
            this.CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Returns true only when the stored type name is one of seven exact, case-sensitive
        /// strings. A null name and any other text, including a different spelling or case, both
        /// return false.
        /// </summary>
        public  bool IsValidRbtType()
        {
            string rollingRoadType = this.workshopSettingsModel.ReturnWorkshopSettings().RollingRoadType;
            bool result = false;
            if (rollingRoadType != null)
            {
                switch (rollingRoadType)
                {
                    case "SYLELIA 9500":
                    case "SYLELIA 9400":
                    case "Hartridge":
                    case "QUARIREX":
                    case "Actia":
                    case "Cuckoo":
                    case "Ixladex":
                        result = true;
                        break;
                }
            }
            return result;
        }
    }
}
