/*
 * Runs the second page of a workshop settings wizard. On each activation it decides from the
 * selected country whether the run-tolerance entry is shown, enables Next and Previous, and copies
 * the stored settings and wireless details into bindable text properties. Each Set method records
 * what is being edited and publishes a message on EA carrying a model; the actual editing is
 * handled by whoever receives that message. ViewModelHelper.FieldToEdit is shared state: the
 * fixed-distance setters write it, activation clears it, and Cancel reads its language flag. Once
 * an advance has been attempted, every later activation re-runs validation so the warning strings
 * match the current stored values.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using System.Windows;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using DataModels = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
    using Interfaces = Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
    using WPResources = Fenmerex.WP.Resources.Properties.WPResources;

    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// The view model for Settings Page 2
    /// </summary>
    public class Settings2ViewModel : PageViewModel, Interfaces.ISettings2ViewModel
    {       
        /// <summary>
        /// The warning properties hold these strings rather than Visibility values, and
        /// ValidateData switches each warning between the two; the strings match the names of the
        /// WPF Visibility members.
        /// </summary>
        private const string ElementHidden = "Hidden";
        private const string ElementShown = "Visible";
        private readonly ISettingsModel workshopSettingsModel;
        private readonly ICompanyDetailsUpdateModel companyDetailsUpdateModel;
        private ILanguage language;
        private ICountryDataProvider countProv;
        /// <summary>
        /// Set by the first CanWizardMoveForward call and never reset in this class; from then on
        /// OnActivateAsync re-validates on each activation.
        /// </summary>
        private bool advanceAttempted;
        /// <summary>
        /// Text fields start empty, so bindings show empty strings until DisplayWorkshopSettings
        /// fills them on activation.
        /// </summary>
        private string analogueBenchTestTypeText = string.Empty;
        private string analogueCustomBenchTestSettingsText = string.Empty;
        private string fixedDistanceLengthText = string.Empty;
        private string fixedDistanceRunToleranceText = string.Empty;
        private string fixedDistance1Text = string.Empty;
        private string fixedDistance2Text = string.Empty;
        private string wirelessPanText = string.Empty;
        private string wirelessChanText = string.Empty;
        /// <summary>
        /// Every warning starts as ElementHidden, so no warning shows before the first validation.
        /// </summary>
        private string fixedDistanceLengthWarning = ElementHidden;
        private string fixedDistanceRunToleranceWarning = ElementHidden;
        private string fixedDistance1Warning = ElementHidden;
        private string fixedDistance2Warning = ElementHidden;
        private string wirelessPanWarning = ElementHidden;
        private string wirelessChanWarning = ElementHidden;
        /// <summary>
        /// Starts at the default Visibility value, which is Visible, until OnActivateAsync picks a
        /// value from the selected country.
        /// </summary>
        private Visibility canFixedDistanceRunToleranceText;
        private readonly IRestartDialogModel restartDialogModel;
        private readonly ILanguageModel languageModel;
        private readonly ICustomBenchTestModel dutyTestModel;
        private readonly IWirelessDetailsModel wirelessDetailsModel;
        private readonly IPinNumberStorageModel pinNumberStorageModel;

        /// <summary>
        /// Constructor for Settings 2 View Model
        /// </summary>
        public Settings2ViewModel(ISettingsModel workshopSettingsModel, ILanguageModel languageModel,
            ICompanyDetailsUpdateModel companyDetailsUpdateModel,
            IRestartDialogModel restartDialogModel, ICustomBenchTestModel dutyTestModel,
            IWirelessDetailsModel wirelessDetailsModel)
        {
            this.wirelessDetailsModel = wirelessDetailsModel;
            this.workshopSettingsModel = workshopSettingsModel;
            this.companyDetailsUpdateModel = companyDetailsUpdateModel;
            this.restartDialogModel = restartDialogModel;
            this.languageModel = languageModel;
            this.dutyTestModel = dutyTestModel;
            // This model is not a constructor parameter; it is resolved from the IoC container at
            // construction, so it must be registered before this view model is built.
            this.pinNumberStorageModel = IoC.Get<IPinNumberStorageModel>();
            Description = WPResources.WorkshopSettings;
        }

        /// <summary>
        /// This overrides the Wizard base class method so all the required configuration can be performed.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Clears the shared edit target so a data model left by an earlier Set call on this
            // page does not stay selected when the page is shown again.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = null;

            language = languageModel.ReturnSelectedLanguage();
            // The country provider is resolved from the container on every activation instead of
            // being injected.
            countProv = IoC.Get<ICountryDataProvider>();

            var country = countProv.ReturnSelectedCountry();

            // Only country references 44 and 14 show the tolerance entry. Every other country gets
            // Hidden, which keeps the element's layout space rather than collapsing it.
            if (country.CountryRef == 44 ||
                country.CountryRef == 14)
            {
                CanFixedDistanceRunToleranceText = Visibility.Visible;
            }
            else
            {
                CanFixedDistanceRunToleranceText = Visibility.Hidden;
            }

            ConfigureWizard();
            // Settings are re-read from the models on each activation, so values changed by an
            // editor reached through a Set method appear when the user returns here.
            DisplayWorkshopSettings();

            // Validation runs here only after an advance has been attempted, so on a first visit
            // failing fields show no warning.
            if (advanceAttempted)
            {
                ValidateData();
            }
        }


        /// <summary>
        /// Populate the view model fields with the data for the selected Workshop Settings
        /// </summary>
        private void DisplayWorkshopSettings()
        {
            // Both models are queried fresh on every call; the returned values are copied into the
            // properties unchanged, with no formatting.
            IWorkshopSettings workshopSettings = workshopSettingsModel.ReturnWorkshopSettings();
            IWirelessDetails wirelessDetails = wirelessDetailsModel.GetWirelessInfo();

            FixedDistanceLengthText = workshopSettings.FixedDistanceLength;
            FixedDistanceRunToleranceText = workshopSettings.FixedDistanceRunTolerance;
            FixedDistance1Text = workshopSettings.FixedDistance1NumberOfRuns;
            FixedDistance2Text = workshopSettings.FixedDistance2NumberOfRuns;
            // The custom bench test settings are never displayed; this text is always six
            // asterisks, whatever the stored settings are.
            AnalogueCustomBenchTestSettingsText = "******";

            // The comparison is exact and case-sensitive. "Standard" maps to the STANDARD
            // resource; anything else, including null or "standard", displays Custom.
            if (workshopSettings.AnalogueBenchTestType == "Standard")
            {
                AnalogueBenchTestTypeText = WPResources.STANDARD;
            }
            else
            {
                AnalogueBenchTestTypeText = WPResources.Custom;
            }
            // If GetWirelessInfo returns null, the wireless texts keep their previous values,
            // which are empty on the first display.
            if (wirelessDetails != null)
            {
                WirelessPanText = wirelessDetails.WirelessPanID;
                WirelessChanText = wirelessDetails.WirelessChanID;
            }
                 
        }

        /// <summary>
        /// Validates the settings before the Wizard is allowed to move forward
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            // The flag is set before validating, so even a failed attempt turns on re-validation
            // for later activations.
            advanceAttempted = true;

            // The result decides whether the wizard may advance, and the same call updates every
            // fixed-distance warning as a side effect.
            return ValidateData();
        }

        /// <summary>
        /// Enable the Next and Previous options of the Wizard
        /// </summary>
        private void ConfigureWizard()
        {
            // Both buttons are always enabled here; forward movement is checked in
            // CanWizardMoveForward rather than by disabling Next.
            CanNext = true;
            CanPrevious = true;
        }

        /// <summary>
        /// This method opens the editing of the Analogue Custom Bench Test Settings
        /// </summary>
        public void SetAnalogueCustomBenchTestSettings()
        {
            // The page only hands over the injected custom bench test model; the receiver of this
            // message on EA performs the editing.
            EA.Publish(new CustomBenchTestSettingsMessage(dutyTestModel));
        }

        /// <summary>
        /// This method opens the editing of the Pin Number Details
        /// </summary>
        public void SetPinStorage()
        {
            // The container-resolved pin storage model from the constructor is what the receiver
            // gets to work with.
            EA.Publish(new PinNumberStorageMessage(pinNumberStorageModel));
        }

        #region Properties


        /// <summary>
        /// Property for AnalogueBenchTestTypeText
        /// </summary>
        public string AnalogueBenchTestTypeText
        {
            get
            {
                return analogueBenchTestTypeText;
            }
            // This setter, like the others in this region, raises change notification every time,
            // even when the new value equals the old one.
            set
            {
                analogueBenchTestTypeText = value;
                NotifyOfPropertyChange(() => AnalogueBenchTestTypeText);
            }
        }

        /// <summary>
        /// Property for AnalogueCustomBenchTestSettingsText
        /// </summary>
        public string AnalogueCustomBenchTestSettingsText
        {
            get
            {
                return analogueCustomBenchTestSettingsText;
            }
            set
            {
                analogueCustomBenchTestSettingsText = value;
                NotifyOfPropertyChange(() => AnalogueCustomBenchTestSettingsText);
            }
        }

        /// <summary>
        /// Property for FixedDistanceLengthText
        /// </summary>
        public string FixedDistanceLengthText
        {
            get
            {
                return fixedDistanceLengthText;
            }
            set
            {
                fixedDistanceLengthText = value;
                NotifyOfPropertyChange(() => FixedDistanceLengthText);
            }
        }

        /// <summary>
        /// Property for FixedDistanceRunToleranceText
        /// </summary>
        public string FixedDistanceRunToleranceText
        {
            get
            {
                return fixedDistanceRunToleranceText;
            }
            set
            {
                fixedDistanceRunToleranceText = value;
                NotifyOfPropertyChange(() => FixedDistanceRunToleranceText);
            }
        }

        /// <summary>
        /// Property for FixedDistance1Text
        /// </summary>
        public string FixedDistance1Text
        {
            get
            {
                return fixedDistance1Text;
            }
            set
            {
                fixedDistance1Text = value;
                NotifyOfPropertyChange(() => FixedDistance1Text);
            }
        }

        /// <summary>
        /// Property for FixedDistance2Text
        /// </summary>
        public string FixedDistance2Text
        {
            get
            {
                return fixedDistance2Text;
            }
            set
            {
                fixedDistance2Text = value;
                NotifyOfPropertyChange(() => FixedDistance2Text);
            }
        }

        /// <summary>
        /// Property for WirelessPanText
        /// </summary>
        public string WirelessPanText
        {
            get
            {
                return wirelessPanText;
            }
            set
            {
                wirelessPanText = value;
                NotifyOfPropertyChange(() => WirelessPanText);
            }
        }

        /// <summary>
        /// Property for WirelessChanText
        /// </summary>
        public string WirelessChanText
        {
            get
            {
                return wirelessChanText;
            }
            set
            {
                wirelessChanText = value;
                NotifyOfPropertyChange(() => WirelessChanText);
            }
        }

        /// <summary>
        /// Property for FixedDistanceLengthWarning
        /// </summary>
        public string FixedDistanceLengthWarning
        {
            get
            {
                return fixedDistanceLengthWarning;
            }
            set
            {
                fixedDistanceLengthWarning = value;
                NotifyOfPropertyChange(() => FixedDistanceLengthWarning);
            }
        }

        /// <summary>
        /// Property for FixedDistanceRunToleranceWarning
        /// </summary>
        public string FixedDistanceRunToleranceWarning
        {
            get
            {
                return fixedDistanceRunToleranceWarning;
            }
            set
            {
                fixedDistanceRunToleranceWarning = value;
                NotifyOfPropertyChange(() => FixedDistanceRunToleranceWarning);
            }
        }

        /// <summary>
        /// Property for FixedDistance1Warning
        /// </summary>
        public string FixedDistance1Warning
        {
            get
            {
                return fixedDistance1Warning;
            }
            set
            {
                fixedDistance1Warning = value;
                NotifyOfPropertyChange(() => FixedDistance1Warning);
            }
        }

        /// <summary>
        /// Property for FixedDistance2Warning
        /// </summary>
        public string FixedDistance2Warning
        {
            get
            {
                return fixedDistance2Warning;
            }
            set
            {
                fixedDistance2Warning = value;
                NotifyOfPropertyChange(() => FixedDistance2Warning);
            }
        }

        /// <summary>
        /// Property for WirelessPanWarning
        /// </summary>
        public string WirelessPanWarning
        {
            get
            {
                return wirelessPanWarning;
            }
            set
            {
                wirelessPanWarning = value;
                NotifyOfPropertyChange(() => WirelessPanWarning);
            }
        }

        /// <summary>
        /// Property for WirelessChanWarning
        /// </summary>
        public string WirelessChanWarning
        {
            get
            {
                return wirelessChanWarning;
            }
            set
            {
                wirelessChanWarning = value;
                NotifyOfPropertyChange(() => WirelessChanWarning);
            }
        }

        /// <summary>
        /// This sets the FixedDistanceLength DataModel to be updated the details for the editing of the Setting
        /// </summary>
        public void SetFixedDistanceLength()
        {
            // The data model's type tells the editor which setting is being changed, and
            // FieldValue seeds the editor with the text currently shown.
            var fixedDistanceLength = new DataModels.FixedDistanceLength
            {
                FieldValue = FixedDistanceLengthText
            };

            // The target must be stored before publishing, because the receiver of the message is
            // given only the company details model and can find the field only through this shared
            // slot.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = fixedDistanceLength;
            // All four fixed-distance setters publish the same message type with the same model;
            // only the data model type placed in FieldToEdit tells them apart.
            EA.Publish(new NumberUpdateWizardMessage(companyDetailsUpdateModel));
        }
        
        /// <summary>
        /// This sets the FixedDistanceRunTolerance DataModel to be updated the details for the editing of the Setting
        /// </summary>
        public void SetFixedDistanceRunTolerance()
        {
            // Same pattern as SetFixedDistanceLength, but seeded from the tolerance text, which
            // can be edited only while its entry is visible for the selected country.
            var fixedDistanceRunTolerance = new DataModels.FixedDistanceRunTolerance
            {
                FieldValue = FixedDistanceRunToleranceText
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = fixedDistanceRunTolerance;
            EA.Publish(new NumberUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// This sets the FixedDistance1 DataModel to be updated the details for the editing of the Setting
        /// </summary>
        public void SetFixedDistance1()
        {
            // The data model for the first setting is FixedDistanceRuns1, seeded from
            // FixedDistance1Text.
            var fixedDistance1 = new DataModels.FixedDistanceRuns1
            {
                FieldValue = FixedDistance1Text
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = fixedDistance1;
            EA.Publish(new NumberUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// This sets the FixedDistance2 DataModel to be updated the details for the editing of the Setting
        /// </summary>
        public void SetFixedDistance2()
        {
            // The data model for the second setting is FixedDistanceRuns2, seeded from
            // FixedDistance2Text.
            var fixedDistance2 = new DataModels.FixedDistanceRuns2
            {
                FieldValue = FixedDistance2Text
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = fixedDistance2;
            EA.Publish(new NumberUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// This sets the WirelessPanID to be updated the details for the editing of the Setting
        /// </summary>
        public void SetWirelessPanId()
        {           
            // Wireless settings select their field through the wireless model's own FieldToEdit
            // enum instead of ViewModelHelper, so the published model carries the choice itself.
            wirelessDetailsModel.FieldToEdit = EnumWirelessSettingType.WirelessPanID;
            EA.Publish(new WirelessDetailsSettingsMessage(wirelessDetailsModel));
        }

        /// <summary>
        /// This sets the WirelessChanID to be updated the details for the editing of the Setting
        /// </summary>
        public void SetWirelessChanId()
        {           
            // Setting the field on the shared wireless model before publishing matters, because
            // SetWirelessPanId uses the same model instance with a different selector.
            wirelessDetailsModel.FieldToEdit = EnumWirelessSettingType.WirelessChanID;
            EA.Publish(new WirelessDetailsSettingsMessage(wirelessDetailsModel));
        }

        #endregion

        #region Validation
        /// <summary>
        /// This method validates the user entered settings and shows the errors if any
        /// </summary>
        private bool ValidateData()
        {
            // Starts true, and each check only ever clears it. Every check still runs after a
            // failure, so all warnings refresh together instead of stopping at the first error.
            var retVal = true;

            // The settings model validates its own stored values, not the text properties on this
            // page, so edits count here only once they reach that model.
            if (!workshopSettingsModel.ValidateFixedDistanceLength())
            {
                FixedDistanceLengthWarning = ElementShown;
                retVal = false;
            }
            else
            {
                FixedDistanceLengthWarning = ElementHidden;
            }

            // The tolerance is checked for every country, whatever value
            // CanFixedDistanceRunToleranceText holds.
            if (!workshopSettingsModel.ValidateFixedDistanceRunTolerance())
            {
                FixedDistanceRunToleranceWarning = ElementShown;
                retVal = false;
            }
            else
            {
                FixedDistanceRunToleranceWarning = ElementHidden;
            }

            if (!workshopSettingsModel.ValidateFixedDistance1())
            {
                FixedDistance1Warning = ElementShown;
                retVal = false;
            }
            else
            {
                FixedDistance1Warning = ElementHidden;
            }

            if (!workshopSettingsModel.ValidateFixedDistance2())
            {
                FixedDistance2Warning = ElementShown;
                retVal = false;
            }
            else
            {
                FixedDistance2Warning = ElementHidden;
            }

            // For example, if only the second number-of-runs check fails, this returns false with
            // FixedDistance2Warning set to Visible and the other three warnings set to Hidden.
            return retVal;
        }
        #endregion

        /// <summary>
        /// Property to determine if Fixed Distance Run Tolerance Text Options can be shown
        /// </summary>
        public Visibility CanFixedDistanceRunToleranceText
        {
            // OnActivateAsync sets this on every activation from the selected country's reference,
            // and the view binds to it.
            get { return canFixedDistanceRunToleranceText; }
            set
            {
                canFixedDistanceRunToleranceText = value;
                NotifyOfPropertyChange(() => CanFixedDistanceRunToleranceText);
            }
        }
        /// <summary>
        /// Shows the restart dialog if a new language was selected, otherwise allows the cancel
        /// </summary>
        public override bool Cancel()
        {
            // The flag lives in the shared ViewModelHelper.FieldToEdit; this class only reads it
            // and never sets it.
            if (ViewModelHelper.FieldToEdit.IsNewLanguage)
            {               
                // Returning false stops the cancel, and the receiver of the restart dialog message
                // takes over from here.
                EA.Publish(new RestartDialogWizardMessage(restartDialogModel));
                return false;
            }
            else
            {
                // With no new language selected, the wizard may cancel immediately.
                return true;
            }
        }
    }
}
