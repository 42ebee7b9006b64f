/*
 * Shows a wizard page that checks whether the connected unit's calibration is current and makes
 * the user acknowledge any calibration warnings before the wizard moves on. The constructor
 * formats the due date, marks the tacho model as needing calibration and blocks every navigation
 * except cancel. OnActivateAsync rebuilds the warning list from the calibration model.
 * OnViewLoaded then does one of two things. If no warning was found, it advances the wizard and
 * closes the page. Otherwise the page waits for CalibrationDueAcknowledged. AdvanceWizard disposes
 * the calibration model, so it has to be the last step that uses it.
 */
using Caliburn.Micro;
using System;
using System.Collections.ObjectModel;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Holds the text of one warning line; CalibrationWarnings holds one of these for each warning
    /// found.
    /// </summary>
    public class CalibrationWarningInfo
    {
        public CalibrationWarningInfo(string warningText)
        {
            Warning = warningText;
        }

        public string Warning { get; set; }
    }

    public class CalibrationWarningViewModel : PageViewModel, ICalibrationWarningViewModel
    {
        /// <summary>
        /// Holds "dd:MM:yyyy" with colons as placeholders, or an empty string when the model has no
        /// next due date; CalibrationDueDate swaps the colons for the culture's separator.
        /// </summary>
        private string _calibrationDueDate;
        private bool _calibrationWarningDetected;
        /// <summary>
        /// Used only to get the separator text that replaces the colons in the due date.
        /// </summary>
        Fenmerex.WP.Common.Services.Libraries.DateTimeConversion.DateTimeConversion dc = 
            new Common.Services.Libraries.DateTimeConversion.DateTimeConversion();
        private Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry myCountrySettingId;
        private readonly CalibrationWarningModel _calibrationWarningModel;
        private readonly ITachoModel _tachoModel;
        private bool _rollingRoadCorrectionFactorDisabled;

    public string CalibrationDueDate
    {
        get
        {
            // Example: a due date of 5 March 2025 is stored as "05:03:2025"; if
            // GetValueForCulture("S") returns "/", the translated template receives "05/03/2025".
            // With no due date, the template gets an empty string.
            return string.Format(Fenmerex.WP.Resources.Utils.Translate("WPOptimoCalibrationExpiredOn", null), _calibrationDueDate.Replace(":", dc.GetValueForCulture("S")));
        }
    }

    public string RollerCalibrationDue
    {
        get
        {
                // The roller message always gets the fixed argument "500".
                return string.Format(Fenmerex.WP.Resources.Utils.Translate("WPIxladexRRRequiresCalibration"), "500");
        }
    }

    public string RollingRoadCorrectionFactorDisabled
    {
        get
        {
                return Fenmerex.WP.Resources.Utils.Translate("WPIxladexRRCorrectionFactorDisabled");
        }
    }

    public string ContactFenmerex
    {
        get
        {
                return Fenmerex.WP.Resources.Utils.Translate("WPContactForCalibrationOptions");
        }
    }

    public ObservableCollection<CalibrationWarningInfo> CalibrationWarnings { get; private set; }

    public CalibrationWarningViewModel(ICalibrationWarningModel calibrationWarningModel,
            ITachoModel tachoModel, ISettingsDataProvider settingsProvider)
    {
        if (calibrationWarningModel == null) throw new ArgumentNullException("calibrationModel");
        // The interface is cast to the concrete CalibrationWarningModel, so passing any other
        // implementation throws InvalidCastException here.
        _calibrationWarningModel = (CalibrationWarningModel)calibrationWarningModel;
        _tachoModel = tachoModel ?? throw new ArgumentNullException("tachoModel");
        HomeButtonAction = EnumHomeButtonAction.CancelForCalibration;

       

        if (!_calibrationWarningModel.NextCalibrationDueDate.HasValue)
        {
            _calibrationDueDate = string.Empty;
        }
        else
        {
            var date = _calibrationWarningModel.NextCalibrationDueDate.Value;
            // Day and month are padded to two digits and the year is written in full, for example
            // 5 March 2025 becomes "05:03:2025".
            _calibrationDueDate = $"{date.Day:00}:{date.Month:00}:{date.Year}";
        }

        // Calibration is flagged as required before any check runs; OnActivateAsync clears the
        // flag only when the unit is calibrated and outside its warning period.
        tachoModel.CalibrationRequired = true;
        Description = Resources.Properties.WPResources.Calibration;
            myCountrySettingId = settingsProvider.CurrentCountryId;
            // The setting is stored negated, so true here means the AUS correction-factor warning
            // will be added.
            _rollingRoadCorrectionFactorDisabled = !settingsProvider.CurrentRollingRoadDetails.CurrentRollingRoadIxladexCorrectionFactorEnabled;

        //Can't navigate away, you need to deal with us!
        CanNext = false;
        CanFinish = false;
        CanPrevious = false;
        CanCancel = true;
    }

    protected override Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
    {
        // A new collection on each activation stops warnings from a previous activation from
        // piling up.
        CalibrationWarnings = new ObservableCollection<CalibrationWarningInfo>();
        // The due-date warning is added when the unit is not calibrated or when it is inside the
        // warning period; only a calibrated unit outside that period clears CalibrationRequired.
        if (_calibrationWarningModel.TryValidateUnitHasBeenCalibrated() == true &&
        !_calibrationWarningModel.IsWithinWarningPeriod())
            {
                _tachoModel.CalibrationRequired = false;
        }
        else
        {
            CalibrationWarnings.Add(new CalibrationWarningInfo(CalibrationDueDate));
            _calibrationWarningDetected = true;
        }

            // These checks run whatever the date check found, so an AUS unit can end up with 0 to
            // 3 warnings, while other countries get at most one.
            if (myCountrySettingId == Fenmerex.WP.Common.XCut.Enum.EnumSupportedCountry.AUS)
            {
                if (_calibrationWarningModel.IxladexRollerDistanceSinceLastCalibration())
                {
                    CalibrationWarnings.Add(new CalibrationWarningInfo(RollerCalibrationDue));
                    _calibrationWarningDetected = true;
                }

                if (_rollingRoadCorrectionFactorDisabled)
                {
                    CalibrationWarnings.Add(new CalibrationWarningInfo(RollingRoadCorrectionFactorDisabled));
                    _calibrationWarningDetected = true;
                }
            }
        return base.OnActivateAsync(cancellationToken);
    }

    /// <summary>
    /// Runs after OnActivateAsync has set _calibrationWarningDetected, so the choice between
    /// waiting and auto-advancing uses this activation's result.
    /// </summary>
    protected override async void OnViewLoaded(object view)
    {
        // A forced calibr. is required
        if (_calibrationWarningDetected)
        {
            // A warning may come only from the AUS checks while the unit is calibrated, so the
            // date check is run again and ValidateUnitHasBeenCalibrated is reached only when it
            // still fails.
            if (!_calibrationWarningModel.TryValidateUnitHasBeenCalibrated())
            {
                _calibrationWarningModel.ValidateUnitHasBeenCalibrated();
            }
        }
        // no cal. required
        else
        {
            // AdvanceWizard disposes the model before the page closes itself with a true result.
            AdvanceWizard();
            await this.TryCloseAsync(true);
        }
    }

    /// <summary>
    /// Public so the view can call it once the user has read the warnings; it is the only way
    /// forward when a warning was found.
    /// </summary>
    public void CalibrationDueAcknowledged()
    {
        AdvanceWizard();
    }

    /// <summary>
    /// Next is enabled before the auto-advance message is published, and the model is disposed
    /// last, so nothing on this page may use the model afterwards.
    /// </summary>
    private void AdvanceWizard()
    {
        CanNext = true;
        EA.Publish(new Frameworks.WizardFramework.Libraries.Messages.AutoAdvanceWizardMessage());
        _calibrationWarningModel.Dispose();
    }
}
}
