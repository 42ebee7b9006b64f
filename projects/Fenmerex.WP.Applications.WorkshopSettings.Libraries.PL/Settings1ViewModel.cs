/*
 * Shows the workshop settings page of a settings wizard. It loads the stored settings from the
 * settings model into bindable text, brush and visibility properties, and fixes rolling road types
 * that the selected country does not allow. Each Set method is called from the view. Most of them
 * put a setting object holding the current text into the shared ViewModelHelper.FieldToEdit slot,
 * then publish a wizard message through EA carrying one of the injected models. The tyre
 * correction switch is the exception: it writes through the update model directly and reloads the
 * page. Validation runs when the wizard tries to move forward, and it runs again on every later
 * activation.
 */
using System;
using System.Collections.Generic;
using System.Linq.Expressions;
using System.Windows;
using System.Windows.Media;
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    /// <summary>
    /// This is the view model for the 'Work shop settings' view.
    /// </summary>
    public class Settings1ViewModel : PageViewModel, ISettings1ViewModel
    {
        /// <summary>
        /// Backing fields for the bound texts. They start empty and stay empty until
        /// DisplayWorkshopSettings fills them on activation.
        /// </summary>
        private string currentMaintenanceDistance = string.Empty;
        private string totalMaintenanceDistance = string.Empty;
        private string stationNumberText = string.Empty;
        private string approvalDateText = string.Empty;
        private readonly DateTimeConversion dc = new DateTimeConversion();
        private string stationSealNumberText = string.Empty;
        private string myNextCalibrationDueDateLabelText = string.Empty;
        private string myNextCalibrationDueDateText = string.Empty;
        private string warningCalibrationDueText = string.Empty;
        private string rollingRoadRbtTypeText = string.Empty;
        private string calibrationSettingsText = string.Empty;
        private string ixladexCorrectionTableText = string.Empty;
        private string testSpeedText = string.Empty;
        private string tyreCorrectionFactorTextYes = string.Empty;
        private string tyreCorrectionFactorTextNo = string.Empty;
        private string manualTestSpeedText = string.Empty;
        /// <summary>
        /// These strings match the names of the Visibility members. They are assigned to the three
        /// warning properties, which start Hidden.
        /// </summary>
        private const string ElementHidden = "Hidden";
        private const string ElementShown = "Visible";
        private readonly ISettingsModel workshopSettingsModel;
        private ILanguage language;
        
        private readonly ICompanyDetailsUpdateModel companyDetailsUpdateModel;
        private readonly IRollingRoadSelectModel rollingRoadSelectModel;
        private readonly IPinNumberModel pinNumberModel;
        /// <summary>
        /// Backing brushes for the Yes/No tyre correction buttons. They start transparent and light
        /// gray, and DisplayWorkshopSettings swaps them to show which option is stored.
        /// </summary>
        private SolidColorBrush tyreCorrectionSelected = new SolidColorBrush(Colors.Transparent);
        private SolidColorBrush tyreCorrectionNotSelected = new SolidColorBrush(Colors.Transparent);
        /// <summary>
        /// Mirrors the stored tyre correction factor (true for any non-zero value).
        /// TyreCorrectionChangeValidate reads it to ignore a click on the option that is already
        /// selected.
        /// </summary>
        private bool isTyreCorrectionFactor = false;
        /// <summary>
        /// Becomes true the first time CanWizardMoveForward runs and is never reset. From then on,
        /// each activation revalidates so the warnings reflect edits made on other pages.
        /// </summary>
        private bool advanceAttempted = false;
        private readonly ILanguageModel languageModel;
        private readonly IRestartDialogModel restartDialogModel;
        private ICountryModel countryModel;
        private SolidColorBrush tyreCorrectionFactorYesBorder = new SolidColorBrush(Colors.LightGray);
        private SolidColorBrush tyreCorrectionFactorNoBorder = new SolidColorBrush(Colors.LightGray);
        private readonly SolidColorBrush highlightValue = new SolidColorBrush(Colors.LightGray);
        private readonly SolidColorBrush nonHighlightValue = new SolidColorBrush(Colors.Transparent);

        /// <summary>
        /// Opaque blue border used to mark the currently stored Yes/No option.
        /// </summary>
        private readonly SolidColorBrush borderHighlightValue = new SolidColorBrush(Color.FromArgb(255, 13, 135, 201));

        private string rollingRoadWarning = ElementHidden;
        private string calibrationDueWarning = ElementHidden;
        private string rollingRoadSpeedWarning = ElementHidden;

        /// <summary>
        /// Only one of these two is Visible at a time, chosen by country in
        /// DisplayWorkshopSettings.
        /// </summary>
        private Visibility showIxladexSettings = Visibility.Hidden;
        private Visibility showTyreCorrectionSwitch = Visibility.Visible;

        /// <summary>
        /// Builds a new two-entry list on every read, so callers can't change a shared instance.
        /// </summary>
        public List<string> BentchTestTypes
        {
            get
            {
                var bTestTypes = new List<string> { "Standard", "Custom" };
                return bTestTypes;
            }
        }

        #region Constructor
        /// <summary>
        /// Only stores the injected models. Nothing is read from them until the page is activated.
        /// </summary>
        public Settings1ViewModel(ISettingsModel workshopSettingsModel, ILanguageModel languageModel, ICompanyDetailsUpdateModel companyDetailsUpdateModel, IRollingRoadSelectModel rollingRoadSelectModel,
                                     IPinNumberModel pinNumberModel, IRestartDialogModel restartDialogModel, ICountryModel countryModel)
        {
            this.workshopSettingsModel = workshopSettingsModel;
            this.companyDetailsUpdateModel = companyDetailsUpdateModel;
            this.rollingRoadSelectModel = rollingRoadSelectModel;
            this.pinNumberModel = pinNumberModel;
            this.languageModel = languageModel;
            this.restartDialogModel = restartDialogModel;
            this.countryModel = countryModel;
        }
        #endregion

        #region Protected methods
        /// <summary>
        /// The order of steps matters here. Settings must be displayed before ValidateData, because
        /// the rolling road check reads RollingRoadRbtTypeText, which DisplayWorkshopSettings sets.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Clears any setting left in the shared edit slot by an earlier edit, so no stale
            // field carries into the next dialog.
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = null;
            language = languageModel.ReturnSelectedLanguage();
            TranslateViewLabels();
            ConfigureWizard();
            DisplayWorkshopSettings();
            if (advanceAttempted)
            {
                ValidateData();
            }
        }
        #endregion

        #region Private methods
        /// <summary>
        /// Only the page description is translated here. Labels such as the Yes/No texts come from
        /// WPResources in DisplayWorkshopSettings.
        /// </summary>
        private void TranslateViewLabels()
        {
            this.Description = Utils.Translate("WorkshopSettings", null);
        }

        /// <summary>
        /// Reads a fresh snapshot from the settings model every time it runs. The Set methods call
        /// it after writing, which keeps the bound properties in step with the stored values.
        /// </summary>
        private void DisplayWorkshopSettings()
        {
            var workshopSetting = workshopSettingsModel.ReturnWorkshopSettings();
            CurrentMaintenanceDistance = workshopSetting.CurrentMaintenance;
            TotalMaintenanceDistance = workshopSetting.TotalMaintenance;
            StationNumberText = workshopSetting.StationNumber;
            // A missing date becomes an empty string. Otherwise day and month are padded to two
            // digits, so day 5 and month 3 give "05.03." followed by the year as stored.
            if (workshopSetting.DateOfAproval != null)
            {
                var approvalDate = (DateTime) workshopSetting.DateOfAproval;
                ApprovalDateText = String.Format("{0:00}.{1:00}.{2}", approvalDate.Day, approvalDate.Month, approvalDate.Year);
            }
            else
            {
                ApprovalDateText = String.Empty;
            }
            
            StationSealNumberText = workshopSetting.StationSealNumber;
            if (workshopSetting.NextCalibrationDueDate != null)
            {
                var calibrationDueDate = (DateTime) workshopSetting.NextCalibrationDueDate;
                NextCalibrationDueDateText = String.Format("{0:00}.{1:00}.{2}", calibrationDueDate.Day, calibrationDueDate.Month, calibrationDueDate.Year);
            }
            else
            {
                NextCalibrationDueDateText = String.Empty;
            }

            WarningCalibrationDueText = workshopSetting.WarningCalibrationDue;
            // The stored literal "No rolling road" is replaced by the localized resource text.
            // Every other type name is shown as stored.
            RollingRoadRbtTypeText = workshopSetting.RollingRoadType != "No rolling road" ? workshopSetting.RollingRoadType : WPResources.NoRollingRoad;

            var countryRef = countryModel.ReturnSelectedCountry().CountryRef;
            // This flag is false only when the country ref is 17, 26, 15 or 39 and the type is
            // "SRE 9600". For any other country, or any other type, it is true.
            var ignoreSRE9600 = countryRef == 17 || countryRef == 26 || countryRef == 15 || countryRef == 39 ? RollingRoadRbtTypeText != "SRE 9600" : true;

            // Each branch writes type 2 through the rolling road model and then calls this method
            // again to reload. When that inner call returns, the outer call goes on and sets the
            // remaining fields again from its own earlier snapshot.
            if (!ignoreSRE9600)
            {
                rollingRoadSelectModel.UpdateRollingRoadType(2);
                DisplayWorkshopSettings();  
            }
            else if (countryRef != 17 && RollingRoadRbtTypeText == "Cuckoo")
            {
                rollingRoadSelectModel.UpdateRollingRoadType(2);
                DisplayWorkshopSettings();
            }
            else if (countryRef != 6 && RollingRoadRbtTypeText == "Ixladex")
            {
                rollingRoadSelectModel.UpdateRollingRoadType(2);
                DisplayWorkshopSettings();
            }

            // The calibration and Ixladex entries always show a fixed mask rather than a stored
            // value.
            CalibrationSettingsText = "******";
            // The tyre correction options are shown as the localized Yes and No words.
            TyreCorrectionFactorTextYes = WPResources.WPYes;
            TyreCorrectionFactorTextNo = WPResources.WPNo;
            
            // short.Parse throws on text that is not a number. A value of 0 marks No as stored and
            // any other number marks Yes: the blue border moves to that option and the light gray
            // border goes to the other.
            if (short.Parse(workshopSetting.TyreCorrectionFactor) == 0)
            {
                TyreCorrectionSelected = highlightValue;
                TyreCorrectionNotSelected = nonHighlightValue;
                TyreCorrectionFactorNoBorder = borderHighlightValue;
                TyreCorrectionFactorYesBorder = highlightValue;
                isTyreCorrectionFactor = false;
            }
            else
            {
                TyreCorrectionNotSelected = highlightValue;
                TyreCorrectionSelected = nonHighlightValue;
                TyreCorrectionFactorNoBorder = highlightValue;
                TyreCorrectionFactorYesBorder = borderHighlightValue;
                isTyreCorrectionFactor = true;
            }
            IxladexCorrectionTableText = "******";

            // Country ref 6 swaps the tyre correction switch for the Ixladex correction table; the
            // two are never visible together.
            if (countryModel.ReturnSelectedCountry().CountryRef == 6)
            {
                ShowTyreCorrectionSwitch = Visibility.Hidden;
                ShowIxladexSettings = Visibility.Visible;
            }
            else
            {
                ShowIxladexSettings = Visibility.Hidden;
                ShowTyreCorrectionSwitch = Visibility.Visible;
            }

            // The speed text shown comes from the stored rolling road test speed. TestSpeedText is
            // not set here.
            ManualTestSpeedText = workshopSetting.RollingRoadTestSpeed;
        }

        /// <summary>
        /// Records the attempt before validating, so later activations keep the warnings current
        /// even if this call returns false.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            advanceAttempted = true;
            return ValidateData();
        }

        /// <summary>
        /// Both wizard directions stay enabled on this page. Blocking happens only through
        /// CanWizardMoveForward.
        /// </summary>
        private void ConfigureWizard()
        {
            this.CanNext = true;
            CanPrevious = true;
        }

        /// <summary>
        /// Puts a station number setting holding the current text into the shared edit slot, then
        /// publishes a text editor message carrying the update model. The editor is expected to
        /// read the slot.
        /// </summary>
        public void SetStationNumber()
        {
            var workshopSettingsProperty = new StationNumber {FieldValue = StationNumberText};
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSettingsProperty;
            EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// Reads ApprovalDateText through its getter, so the value passed on already has its dots
        /// replaced by the culture separator.
        /// </summary>
        public void SetApprovalDate()
        {
            var workshopSettingsProperty = new ApprovalDate {FieldValue = ApprovalDateText};
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSettingsProperty;
            // Unlike the other text edits, the setting is also assigned straight onto the update
            // model before the date editor message is published.
            companyDetailsUpdateModel.WorkshopSettingsProperty = (IIndividualSetting)workshopSettingsProperty;
            EA.Publish(new DateUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// Same flow as SetStationNumber, for the seal number.
        /// </summary>
        public void SetStationSealNumber()
        {
            var workshopSettingsProperty = new StationSealNumber {FieldValue = StationSealNumberText};
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSettingsProperty;
            EA.Publish(new TextUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// Uses the number editor message rather than the text one, for the calibration due warning
        /// value.
        /// </summary>
        public void SetCalibrationDue()
        {
           var workshopSettingsProperty = new WarningCalibrationDue { FieldValue = WarningCalibrationDueText };
            ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSettingsProperty;
            EA.Publish(new NumberUpdateWizardMessage(companyDetailsUpdateModel));
        }

        /// <summary>
        /// The rolling road chooser gets the rolling road model. No edit slot is set for this
        /// field.
        /// </summary>
        public void SetRollingRoadRBTType()
        {
            EA.Publish(new RollingRoadWizardMessage(rollingRoadSelectModel));
        }

        /// <summary>
        /// An empty rolling road type blocks opening the calibration settings and shows the rolling
        /// road warning instead.
        /// </summary>
        public void SetCalibrationSettings()
        {
            if (RollingRoadRbtTypeText != string.Empty)
            {
                EA.Publish(new CalibrationSettingsWizardMessage(pinNumberModel));
            }
            else
            {
                RollingRoadWarning = ElementShown;
            }
        }

        /// <summary>
        /// The manual speed can only be edited once a rolling road type is set. Otherwise only the
        /// warning is shown.
        /// </summary>
        public void SetManualSpeed()
        {
            if (RollingRoadRbtTypeText != string.Empty)
            {
                var workshopSettingsProperty = new ManualRollingRoadSpeed { FieldValue = ManualTestSpeedText };
                ViewModelHelper.FieldToEdit.WorkshopSettingProperty = workshopSettingsProperty;
                EA.Publish(new NumberUpdateWizardMessage(companyDetailsUpdateModel));
            }
            else
            {
                RollingRoadWarning = ElementShown;
            }
        }

        /// <summary>
        /// Writes "1" straight through the update model and then reloads, so the highlighting and
        /// isTyreCorrectionFactor follow the newly stored value.
        /// </summary>
        public void SetTyreCorrectionFactorYes()
        {
            bool passed = TyreCorrectionChangeValidate(true);
            if (!passed)
                return;
            // The stored values are the strings "1" and "0", which DisplayWorkshopSettings later
            // reads back with short.Parse.
            var isTyreFactor = new TyreCorrectionFactor { FieldValue = "1" };
            companyDetailsUpdateModel.WorkshopSettingsProperty = (IIndividualSetting)isTyreFactor;
            companyDetailsUpdateModel.UpdateCompanyDetails();
            DisplayWorkshopSettings();
        }

        /// <summary>
        /// Mirror of SetTyreCorrectionFactorYes: it writes "0" and reloads.
        /// </summary>
        public void SetTyreCorrectionFactorNo()
        {
            bool passed = TyreCorrectionChangeValidate(false);
            if (!passed)
                return;
            var isTyreFactor = new TyreCorrectionFactor { FieldValue = "0" };
            companyDetailsUpdateModel.WorkshopSettingsProperty = (IIndividualSetting)isTyreFactor;
            companyDetailsUpdateModel.UpdateCompanyDetails();
            DisplayWorkshopSettings();
        }

        /// <summary>
        /// Returns true only when the requested option differs from the stored one. Clicking Yes
        /// while Yes is stored returns false, so nothing is written.
        /// </summary>
        private bool TyreCorrectionChangeValidate(bool isYes)
        {
            bool passValidation = isTyreCorrectionFactor == isYes ? false : true;

            return passValidation;
        }

        /// <summary>
        /// Opens the Ixladex table through the PIN number model, like the calibration settings. No
        /// edit slot is used.
        /// </summary>
        public void SetIxladexCorrectionTable()
        {
            EA.Publish(new IxladexCorrectionTableWizardMessage(pinNumberModel));
        }

        /// <summary>
        /// All three checks always run, with no early return, so every warning is shown or hidden
        /// on each call. The result is false if any one check fails.
        /// </summary>
        private bool ValidateData()
        {
            bool passValidation = true;

            // Calibration due validity is decided by the settings model from its stored data, not
            // from the text shown on this page.
            if (!workshopSettingsModel.ValidateCalibrationDue())
            {
                CalibrationDueWarning = ElementShown;
                passValidation = false;
            }
            else
                CalibrationDueWarning = ElementHidden;

            // An empty rolling road type fails validation. The same RollingRoadWarning is also
            // raised by SetCalibrationSettings and SetManualSpeed.
            if (RollingRoadRbtTypeText == string.Empty)
            {
                RollingRoadWarning = ElementShown;
                passValidation = false;
            }
            else
                RollingRoadWarning = ElementHidden;


            // The speed check is also done by the settings model, so it sees stored values rather
            // than ManualTestSpeedText.
            if (!workshopSettingsModel.ValidateRollingRoadSpeed())
            {
                RollingRoadSpeedWarning = ElementShown;
                passValidation = false;
            }
            else
                RollingRoadSpeedWarning = ElementHidden;

            return passValidation;
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Every property below follows one pattern: the setter stores the value and raises
        /// NotifyOfPropertyChange so the bound view updates. Even the same value raises the event
        /// again.
        /// </summary>
        public string CurrentMaintenanceDistance
        {
            get
            {
                return this.currentMaintenanceDistance;
            }
            set
            {
                this.currentMaintenanceDistance = value;
                NotifyOfPropertyChange(() => CurrentMaintenanceDistance);
            }
        }
        public string TotalMaintenanceDistance
        {
            get
            {
                return this.totalMaintenanceDistance;
            }
            set
            {
                this.totalMaintenanceDistance = value;
                NotifyOfPropertyChange(() => TotalMaintenanceDistance);
            }
        }
        /// <summary>
        /// Background brush set to light gray when the stored factor is 0 and to transparent
        /// otherwise. TyreCorrectionNotSelected gets the opposite pair.
        /// </summary>
        public SolidColorBrush TyreCorrectionSelected
        {
            get
            {
                return this.tyreCorrectionSelected;
            }
            set
            {
                this.tyreCorrectionSelected = value;
                NotifyOfPropertyChange(() => TyreCorrectionSelected);
            }
        }

        public SolidColorBrush TyreCorrectionNotSelected
        {
            get
            {
                return this.tyreCorrectionNotSelected;
            }
            set
            {
                this.tyreCorrectionNotSelected = value;
                NotifyOfPropertyChange(() => TyreCorrectionNotSelected);
            }
        }
        public string StationNumberText
        {
            get
            {
                return this.stationNumberText;
            }
            set
            {
                this.stationNumberText = value;
                NotifyOfPropertyChange(() => StationNumberText);
            }
        }

        /// <summary>
        /// The value is stored with dots, but the getter returns each dot replaced by the string dc
        /// gives for "S". What a binding reads can therefore differ from what was assigned.
        /// </summary>
        public string ApprovalDateText
        {
            get { return approvalDateText.Replace(".", dc.GetValueForCulture("S")); }
            set
            {
                approvalDateText = value;
                NotifyOfPropertyChange(() => ApprovalDateText);
            }
        }

        public string StationSealNumberText
        {
            get { return stationSealNumberText; }
            set
            {
                stationSealNumberText = value;
                NotifyOfPropertyChange(() => StationSealNumberText);
            }
        }

        public string NextCalibrationDueDateLabelText
        {
            get { return myNextCalibrationDueDateLabelText; }
        }

        public string NextCalibrationDueDateText
        {
            // Uses the same dot replacement as ApprovalDateText on the value stored by
            // DisplayWorkshopSettings.
            get { return myNextCalibrationDueDateText.Replace(".", dc.GetValueForCulture("S")); }
            set
            {
                myNextCalibrationDueDateText = value;
                NotifyOfPropertyChange(() => NextCalibrationDueDateText);
            }
        }

        public string WarningCalibrationDueText
        {
            get
            {
                return warningCalibrationDueText;
            }
            set
            {
                warningCalibrationDueText = value;
                NotifyOfPropertyChange(() => WarningCalibrationDueText);
            }
        }
        /// <summary>
        /// An empty value here counts as no rolling road chosen. It blocks calibration, manual
        /// speed and forward movement.
        /// </summary>
        public string RollingRoadRbtTypeText
        {
            get
            {
                return rollingRoadRbtTypeText;
            }
            set
            {
                rollingRoadRbtTypeText = value;
                NotifyOfPropertyChange(() => RollingRoadRbtTypeText);
            }
        }
        public string CalibrationSettingsText
        {
            get
            {
                return calibrationSettingsText;
            }
            set
            {
                calibrationSettingsText = value;
                NotifyOfPropertyChange(() => CalibrationSettingsText);
            }
        }
        public string IxladexCorrectionTableText
        {
            get
            {
                return ixladexCorrectionTableText;
            }
            set
            {
                ixladexCorrectionTableText = value;
                NotifyOfPropertyChange(() => IxladexCorrectionTableText);
            }
        }
        public string TestSpeedText
        {
            get
            {
                return testSpeedText;
            }
            set
            {
                testSpeedText = value;
                NotifyOfPropertyChange(() => TestSpeedText);
            }
        }
        public string TyreCorrectionFactorTextYes
        {
            get
            {
                return tyreCorrectionFactorTextYes;
            }
            set
            {
                tyreCorrectionFactorTextYes = value;
                NotifyOfPropertyChange(() => TyreCorrectionFactorTextYes);
            }
        }
        public SolidColorBrush TyreCorrectionFactorYesBorder
        {
            get
            {
                return tyreCorrectionFactorYesBorder;
            }
            set
            {
                tyreCorrectionFactorYesBorder = value;
                NotifyOfPropertyChange(() => TyreCorrectionFactorYesBorder);
            }
        }
        public string TyreCorrectionFactorTextNo
        {
            get
            {
                return tyreCorrectionFactorTextNo;
            }
            set
            {
                tyreCorrectionFactorTextNo = value;
                NotifyOfPropertyChange(() => TyreCorrectionFactorTextNo);
            }
        }
        public SolidColorBrush TyreCorrectionFactorNoBorder
        {
            get
            {
                return tyreCorrectionFactorNoBorder;
            }
            set
            {
                tyreCorrectionFactorNoBorder = value;
                NotifyOfPropertyChange(() => TyreCorrectionFactorNoBorder);
            }
        }
        /// <summary>
        /// Filled from the stored rolling road test speed and passed on as the field value when
        /// SetManualSpeed opens the number editor.
        /// </summary>
        public string ManualTestSpeedText 
        {
            get
            {
                return manualTestSpeedText;
            }
            set
            {
                manualTestSpeedText = value;
                NotifyOfPropertyChange(() => ManualTestSpeedText);
            }
        }

        /// <summary>
        /// Holds ElementHidden or ElementShown. The view is expected to bind it to a visibility.
        /// </summary>
        public string RollingRoadWarning 
        {
            get
            {
                return rollingRoadWarning;
            }
            set
            {
                rollingRoadWarning = value;
                NotifyOfPropertyChange(() => RollingRoadWarning);
            }
        }

        public string CalibrationDueWarning
        {
            get
            {
                return calibrationDueWarning.Replace(".", dc.GetValueForCulture("S"));
            }
            set
            {
                calibrationDueWarning = value;
                NotifyOfPropertyChange(() => CalibrationDueWarning);
            }
        }

        public string RollingRoadSpeedWarning
        {
            get
            {
                return rollingRoadSpeedWarning;
            }
            set
            {
                rollingRoadSpeedWarning = value;
                NotifyOfPropertyChange(() => RollingRoadSpeedWarning);
            }
        }

        /// <summary>
        /// Switched together with ShowTyreCorrectionSwitch, so when one is Visible the other is
        /// Hidden.
        /// </summary>
        public Visibility ShowIxladexSettings
        {
            get
            {
                return showIxladexSettings;
            }
            set
            {
                showIxladexSettings = value;
                NotifyOfPropertyChange(() => ShowIxladexSettings);
            }
        }
        public Visibility ShowTyreCorrectionSwitch
        {
            get
            {
                return showTyreCorrectionSwitch;
            }
            set
            {
                showTyreCorrectionSwitch = value;
                NotifyOfPropertyChange(() => ShowTyreCorrectionSwitch);
            }
        }
        #endregion

        /// <summary>
        /// Returning false stops the wizard from cancelling. When the shared edit state marks a new
        /// language, a restart dialog message is published first; otherwise cancelling goes ahead.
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
