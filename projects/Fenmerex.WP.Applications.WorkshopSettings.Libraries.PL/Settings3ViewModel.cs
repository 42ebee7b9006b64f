/*
 * Backs a wizard page that shows workshop settings: two maintenance distances, a digital bench
 * test choice, and the DSRC and web service addresses and ports. On each activation it clears the
 * shared field-to-edit slot and loads translated labels. It then enables both wizard buttons and
 * fills its bindable properties from the settings, maintenance and DSRC models, with the
 * maintenance and bench test display depending on the selected country. Most Set methods only
 * place a field object in a shared slot or on a model and publish a message through EA, without
 * changing any value themselves. The bench test choice is instead written at once through the
 * company details model. Cancel is refused, with a restart dialog message, when a new language has
 * been chosen.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using System;
    using System.Linq.Expressions;
    using System.Windows;
    using System.Windows.Media;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using BL.Models.Messages;
    using DA.DataModels;
    using DA.Interfaces.DataModels;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Interfaces;
    using Fenmerex.WP.Resources;
    using Fenmerex.WP.Resources.Properties;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// The third workshop settings page view model
    /// </summary>
    public class Settings3ViewModel : PageViewModel, Interfaces.ISettings3ViewModel
    {
        #region Private Component Listings

        /// <summary>
        /// Services supplied through the constructor; being readonly, none is replaced after
        /// construction, so every method works against the same instances.
        /// </summary>
        private readonly ISettingsModel workshopSettingsModel;
        private readonly ICompanyDetailsUpdateModel companyDetailsUpdateModel;
        private readonly IRestartDialogModel restartDialogModel;
        private readonly ILanguageModel languageModel;
        private readonly ICountryModel countryModel;
        private readonly IIxladexRollerMaintenanceDetailsModel ixladexRollerMaintenanceDetailsModel;
        private readonly IDsrcSettingsModel dsrcSettingsModel;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Settings3ViewModel
        /// </summary>
        /// <param name="workshopSettingsModel">The settings model</param>
        /// <param name="languageModel">The Language Model</param>
        /// <param name="countryModel">The Country Model</param>
        /// <param name="companyDetailsUpdateModel">The Company Details Update Model</param>
        /// <param name="restartDialogModel">The Restart Dialog Model</param>
        /// <param name="ixladexRollerMaintenanceDetailsModel">The instance of IxladexRollerMaintenanceDetailsModel</param>
        /// <param name="dsrcSettingsModel">The instance of dsrc settings model</param>
        public Settings3ViewModel(ISettingsModel workshopSettingsModel, ILanguageModel languageModel, ICountryModel countryModel, ICompanyDetailsUpdateModel companyDetailsUpdateModel, IRestartDialogModel restartDialogModel, IIxladexRollerMaintenanceDetailsModel ixladexRollerMaintenanceDetailsModel, IDsrcSettingsModel dsrcSettingsModel)
        {
            this.ixladexRollerMaintenanceDetailsModel = ixladexRollerMaintenanceDetailsModel;
            this.workshopSettingsModel = workshopSettingsModel;
            this.companyDetailsUpdateModel = companyDetailsUpdateModel;
            this.restartDialogModel = restartDialogModel;
            this.countryModel = countryModel;
            this.languageModel = languageModel;
            this.dsrcSettingsModel = dsrcSettingsModel;

            Description = WPResources.WorkshopSettings;
        }
        #endregion
        
        /// <summary>
        /// Caliburn Micro calls this each time the page is activated, so the labels, maintenance
        /// figures, bench test state and network fields are all re-read on every visit rather than
        /// kept from an earlier one.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Clears the shared edit slot so that no field picked on an earlier visit, or on
            // another page using the same helper, is still set when this page is shown.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = null;
            this.language = this.languageModel.ReturnSelectedLanguage();
            // The four network labels are looked up by key through Utils.Translate with a null
            // second argument and stored in their backing fields.
            this.dsrcReaderIPAddress = Utils.Translate("DsrcReaderIPAddress", null);
            this.dSRCReaderPort = Utils.Translate("DSRCReaderPort", null);
            this.optimoIPAddress = Utils.Translate("OptimoIPAddress", null);
            this.optimoPort = Utils.Translate("OptimoPort", null);
            // Wizard buttons are enabled first; workshop settings are loaded before the DSRC
            // settings, and the two loads share no state.
            this.ConfigureWizard();
            this.DisplayWorkshopSettings();
            this.DisplayDsrcSettings();
        }

        /// <summary>
        /// Gets the values for webservice url and port and dsrc settings url and port
        /// </summary>
        private void DisplayDsrcSettings()
        {
            // Copies the four DSRC values into the bound text properties; the two ports are
            // numbers turned into text with ToString.
            var dsrcSettings = this.dsrcSettingsModel.GetDsrcSettings();
            this.DsrcServerUrlText = dsrcSettings.DsrcServerUrl;
            this.DsrcServerPortText = dsrcSettings.DsrcServerPort.ToString();
            this.WebServiceUrlText = dsrcSettings.WebServiceUrl;
            this.WebServicePortText = dsrcSettings.WebServicePort.ToString();
            // A missing web service address falls back to the machine's own address, so the field
            // is never shown blank. That fallback is shown through the property, and it is not
            // saved here.
            if (string.IsNullOrEmpty(webServiceUrlText))
            {
                WebServiceUrlText = this.dsrcSettingsModel.GetMyIpAddress();
            }
            // Same treatment for the port: a stored 0 is shown as 8131, which changes only the
            // displayed text.
            if (this.webServicePortText.Equals("0"))
            {
                this.WebServicePortText = "8131";
            }
        }

        /// <summary>
        /// Fills the maintenance distance texts and the bench test switch from the settings and
        /// maintenance models, branching on the selected country's description. It runs on
        /// activation and again after each bench test change, so it must leave the brushes and
        /// isDigitalBenchTestType matching the stored value.
        /// </summary>
        private void DisplayWorkshopSettings()
        {
            var workshopSettings = this.workshopSettingsModel.ReturnWorkshopSettings();
            var ixladexRollerMaintenanceDetails = this.ixladexRollerMaintenanceDetailsModel.GetIxladexMaintenanceInfo();

            // For Belgium the distances come from the maintenance model, are scaled for display,
            // and the raw counts are also written back into the settings object.
            if (this.countryModel.ReturnSelectedCountry().CountryDescription == "Belgium")
            {
                var value = ixladexRollerMaintenanceDetails.TotalMaintenanceDistance;
                // Display value is the stored value times 5, divided by 1000; for example a stored
                // 3000 gives 15000, then 15, formatted with the invariant culture.
                var valToDisplayInMetre = value * 5;
                var valToDisplayInKM = valToDisplayInMetre/1000;
                this.TotalMaintenanceDistanceText = (valToDisplayInKM).ToString(System.Globalization.CultureInfo.InvariantCulture);
                // The settings object keeps the unscaled value, not the displayed one, also
                // formatted with the invariant culture.
                workshopSettings.TotalMaintenance = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

                value = ixladexRollerMaintenanceDetails.CurrentMaintenance;
                var valToDisplayInMetre2 = value * 5;
                var valToDisplayInKM2 = valToDisplayInMetre2 / 1000;
                this.CurrentMaintenanceDistanceText = (valToDisplayInKM2).ToString(System.Globalization.CultureInfo.InvariantCulture);
                workshopSettings.CurrentMaintenance = value.ToString(System.Globalization.CultureInfo.InvariantCulture);

                // Called after both raw values are placed on the settings object returned above,
                // so it runs with the current maintenance figures on every visit for Belgium.
                this.workshopSettingsModel.UpdateMaintenanceSettings();
                // Belgium never shows the bench test switch, and this branch leaves
                // isDigitalBenchTestType unchanged.
                this.ShowDigitalBenchTestSwitch = Visibility.Hidden;
            }
            else
            {
                // Outside Belgium the stored setting strings are shown unchanged, with no scaling.
                this.TotalMaintenanceDistanceText = workshopSettings.TotalMaintenance;
                this.CurrentMaintenanceDistanceText = workshopSettings.CurrentMaintenance;

                // Only France and Italy show the bench test switch; any other country hides it.
                if (this.countryModel.ReturnSelectedCountry().CountryDescription == "France" || this.countryModel.ReturnSelectedCountry().CountryDescription == "Italy")
                {
                    this.ShowDigitalBenchTestSwitch = Visibility.Visible;
                    DigitalBenchTestTypeTextYes = WPResources.WP18MinTest;
                    DigitalBenchTestTypeTextNo = WPResources.WP1MinTest;
                    // short.Parse throws if the stored value is null, not a whole number, or
                    // outside the short range, so that value must be valid for these two
                    // countries.
                    if (short.Parse(workshopSettings.DigitalBenchTestType) == 0)
                    {
                        // A stored 0 highlights the DigitalBenchTestTypeSelected fill, gives the
                        // No border the accent colour and records the state as not set.
                        DigitalBenchTestTypeSelected = highlightValue; //selected
                        DigitalBenchTestTypeNotSelected = nonHighlightValue;
                        DigitalBenchTestTypeNoBorder = borderHighlightValue;
                        DigitalBenchTestTypeYesBorder = highlightValue;
                        this.isDigitalBenchTestType = false;
                    }
                    else
                    {
                        // Any non-zero value, not only 1, swaps every brush and records the state
                        // as set.
                        DigitalBenchTestTypeNotSelected = highlightValue; //wp18
                        DigitalBenchTestTypeSelected = nonHighlightValue;
                        DigitalBenchTestTypeNoBorder = highlightValue;
                        DigitalBenchTestTypeYesBorder = borderHighlightValue;
                        this.isDigitalBenchTestType = true;
                    }
                }
                else
                {
                    this.ShowDigitalBenchTestSwitch = Visibility.Hidden;
                }
            }
        }

        /// <summary>
        /// Allows both Next and Previous from this page without any condition.
        /// </summary>
        private void ConfigureWizard()
        {
            this.CanNext = true;
            this.CanPrevious = true;
        }

        /// <summary>
        /// Puts a DsrcServerUrl field holding the current text into the shared edit slot, then
        /// publishes a text update message carrying the company details model.
        /// </summary>
        public void SetDsrcServerUrl()
        {
            var dsrcServerUrl = new DsrcServerUrl();
            dsrcServerUrl.FieldValue = this.DsrcServerUrlText;
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = dsrcServerUrl;
            // URL fields publish a TextUpdateWizardMessage while the port setters publish a
            // NumberUpdateWizardMessage; both carry the same company details model.
            EA.Publish(new TextUpdateWizardMessage(this.companyDetailsUpdateModel));
        }

        /// <summary>
        /// Same pattern as SetDsrcServerUrl, for the DSRC port as a number.
        /// </summary>
        public void SetDsrcServerPort()
        {
            var dsrcServerPort = new DsrcServerPort();
            dsrcServerPort.FieldValue = this.DsrcServerPortText;
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = dsrcServerPort;
            EA.Publish(new NumberUpdateWizardMessage(this.companyDetailsUpdateModel));
        }

        public void SetWebServiceUrl()
        {
            var webServiceUrl = new WebServiceUrl();
            // Reads the backing field, which always holds the same value as WebServiceUrlText,
            // including any fallback address set on activation.
            webServiceUrl.FieldValue = this.webServiceUrlText;
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = webServiceUrl;
            EA.Publish(new TextUpdateWizardMessage(this.companyDetailsUpdateModel));
        }

        public void SetWebServicePort()
        {
            var webServicePort = new WebServicePort();
            webServicePort.FieldValue = this.webServicePortText;
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = webServicePort;
            EA.Publish(new NumberUpdateWizardMessage(this.companyDetailsUpdateModel));
        }

        #region Private Properties

        /// <summary>
        /// Visibility names kept as strings; the warning fields start as "Hidden".
        /// </summary>
        private const string ElementHidden = "Hidden";
        private const string ElementShown = "Visible";

        private ILanguage language;

        private string dsrcServerUrlText;

        private string dsrcServerPortText;

        private string webServiceUrlText;

        private string webServicePortText;

        private string dsrcReaderIPAddress;

        private string dSRCReaderPort;

        private string optimoIPAddress;

        private string optimoPort;

        /// <summary>
        /// True when the stored bench test type is non-zero; set only by DisplayWorkshopSettings
        /// and read when deciding whether a click should write a new value.
        /// </summary>
        private bool isDigitalBenchTestType;

        string totalMaintenanceDistanceText = string.Empty;

        string totalMaintenanceDistanceWarning = ElementHidden;

        string currentMaintenanceDistanceText = string.Empty;

        string currentMaintenanceDistanceWarning = ElementHidden;

        private string digitalBenchTestTypeTextYes = string.Empty;

        private string digitalBenchTestTypeTextNo = string.Empty;

        /// <summary>
        /// Fill and border brushes the view binds to; DisplayWorkshopSettings replaces them with
        /// the shared instances below.
        /// </summary>
        SolidColorBrush digitalBenchTestTypeSelected = new SolidColorBrush(Colors.Transparent);

        SolidColorBrush digitalBenchTestTypeNotSelected = new SolidColorBrush(Colors.Transparent);

        SolidColorBrush digitalBenchTestTypeYesBorder = new SolidColorBrush(Colors.LightGray);

        SolidColorBrush digitalBenchTestTypeNoBorder = new SolidColorBrush(Colors.LightGray);

        /// <summary>
        /// These three brushes are shared: the same instance may be assigned to several properties
        /// at once.
        /// </summary>
        private readonly SolidColorBrush highlightValue = new SolidColorBrush(Colors.LightGray);

        private readonly SolidColorBrush nonHighlightValue = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Fully opaque accent brush used as the border of the option matching the stored value.
        /// </summary>
        private readonly SolidColorBrush borderHighlightValue = new SolidColorBrush(Color.FromArgb(255, 13, 135, 201));

        /// <summary>
        /// Starts visible and stays so until DisplayWorkshopSettings picks a value for the selected
        /// country.
        /// </summary>
        private Visibility showDigitalBenchTestSwitch = Visibility.Visible;

        
        #endregion

        /// <summary>
        /// Each bound property below stores the value and raises NotifyOfPropertyChange for itself,
        /// so the view refreshes whenever it is assigned.
        /// </summary>
        public string DsrcServerUrlText
        {
            get { return dsrcServerUrlText; }
            set
            {
                dsrcServerUrlText = value;
                NotifyOfPropertyChange(() => DsrcServerUrlText);
            }
        }

        public string DsrcServerPortText
        {
            get { return dsrcServerPortText; }
            set
            {
                dsrcServerPortText = value;
                NotifyOfPropertyChange(() => DsrcServerPortText);
            }
        }

        public string WebServiceUrlText
        {
            get { return webServiceUrlText; }
            set
            {
                webServiceUrlText = value;
                NotifyOfPropertyChange(() => WebServiceUrlText);
            }
        }

        public string WebServicePortText
        {
            get { return webServicePortText; }
            set
            {
                webServicePortText = value;
                NotifyOfPropertyChange(() => WebServicePortText);
            }
        }

        /// <summary>
        /// Holds a translated label, filled on activation through the backing field.
        /// </summary>
        public string DsrcReaderIPAddress
        {
            get
            {
                return dsrcReaderIPAddress;
            }
            set
            {
                dsrcReaderIPAddress = value;
                NotifyOfPropertyChange(() => DsrcReaderIPAddress);
            }
        }

        public string DSRCReaderPort
        {
            get
            {
                return dSRCReaderPort;
            }
            set
            {
                dSRCReaderPort = value;
                NotifyOfPropertyChange(() => DSRCReaderPort);
            }
        }

        public string OptimoIPAddress
        {
            get
            {
                return optimoIPAddress;
            }
            set
            {
                optimoIPAddress = value;
                NotifyOfPropertyChange(() => OptimoIPAddress);
            }
        }

        public string OptimoPort
        {
            get
            {
                return optimoPort;
            }
            set
            {
                optimoPort = value;
                NotifyOfPropertyChange(() => OptimoPort);
            }
        }

        public string TotalMaintenanceDistanceText
        {
            get { return totalMaintenanceDistanceText; }

            set
            {
                totalMaintenanceDistanceText = value;
                NotifyOfPropertyChange(() => TotalMaintenanceDistanceText);
            }
        }

        /// <summary>
        /// Visibility is held as a string name rather than a Visibility value, starting from
        /// ElementHidden.
        /// </summary>
        public string TotalMaintenanceDistanceWarning
        {
            get { return totalMaintenanceDistanceWarning; }

            set
            {
                totalMaintenanceDistanceWarning = value;
                NotifyOfPropertyChange(() => TotalMaintenanceDistanceWarning);
            }
        }

        public string CurrentMaintenanceDistanceText
        {
            get { return currentMaintenanceDistanceText; }

            set
            {
                currentMaintenanceDistanceText = value;
                NotifyOfPropertyChange(() => CurrentMaintenanceDistanceText);
            }
        }

        public string CurrentMaintenanceDistanceWarning
        {
            get { return currentMaintenanceDistanceWarning; }

            set
            {
                currentMaintenanceDistanceWarning = value;
                NotifyOfPropertyChange(() => CurrentMaintenanceDistanceWarning);
            }
        }

        /// <summary>
        /// Hidden for Belgium and for countries other than France and Italy, and visible for those
        /// two.
        /// </summary>
        public Visibility ShowDigitalBenchTestSwitch
        {
            get
            {
                return showDigitalBenchTestSwitch;
            }
            set
            {
                showDigitalBenchTestSwitch = value;
                NotifyOfPropertyChange(() => ShowDigitalBenchTestSwitch);
            }
        }

        /// <summary>
        /// Writes "1" only when the current state is not already set, then reloads the page so the
        /// highlight follows the new value.
        /// </summary>
        public void SetDigitalBenchTestTypeYes()
        {
            bool changeStatus = DigitalBenchTestTypeChangeValidate(true);
            if (changeStatus)
            {
                var digitalBenchTestType = new DigitalBenchTestType();
                digitalBenchTestType.FieldValue = "1";
                // The field object goes onto the company details model and UpdateCompanyDetails is
                // called right away, with no message published, unlike the network fields.
                this.companyDetailsUpdateModel.WorkshopSettingsProperty = digitalBenchTestType;
                this.companyDetailsUpdateModel.UpdateCompanyDetails();

                // Re-reading refreshes the brushes and isDigitalBenchTestType from what the
                // settings model now returns, so a second click on the same option is ignored.
                this.DisplayWorkshopSettings();
            }
        }

        /// <summary>
        /// Mirror of SetDigitalBenchTestTypeYes, writing "0" when the state is currently set.
        /// </summary>
        public void SetDigitalBenchTestTypeNo()
        {
            bool changeStatus = DigitalBenchTestTypeChangeValidate(false);
            if (changeStatus)
            {

                var digitalBenchTestType = new DigitalBenchTestType();
                digitalBenchTestType.FieldValue = "0";
                this.companyDetailsUpdateModel.WorkshopSettingsProperty = digitalBenchTestType;
                this.companyDetailsUpdateModel.UpdateCompanyDetails();

                this.DisplayWorkshopSettings();
            }
        }

        /// <summary>
        /// Returns true only when the request differs from the current state: with a stored 0 the
        /// state is false, so Yes (true) returns true and No (false) returns false.
        /// </summary>
        private bool DigitalBenchTestTypeChangeValidate(bool isYes)
        {
            return !(this.isDigitalBenchTestType == isYes);
        }

        /// <summary>
        /// Fill brush that is highlighted when the stored type is 0 and transparent otherwise.
        /// </summary>
        public SolidColorBrush DigitalBenchTestTypeSelected
        {
            get
            {
                return this.digitalBenchTestTypeSelected;
            }
            set
            {
                this.digitalBenchTestTypeSelected = value;
                NotifyOfPropertyChange(() => DigitalBenchTestTypeSelected);
            }
        }

        /// <summary>
        /// Fill brush that is highlighted when the stored type is non-zero and transparent when it
        /// is 0.
        /// </summary>
        public SolidColorBrush DigitalBenchTestTypeNotSelected
        {
            get
            {
                return this.digitalBenchTestTypeNotSelected;
            }
            set
            {
                this.digitalBenchTestTypeNotSelected = value;
                NotifyOfPropertyChange(() => DigitalBenchTestTypeNotSelected);
            }
        }

        /// <summary>
        /// Marks the total distance as the field to edit on the maintenance model and publishes
        /// that model, rather than using the shared ViewModelHelper slot.
        /// </summary>
        public void SetTotalMaintenanceDistanceText()
        {
            this.ixladexRollerMaintenanceDetailsModel.FieldToEdit = EnumIxladexMaintenanceType.Total;
            EA.Publish(new IxladexRollerMaintenanceDetailsSettingMessage(this.ixladexRollerMaintenanceDetailsModel));
        }

        /// <summary>
        /// Same as SetTotalMaintenanceDistanceText, for the current distance.
        /// </summary>
        public void SetCurrentMaintenanceDistanceText()
        {
            this.ixladexRollerMaintenanceDetailsModel.FieldToEdit = EnumIxladexMaintenanceType.Current;
            EA.Publish(new IxladexRollerMaintenanceDetailsSettingMessage(this.ixladexRollerMaintenanceDetailsModel));
        }

        public string DigitalBenchTestTypeTextYes
        {
            get
            {
                return digitalBenchTestTypeTextYes;
            }
            set
            {
                digitalBenchTestTypeTextYes = value;
                NotifyOfPropertyChange(() => DigitalBenchTestTypeTextYes);
            }
        }

        /// <summary>
        /// Border brush that takes the accent colour when the stored type is non-zero.
        /// </summary>
        public SolidColorBrush DigitalBenchTestTypeYesBorder
        {
            get
            {
                return this.digitalBenchTestTypeYesBorder;
            }
            set
            {
                this.digitalBenchTestTypeYesBorder = value;
                NotifyOfPropertyChange(() => DigitalBenchTestTypeYesBorder);
            }
        }

        public string DigitalBenchTestTypeTextNo
        {
            get
            {
                return digitalBenchTestTypeTextNo;
            }
            set
            {
                digitalBenchTestTypeTextNo = value;
                NotifyOfPropertyChange(() => DigitalBenchTestTypeTextNo);
            }
        }

        /// <summary>
        /// Border brush that takes the accent colour when the stored type is 0.
        /// </summary>
        public SolidColorBrush DigitalBenchTestTypeNoBorder
        {
            get
            {
                return this.digitalBenchTestTypeNoBorder;
            }
            set
            {
                this.digitalBenchTestTypeNoBorder = value;
                NotifyOfPropertyChange(() => DigitalBenchTestTypeNoBorder);
            }
        }

        /// <summary>
        /// When a new language has been flagged, publishes a restart dialog message and returns
        /// false; otherwise it returns true and does nothing else.
        /// </summary>
        public override bool Cancel()
        {
            if (ViewModelHelper.FieldToEdit.IsNewLanguage)
            {
                EA.Publish(new RestartDialogWizardMessage(this.restartDialogModel));
                return false;
            }
            else return true;
        }
    }
}
