/*
 * Shows the confirmation page after a frequency calibration. It reads the adjustment value and the
 * next calibration due date from the calibration model each time the view asks. The due date is
 * formatted with the culture's date separator. The constructor rejects a null model and disables
 * Next.
 */
using System;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using BL_Calibration_Interfaces = Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;

namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FrequencyCalibrationConfirmationViewModel : PageViewModel, IFrequencyCalibrationConfirmationViewModel
    {
        #region Private Members
        private readonly BL_Calibration_Interfaces.IFrequencyCalibrationModel _myModel;
        /// <summary>
        /// Supplies the culture-specific date separator that NextCalibrationDueDateText places
        /// between day, month and year.
        /// </summary>
        private readonly DateTimeConversion dc = new DateTimeConversion();
        #endregion

        #region CTOR
        public FrequencyCalibrationConfirmationViewModel(BL_Calibration_Interfaces.IFrequencyCalibrationModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model");
            }
            _myModel = model;
            Description = WPResources.Calibration;
            CanNext = false;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets text for clock adjustment value
        /// </summary>
        public string AdjustmentValueText
        {
            get
            {
                // The text is read from the model on each get, so it reflects the model's current
                // value.
                return _myModel.AdjustmentValue.ToString();
            }
        }

        /// <summary>
        /// Gets text for next calibration due data
        /// </summary>
        public string NextCalibrationDueDateText
        {
            get
            {
                DateTime next = _myModel.NextCalibrationDueDate;
                // Day and month are zero-padded to two digits and the year is left unpadded, with
                // argument 3 (the separator) between each part; for example, day 5 and month 3
                // become 05 and 03.
                string format = "{0:00}{3}{1:00}{3}{2}";
                return string.Format(format, next.Day, next.Month, next.Year, dc.GetValueForCulture("S"));
            }
        }
        #endregion
    }
}
