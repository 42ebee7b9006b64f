using System;
using System.Windows;
using System.Globalization;

using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

using Fenmerex.WP.Themes;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources.Properties;

using System.Windows.Media;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// This view models the behaviour for the CalibrationSettingsView.
    /// </summary>
    public class CalibrationSettingsViewModel : PageViewModel, ICalibrationSettingsViewModel
    {
        #region Member Variables

        /// <summary>
        /// Shared with the wizard. The toggle handlers save through it directly, and some setters
        /// leave the edited property on it for verification.
        /// </summary>
        private readonly ICompanyDetailsUpdateModel companyDetailsUpdateModel;
        private readonly ICalibrationSettingsModel calibrationSettingsModel;
        private ILanguage language;
        private string kFactorText = string.Empty;
        private string maxLFactorText = string.Empty;
        private string numberMeasurementsText = string.Empty;
        private string maximumDiscardText = string.Empty;
        private string lFactorAutoCorrectionThresholdText = string.Empty;
        private string autoCorrectionFactorText = string.Empty;
        private string multiplicationFactorText = string.Empty;

        private string ixladexGlobalFactorText = string.Empty;
        private string ixladexLinearFactorText = string.Empty;

        private bool canMaxLFactorText = false;
        private bool canNumberMeasurementsText = false;
        private bool canMaximumDiscardText = false;
        private bool canLFactorAutoCorrectionThresholdText = false;
        private bool canAutoCorrectionFactorText = false;
        private bool canMultiplicationFactorText = false;
        private bool canIxladexGlobalFactorText = false;
        private bool canIxladexLinearFactorText = false;
        private bool canIxladexSpeedRecordingText = false;
        private bool canRollerKFactorText = true;

        /// <summary>
        /// The rolling-road type name, read once in the constructor. A later change to the workshop
        /// settings is not picked up by this instance.
        /// </summary>
        string strRRSelected;

        private ICountryDataProvider countProv;
        /// <summary>
        /// Tracks which speed-recording button is active so repeat clicks are ignored. It is kept
        /// in step with the stored value by PopulateCalibrationData.
        /// </summary>
        private bool isIxladexSpeedRecordingSelected = false;
        private bool isIxladexEnableCorrectionFactorSelected = false;
        private Visibility showFrenchRRSettings = Visibility.Hidden;
        private Visibility showIxladexRRSettings = Visibility.Hidden;
        private string ixladexSpeedRecordingYesText = string.Empty;
        private string ixladexSpeedRecordingNoText = string.Empty;

        private SolidColorBrush speedRecordingSelected = new SolidColorBrush(Colors.Transparent);         // Brush for the text color on the button selected
        private SolidColorBrush speedRecordingNotSelected = new SolidColorBrush(Colors.Transparent);      // Brush for the text color on the button not selected
        private SolidColorBrush speedRecordingYesBorder = new SolidColorBrush(Colors.LightGray);          // Brush for the background color of the yes button
        private SolidColorBrush speedRecordingNoBorder = new SolidColorBrush(Colors.LightGray);           // Brush for the background color of the no button

        private SolidColorBrush _correctionFactorNoBorder = new SolidColorBrush(Colors.Transparent);      // Brush for the background color of the no button
        private SolidColorBrush _correctionFactorYesBorder = new SolidColorBrush(Colors.Transparent);      // Brush for the background color of the yes button
        private SolidColorBrush _correctionFactorNotSelected = new SolidColorBrush(Colors.LightGray);      // Brush for the text color on the button not selected
        private SolidColorBrush _correctionFactorSelected = new SolidColorBrush(Colors.LightGray);         // Brush for the text color on the button selected

        /// <summary>
        /// These shared brushes are swapped between the yes/no properties rather than created new
        /// on each reload.
        /// </summary>
        readonly SolidColorBrush highlightValue = new SolidColorBrush(Colors.LightGray);                   // Brush for the highlighted values
        readonly SolidColorBrush nonHighlightValue = new SolidColorBrush(Colors.Transparent);              // Brush for the non highlighted values
        readonly SolidColorBrush borderHighlightValue = new SolidColorBrush(Color.FromArgb(255, 13, 135, 201)); // Brush border color of the highlighted values

        string _settingsGridHeight;
        ImageSource _gridBackgroundImageSource;

        /// <summary>
        /// A height of 0 keeps the correction-factor rows collapsed until Populate sets their real
        /// heights.
        /// </summary>
        private string _correctionFactorSpacerRowHeight = "0";
        private string _correctionFactorRowHeight = "0";
        private ICountry currentCountry;

        #endregion

        #region Constructor

        public CalibrationSettingsViewModel(ICalibrationSettingsModel calibrationSettingsModel, ILanguageModel languageModel, ICompanyDetailsUpdateModel companyDetailsUpdateModel)
        {
            // Set model
            this.calibrationSettingsModel = calibrationSettingsModel;
            this.companyDetailsUpdateModel = companyDetailsUpdateModel;

            // Get the current language
            language = languageModel.ReturnSelectedLanguage();

            // Update the page title
            UpdatePageTitle();

            // Configure the wizard options
            ConfigureWizard();

            //Get the settings data for the Rolling Road Type so we'll know what to show/hide
            ISettingsModel _workshopSettingsModel = IoC.Get<ISettingsModel>();
            // strRRSelected must be read before SetControlState, which compares it against exact,
            // case-sensitive rolling-road names.
            IWorkshopSettings workshopSettings = _workshopSettingsModel.ReturnWorkshopSettings();
            strRRSelected = workshopSettings.RollingRoadType;

            // The country provider must be set before SetControlState, because that method reads
            // the selected country through it.
            countProv = IoC.Get<ICountryDataProvider>();

            //Set the controls state based on data being shown
            SetControlState();
        }


        #endregion

        #region Helper Methods

        /// <summary>
        /// This method sets a few controls according the nature of the Rolling Road
        /// </summary>
        private void SetControlState()
        {

            //Get the country ref, which will determine the Rolling Road to use.
            currentCountry = countProv.ReturnSelectedCountry();

            //Only enable these calibration settings for these countries.
            if (currentCountry.CountryRef == 17 || currentCountry.CountryRef == 15 || currentCountry.CountryRef == 26)
            {
                //Enable the extra calibration settings for the Rolling Road
                CanMaxLFactorText = true;
                CanNumberMeasurementsText = true;
                CanMaximumDiscardText = true;
            }
            else
            {
                //For this country only the number of L measurements is enabled.
                if (currentCountry.CountryRef == 39)
                {
                    // This country enables only the measurement count, not the max L factor or the
                    // maximum discard.
                    CanNumberMeasurementsText = true;
                }
            }

            //The French and Ixladex RR's require a special set of calibration settings
            if (currentCountry.CountryRef == 6)
            {
                // For this country the Ixladex block is shown and the other block hidden. Every
                // other country shows the other block and leaves the Ixladex block hidden.
                ShowFrenchRRSettings = Visibility.Hidden;
                ShowIxladexRRSettings = Visibility.Visible;
                CanIxladexGlobalFactorText = true;
                CanIxladexLinearFactorText = true;
                CanIxladexSpeedRecordingText = true;
                if (strRRSelected == "Ixladex")
                {
                    // The roller K factor is disabled only when both the country check above and
                    // the Ixladex rolling road match. It is enabled by default.
                    CanRollerKFactorText = false;
                }
            }
            else
            {
                ShowFrenchRRSettings = Visibility.Visible;
            }

            //Enable the "Correction Factors" for these countries and for the SRE 9600 and SRE 9400 rolling roads
            if(currentCountry.CountryRef == 17
                || currentCountry.CountryRef == 15  
                || currentCountry.CountryRef == 26
                || currentCountry.CountryRef == 39
                || strRRSelected == "SRE 9600" 
                || strRRSelected == "SRE 9400")
            {
                // Either a matching country or a matching rolling-road name enables these two
                // fields.
                CanLFactorAutoCorrectionThresholdText = true;
                CanAutoCorrectionFactorText = true;
            }

            // Only enable the Multiplication factor for the SRE 9600 rolling road
            if (strRRSelected == "SRE 9600")
            {
                // Only the exact name "SRE 9600" enables this field. "SRE 9400" does not.
                CanMultiplicationFactorText = true;
            }
        }

        #endregion

        #region PageViewModel overrides

        /// <summary>
        /// This method overrides the populate functionality of the PageViewModel base object to provide this page
        /// with a background image and height for the grid.
        /// </summary>
        public override void Populate()
        {
            //To compensate for the extra 2 boxes in the French,Portugal RR we shrink the size of the box used in the GUI 
            if (currentCountry.CountryRef == 6)
            {
                // Heights are passed as strings built with the invariant culture, so the view
                // always receives a dot as the decimal separator, whatever the UI language. Here,
                // the taller grid and the 8-row background go with the extra rows.
                SettingsGridHeight = ScreenSize.ScaleHeight(329).ToString(CultureInfo.InvariantCulture);
                GridBackgroundImageSource = SharedResources.TryFindSvgImgSrcResource("svg_inputGrid8RowsWide", null, "Fenmerex.WP.Themes");
                //ADDED For French RR
                CorrectionFactorSpacerRowHeight = ScreenSize.ScaleHeight(14).ToString(CultureInfo.InvariantCulture);
                CorrectionFactorRowHeight = ScreenSize.ScaleHeight(27).ToString(CultureInfo.InvariantCulture);
            }
            else
            {
                // The shorter grid pairs with the 7-row background image. The height and the image
                // must change together.
                SettingsGridHeight = ScreenSize.ScaleHeight(288).ToString(CultureInfo.InvariantCulture);
                GridBackgroundImageSource = SharedResources.TryFindSvgImgSrcResource("svg_inputGrid7RowsWide", null, "Fenmerex.WP.Themes");
                //ADDED For French RR
                CorrectionFactorSpacerRowHeight = ScreenSize.ScaleHeight(0).ToString(CultureInfo.InvariantCulture);
                CorrectionFactorRowHeight = ScreenSize.ScaleHeight(0).ToString(CultureInfo.InvariantCulture);
            }

            // Do any base work
            base.Populate();
        }

        /// <summary>
        /// Called when this view model is activated, will set the current items.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Data is loaded on activation rather than in the constructor, so returning to this
            // page shows the stored values again.
            PopulateCalibrationData();
        }

        #endregion

        #region Calibration Settings Properties

        public string KFactorText
        {
            get
            {
                return kFactorText;
            }
            set
            {
                kFactorText = value;
                NotifyOfPropertyChange(() => KFactorText);
            }
        }

        public string MaxLFactorText
        {
            get
            {
                return maxLFactorText;
            }
            set
            {
                maxLFactorText = value;
                NotifyOfPropertyChange(() => MaxLFactorText);
            }
        }

        public string NumberMeasurementsText
        {
            get
            {
                return numberMeasurementsText;
            }
            set
            {
                numberMeasurementsText = value;
                NotifyOfPropertyChange(() => NumberMeasurementsText);
            }
        }

        public string MaximumDiscardText
        {
            get
            {
                return maximumDiscardText;
            }
            set
            {
                maximumDiscardText = value;
                NotifyOfPropertyChange(() => MaximumDiscardText);
            }
        }

        public string LFactorAutoCorrectionThresholdText
        {
            get
            {
                return lFactorAutoCorrectionThresholdText;
            }
            set
            {
                lFactorAutoCorrectionThresholdText = value;
                NotifyOfPropertyChange(() => LFactorAutoCorrectionThresholdText);
            }
        }

        public string AutoCorrectionFactorText
        {
            get
            {
                return autoCorrectionFactorText;
            }
            set
            {
                autoCorrectionFactorText = value;
                NotifyOfPropertyChange(() => AutoCorrectionFactorText);
            }
        }

        public string MultiplicationFactorText
        {
            get
            {
                return multiplicationFactorText;
            }
            set
            {
                multiplicationFactorText = value;
                NotifyOfPropertyChange(() => MultiplicationFactorText);
            }
        }

        public string IxladexGlobalFactorText
        {
            get
            {
                return ixladexGlobalFactorText;
            }
            set
            {
                ixladexGlobalFactorText = value;
                NotifyOfPropertyChange(() => IxladexGlobalFactorText);
            }
        }

        public string IxladexLinearFactorText
        {
            get
            {
                return ixladexLinearFactorText;
            }
            set
            {
                ixladexLinearFactorText = value;
                NotifyOfPropertyChange(() => IxladexLinearFactorText);
            }
        }

        public bool CanRollerKFactorText
        {
            get
            {
                return canRollerKFactorText;
            }
            set
            {
                canRollerKFactorText = value;
                NotifyOfPropertyChange(() => CanRollerKFactorText);
            }
        }

        public bool CanMaxLFactorText
        {
            get
            {
                return canMaxLFactorText;
            }
            set
            {
                canMaxLFactorText = value;
                NotifyOfPropertyChange(() => CanMaxLFactorText);
            }
        }

        public bool CanNumberMeasurementsText
        {
            get
            {
                return canNumberMeasurementsText;
            }
            set
            {
                canNumberMeasurementsText = value;
                NotifyOfPropertyChange(() => CanNumberMeasurementsText);
            }
        }

        public bool CanMaximumDiscardText
        {
            get
            {
                return canMaximumDiscardText;
            }
            set
            {
                canMaximumDiscardText = value;
                NotifyOfPropertyChange(() => CanMaximumDiscardText);
            }
        }

        public bool CanLFactorAutoCorrectionThresholdText
        {
            get
            {
                return canLFactorAutoCorrectionThresholdText;
            }
            set
            {
                canLFactorAutoCorrectionThresholdText = value;
                NotifyOfPropertyChange(() => CanLFactorAutoCorrectionThresholdText);
            }
        }

        public bool CanAutoCorrectionFactorText
        {
            get
            {
                return canAutoCorrectionFactorText;
            }
            set
            {
                canAutoCorrectionFactorText = value;
                NotifyOfPropertyChange(() => CanAutoCorrectionFactorText);
            }
        }

        public bool CanMultiplicationFactorText
        {
            get
            {
                return canMultiplicationFactorText;
            }
            set
            {
                canMultiplicationFactorText = value;
                NotifyOfPropertyChange(() => CanMultiplicationFactorText);
            }
        }

        public bool CanIxladexGlobalFactorText
        {
            get
            {
                return canIxladexGlobalFactorText;
            }
            set
            {
                canIxladexGlobalFactorText = value;
                NotifyOfPropertyChange(() => CanIxladexGlobalFactorText);
            }
        }

        public bool CanIxladexLinearFactorText
        {
            get
            {
                return canIxladexLinearFactorText;
            }
            set
            {
                canIxladexLinearFactorText = value;
                NotifyOfPropertyChange(() => CanIxladexLinearFactorText);
            }
        }

        public bool CanIxladexSpeedRecordingText
        {
            get
            {
                return canIxladexSpeedRecordingText;
            }
            set
            {
                canIxladexSpeedRecordingText = value;
                NotifyOfPropertyChange(() => CanIxladexSpeedRecordingText);
            }
        }

        /// <summary>
        /// ADDED For French RR
        /// </summary>
        public Visibility ShowFrenchRRSettings
        {
            get
            {
                return this.showFrenchRRSettings;
            }
            set
            {
                this.showFrenchRRSettings = value;
                NotifyOfPropertyChange(() => ShowFrenchRRSettings);
            }
        }

        public Visibility ShowIxladexRRSettings
        {
            get
            {
                return this.showIxladexRRSettings;
            }
            set
            {
                this.showIxladexRRSettings = value;
                NotifyOfPropertyChange(() => ShowIxladexRRSettings);
            }
        }

        /// <summary>
        /// Text for the speed recording Yes.
        /// </summary>
        public string IxladexSpeedRecordingYesText
        {
            get
            {
                return ixladexSpeedRecordingYesText;
            }
            set
            {
                ixladexSpeedRecordingYesText = value;
                NotifyOfPropertyChange(() => IxladexSpeedRecordingYesText);
            }
        }

        /// <summary>
        /// Text for the speed recording No.
        /// </summary>
        public string IxladexSpeedRecordingNoText
        {
            get
            {
                return ixladexSpeedRecordingNoText;
            }
            set
            {
                ixladexSpeedRecordingNoText = value;
                NotifyOfPropertyChange(() => IxladexSpeedRecordingNoText);
            }
        }

        /// <summary>
        /// SpeedRecording Selected value
        /// </summary>
        public SolidColorBrush SpeedRecordingSelected
        {
            get
            {
                return speedRecordingSelected;
            }
            set
            {
                this.speedRecordingSelected = value;
                NotifyOfPropertyChange(() => SpeedRecordingSelected);
            }
        }

        /// <summary>
        /// SpeedRecording Not Selected value
        /// </summary>
        public SolidColorBrush SpeedRecordingNotSelected
        {
            get
            {
                return this.speedRecordingNotSelected;
            }
            set
            {
                this.speedRecordingNotSelected = value;
                NotifyOfPropertyChange(() => SpeedRecordingNotSelected);
            }
        }

        /// <summary>
        /// SpeedRecording Yes Border value
        /// </summary>
        public SolidColorBrush SpeedRecordingYesBorder
        {
            get
            {
                return this.speedRecordingYesBorder;
            }
            set
            {
                this.speedRecordingYesBorder = value;
                NotifyOfPropertyChange(() => SpeedRecordingYesBorder);
            }
        }

        /// <summary>
        /// SpeedRecording No Border value
        /// </summary>
        public SolidColorBrush SpeedRecordingNoBorder
        {
            get
            {
                return this.speedRecordingNoBorder;
            }
            set
            {
                this.speedRecordingNoBorder = value;
                NotifyOfPropertyChange(() => SpeedRecordingNoBorder);
            }
        }

        /// <summary>
        /// Correction Factor Selected value
        /// </summary>
        public SolidColorBrush CorrectionFactorSelected
        {
            get
            {
                return this._correctionFactorSelected;
            }
            set
            {
                this._correctionFactorSelected = value;
                NotifyOfPropertyChange(() => CorrectionFactorSelected);
            }
        }

        /// <summary>
        /// Correction Factor Not Selected value
        /// </summary>
        public SolidColorBrush CorrectionFactorNotSelected
        {
            get
            {
                return this._correctionFactorNotSelected;
            }
            set
            {
                this._correctionFactorNotSelected = value;
                NotifyOfPropertyChange(() => CorrectionFactorNotSelected);
            }
        }

        /// <summary>
        /// Correction Factor Yes Border value
        /// </summary>
        public SolidColorBrush CorrectionFactorYesBorder
        {
            get
            {
                return this._correctionFactorYesBorder;
            }
            set
            {
                this._correctionFactorYesBorder = value;
                NotifyOfPropertyChange(() => CorrectionFactorYesBorder);
            }
        }

        /// <summary>
        /// Correction Factor No Border value
        /// </summary>
        public SolidColorBrush CorrectionFactorNoBorder
        {
            get
            {
                return this._correctionFactorNoBorder;
            }
            set
            {
                this._correctionFactorNoBorder = value;
                NotifyOfPropertyChange(() => CorrectionFactorNoBorder);
            }
        }

        /// <summary>
        /// A height for the Settings Grid, larger for the French and Ixladex RR
        /// </summary>
        public string SettingsGridHeight
        {
            get
            {
                return _settingsGridHeight;
            }
            set
            {
                _settingsGridHeight = value;
                NotifyOfPropertyChange(() => SettingsGridHeight);
            }
        }

        /// <summary>
        /// A background image source for the grid on this view.
        /// </summary>
        public ImageSource GridBackgroundImageSource
        {
            get
            {
                return _gridBackgroundImageSource;
            }
            set
            {
                _gridBackgroundImageSource = value;
                NotifyOfPropertyChange(() => GridBackgroundImageSource);
            }
        }
        /// <summary>
        /// The Spacer Row Height
        /// </summary>
        public string CorrectionFactorSpacerRowHeight
        {
            get
            {
                return _correctionFactorSpacerRowHeight;
            }
            set
            {
                _correctionFactorSpacerRowHeight = value;
                NotifyOfPropertyChange(() => CorrectionFactorSpacerRowHeight);
            }
        }
        /// <summary>
        /// The Row Height
        /// </summary>
        public string CorrectionFactorRowHeight
        {
            get
            {
                return _correctionFactorRowHeight;
            }
            set
            {
                _correctionFactorRowHeight = value;
                NotifyOfPropertyChange(() => CorrectionFactorRowHeight);
            }
        }

        #endregion

        #region Controller Methods
        private void UpdatePageTitle()
        {
            Description = WPResources.RollingRoadRBTSettings;

        }

        private void ConfigureWizard()
        {
            // Previous is disabled, so this page acts as the first step of its wizard flow.
            CanNext = true;
            CanPrevious = false;
        }

        /// <summary>
        /// Reloads every field from the stored calibration settings, so any unsaved text typed into
        /// a box is replaced. It runs on every activation and again after each successful yes/no
        /// save.
        /// </summary>
        private void PopulateCalibrationData()
        {
            ICalibrationSetting calibrationSetting = calibrationSettingsModel.RetrieveRollingRoadCalibrationSettings();

            // Numbers are formatted with the user's selected language culture rather than the
            // thread culture, so the decimal separator matches what the user types back in.
            KFactorText = calibrationSetting.KFactor.ToString(CultureInfo.GetCultureInfo(this.language.Culture));
            MaxLFactorText = calibrationSetting.MaxLFactor.ToString(CultureInfo.GetCultureInfo(this.language.Culture));
            NumberMeasurementsText = calibrationSetting.NumberLMeasurements.ToString(CultureInfo.GetCultureInfo(
                                                                                     this.language.Culture));
            MaximumDiscardText = calibrationSetting.MaximumDiscard.ToString(CultureInfo.GetCultureInfo(this.language.Culture));
            LFactorAutoCorrectionThresholdText = calibrationSetting.LFactAutoCorrThresh.ToString(CultureInfo.GetCultureInfo(
                                                                                                 this.language.Culture));

            MultiplicationFactorText = calibrationSetting.MultiplicationFactor.ToString(CultureInfo.GetCultureInfo(this.language.Culture));
            IxladexGlobalFactorText = calibrationSetting.IxladexGlobalFactor.ToString(CultureInfo.GetCultureInfo(this.language.Culture));
            IxladexLinearFactorText = calibrationSetting.IxladexLinearFactor.ToString(CultureInfo.GetCultureInfo(this.language.Culture));

            // Gives one decimal place with rounding, e.g. 2.47 shows as "2.5", in the selected
            // language culture like the fields above.
            AutoCorrectionFactorText = calibrationSetting.AutoCorrFact.ToString("0.0", CultureInfo.GetCultureInfo(this.language.Culture));

            IxladexSpeedRecordingYesText = WPResources.WPYes;
            IxladexSpeedRecordingNoText = WPResources.WPNo;

            // The flag is taken from the stored value, so after a reload it always matches the
            // database, whatever the click handlers set before.
            if (calibrationSetting.IxladexRegisterSpeed == false)
            {
                //Set the flag so the button doesn't keep resetting. 
                isIxladexSpeedRecordingSelected = false;

                //Set buttons to not selected value
                SpeedRecordingSelected = highlightValue;
                SpeedRecordingNotSelected = nonHighlightValue;
                SpeedRecordingNoBorder = borderHighlightValue;
                SpeedRecordingYesBorder = highlightValue;
            }
            else
            {
                //Set the flag so the button doesn't keep resetting. 
                isIxladexSpeedRecordingSelected = true;

                //Set buttons to selected value
                SpeedRecordingNotSelected = highlightValue;
                SpeedRecordingSelected = nonHighlightValue;
                SpeedRecordingNoBorder = highlightValue;
                SpeedRecordingYesBorder = borderHighlightValue;
            }

            // Same pairing as speed recording: when the stored value is false, the No button gets
            // the blue border.
            if (calibrationSetting.IxladexEnableCorrectionFactor == false)
            {
                //Set the flag so the button doesn't keep resetting. 
                isIxladexEnableCorrectionFactorSelected = false;

                //Set buttons to not selected value
                CorrectionFactorSelected = highlightValue;
                CorrectionFactorNotSelected = nonHighlightValue;
                CorrectionFactorNoBorder = borderHighlightValue;
                CorrectionFactorYesBorder = highlightValue;
            }
            else
            {
                //Set the flag so the button doesn't keep resetting. 
                isIxladexEnableCorrectionFactorSelected = true;

                //Set buttons to selected value
                CorrectionFactorNotSelected = highlightValue;
                CorrectionFactorSelected = nonHighlightValue;
                CorrectionFactorNoBorder = highlightValue;
                CorrectionFactorYesBorder = borderHighlightValue;
            }

        }

        /// <summary>
        /// Set the K Factor in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetKFactor()
        {
            KFactor workshopSetting;

            workshopSetting = new KFactor
            {
                FieldValue = KFactorText,
               
            };

            // The edited value is handed to the wizard through the shared FieldToEdit slot. The
            // published message then tells the wizard to pick it up for validation and saving.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsUpdateWizardMessage(companyDetailsUpdateModel));
            

        }

        /// <summary>
        /// Set the max L Factor in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetMaxLFactor()
        {
            // The type named MaxLFactorError carries the max L factor text. Keep that pairing if
            // either name changes.
            MaxLFactorError workshopSetting;

            workshopSetting = new MaxLFactorError
            {
                FieldValue = MaxLFactorText,
                
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsUpdateWizardMessage(companyDetailsUpdateModel));
                         
        }

        /// <summary>
        /// Set the no. measurements in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetNumberMeasurements()
        {
            NumberLMeasurements workshopSetting;

            workshopSetting = new NumberLMeasurements
            {
                FieldValue = NumberMeasurementsText,
                
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsUpdateWizardMessage(companyDetailsUpdateModel));

        }

        /// <summary>
        /// Set the maximum discard in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetMaximumDiscard()
        {
            MaximumDiscard workshopSetting;

            workshopSetting = new MaximumDiscard
            {
                FieldValue = MaximumDiscardText,
                
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsUpdateWizardMessage(companyDetailsUpdateModel));

        }

        /// <summary>
        /// Set the l factor auto correction threshold in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetLFactorAutoCorrectionThreshold()
        {
            LFactorAutoCorrectionThreshold workshopSetting;

            workshopSetting = new LFactorAutoCorrectionThreshold
            {
                FieldValue = LFactorAutoCorrectionThresholdText,
               
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsUpdateWizardMessage(companyDetailsUpdateModel));
            

        }

        /// <summary>
        /// Set the auto correction factor in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetAutoCorrectionFactor()
        {
            AutoCorrectionFactor workshopSettingToEdit;

            workshopSettingToEdit = new AutoCorrectionFactor
            {
                FieldValue = AutoCorrectionFactorText,
                
            };

            // Unlike most setters, this also places the value on companyDetailsUpdateModel and
            // publishes the correction-factor message. The comment below explains that this makes
            // the property available for verification.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSettingToEdit;

            // Need the workshop setting property ready for verification for the other properties that weren't pushed to
            // the GUI.

            companyDetailsUpdateModel.WorkshopSettingsProperty = workshopSettingToEdit;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsCorrectionFactorWizardMessage(companyDetailsUpdateModel));
            

        }

        /// <summary>
        /// Set the Multiplication Factor in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetMultiplicationFactor()
        {
            MultiplicationFactor workshopSetting;

            workshopSetting = new MultiplicationFactor
            {
                FieldValue = MultiplicationFactorText
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsUpdateWizardMessage(companyDetailsUpdateModel));

        }

        /// <summary>
        /// Set the Ixladex Global Factor in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetIxladexGlobalFactor()
        {
            IxladexGlobalFactor workshopSetting;

            workshopSetting = new IxladexGlobalFactor
            {
                FieldValue = IxladexGlobalFactorText
            };

            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// Set the Ixladex Linear Factor in the Workshop Settings Update model making it available for saving, when redirected to
        /// next page, to the database.
        /// </summary>
        public void SetIxladexLinearFactor()
        {
            IxladexLinearFactor workshopSetting;

            workshopSetting = new IxladexLinearFactor
            {
                FieldValue = IxladexLinearFactorText
            };

            // Handled the same way as the auto correction factor, with the correction-factor
            // message rather than the general update message.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSetting;

            // Need the workshop setting property ready for verification for the other properties that weren't pushed to
            // the GUI.

            companyDetailsUpdateModel.WorkshopSettingsProperty = workshopSetting;

            // Notify view so it knows about the property change
            EA.Publish(new CalibrationSettingsCorrectionFactorWizardMessage(companyDetailsUpdateModel));
            

        }

        /// <summary>
        /// Set the Ixladex Speed Recording Yes Factor in the Workshop Settings Update model and save it to the database.
        /// </summary>
        public void SetIxladexSpeedRecordingYes()
        {
            //See if the button is already selected, if so ignore. 
            if (isIxladexSpeedRecordingSelected == true)
                return;

            IxladexSpeedRecording workshopSetting;

            workshopSetting = new IxladexSpeedRecording
            {                
                FieldValue = "True"
            };

            // Only these toggles validate and save straight away. The text fields wait for the
            // wizard to handle the published message.
            companyDetailsUpdateModel.WorkshopSettingsProperty = workshopSetting;

            // If validation or the update fails, the flag and brushes stay as they were, so the
            // buttons keep showing the stored value.
            if (companyDetailsUpdateModel.ValidatePropertyForSave())
            {
                if (companyDetailsUpdateModel.UpdateCompanyDetails())
                {
                    // Need to refresh the data from the database to get the new one.
                    //Completed update to the DB, so can flip the switch on the UI.
                    isIxladexSpeedRecordingSelected = true;
                    PopulateCalibrationData();
                }
            }
        }
        /// <summary>
        /// Set the Ixladex Speed Recording No Factor in the Workshop Settings Update model and save it to the database.
        /// </summary>
        public void SetIxladexSpeedRecordingNo()
        {
            //See if the button is already selected, if so ignore. 
            if (isIxladexSpeedRecordingSelected == false)
                return;

            IxladexSpeedRecording workshopSetting;

            workshopSetting = new IxladexSpeedRecording
            {
                FieldValue = "False"
            };

            // Mirrors the Yes handler but stores "False". The string is passed as the field value
            // as it stands, so both handlers must use the same spelling.
            companyDetailsUpdateModel.WorkshopSettingsProperty = workshopSetting;

            if (companyDetailsUpdateModel.ValidatePropertyForSave())
            {
                if (companyDetailsUpdateModel.UpdateCompanyDetails())
                {
                    // Need to refresh the data from the database to get the new one.
                    //Completed update to the DB, so can flip the switch on the UI.
                    isIxladexSpeedRecordingSelected = false;
                    PopulateCalibrationData();
                }
            }
        }
        /// <summary>
        /// Set the Ixladex Enable Correction Factor YES 
        /// </summary>
        public void SetIxladexEnableCorrectionFactorYes()
        {
            //See if the button is already selected, if so ignore. 
            if (isIxladexEnableCorrectionFactorSelected == true)
                return;

            IxladexCorrectionFactor workshopSetting;

            workshopSetting = new IxladexCorrectionFactor
            {
                FieldValue = "True"
            };

            // Same save path as speed recording, but for the correction-factor toggle with its own
            // flag.
            companyDetailsUpdateModel.WorkshopSettingsProperty = workshopSetting;

            if (companyDetailsUpdateModel.ValidatePropertyForSave())
            {
                if (companyDetailsUpdateModel.UpdateCompanyDetails())
                {
                    // Need to refresh the data from the database to get the new one.
                    //Completed update to the DB, so can flip the switch on the UI.
                    isIxladexEnableCorrectionFactorSelected = true;
                    PopulateCalibrationData();
                }
            }
        }
        /// <summary>
        /// Set the Ixladex Enable Correction Factor NO 
        /// </summary>
        public void SetIxladexEnableCorrectionFactorNo()
        {
            //See if the button is already selected, if so ignore. 
            if (isIxladexEnableCorrectionFactorSelected == false)
                return;

            IxladexCorrectionFactor workshopSetting;

            workshopSetting = new IxladexCorrectionFactor
            {
                FieldValue = "False"
            };

            companyDetailsUpdateModel.WorkshopSettingsProperty = workshopSetting;

            if (companyDetailsUpdateModel.ValidatePropertyForSave())
            {
                if (companyDetailsUpdateModel.UpdateCompanyDetails())
                {
                    // Need to refresh the data from the database to get the new one.
                    //Completed update to the DB, so can flip the switch on the UI.
                    isIxladexEnableCorrectionFactorSelected = false;
                    PopulateCalibrationData();
                }
            }
        }

        #endregion

    }
}
