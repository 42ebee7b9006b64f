/*
 * Drives the frequency calibration results page. It shows clock accuracy and adjustment from the
 * calibration model and lets the user enter the next calibration due date through a keyboard
 * sub-wizard. EnterNextCalibrationDate publishes an InvokeKeyboardSubWizardMessage whose
 * ParameterEx routes Enter back to KvmEnterPressed. That handler stores the parsed date in the
 * model, updates the displayed text and sets SaveResultsEnabled. SaveCalibrationValues then saves
 * through the model, enables Next and publishes AutoAdvanceWizardMessage, so the intended order is
 * enter date, save, advance.
 */
using System;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using BL_Calibration_Interfaces = Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;

namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    public class FrequencyCalibrationResultsViewModel : PageViewModel, IFrequencyCalibrationResultsViewModel
    {
        #region Private Members
        private string _myNextCalibrationDueDateText;
        private readonly BL_Calibration_Interfaces.IFrequencyCalibrationModel _myModel;
        private readonly IEventAggregator _eventAggregator;
        private readonly DateTimeConversion _dc = new DateTimeConversion();
        /// <summary>
        /// Starts false and is set true only after a date has been entered through the keyboard.
        /// </summary>
        private bool _mySaveResultsEnabled = false;
        #endregion

        #region CTOR
        public FrequencyCalibrationResultsViewModel(BL_Calibration_Interfaces.IFrequencyCalibrationModel model, IEventAggregator eventAggregator)
        {
            if (model == null)
                throw new ArgumentNullException("model");
   
            _myModel = model;
            _eventAggregator = eventAggregator;
            Description = WPResources.Calibration;
            CanNext = false;
        }
        #endregion

        #region Properties
        public string ClockAccuracyText
        {
            get
            {
                return string.Format(WPResources.ClockAccuracyEqualsSPerDay, _myModel.ClockAccuracy.ToString());
            }
        }

        public string AdjustmentValueText
        {
            get
            {
                return _myModel.AdjustmentValue.ToString();
            }
        }

        /// <summary>
        /// Starts null and is set only by KvmEnterPressed, so it stays empty until the user enters
        /// a date.
        /// </summary>
        public string NextCalibrationDueDateText
        {
            get { return _myNextCalibrationDueDateText; }
            set
            {
                _myNextCalibrationDueDateText = value;
                NotifyOfPropertyChange(() => NextCalibrationDueDateText);
            }
        }

        public bool SaveResultsEnabled
        {
            get { return _mySaveResultsEnabled; }
            set
            {
                _mySaveResultsEnabled = value;
                NotifyOfPropertyChange(() => SaveResultsEnabled);
            }
        }
        #endregion


        #region Public
        /// <summary>
        /// The keyboard is configured as a numeric date entry of exactly 10 characters. MinDate is
        /// today with the time part dropped, so today is the earliest date given to the keyboard.
        /// The result comes back only through the EnterPressed delegate, not as a return value.
        /// </summary>
        public void EnterNextCalibrationDate()
        {
            var dateTime = DateTime.Now;
            ParameterEx inputAlphaText = new ParameterEx
                                             {
                                                 CultureCode = Utils.CurrentCulture.Name,
                                                 ParamIdentifier = WPResources.WPNextCalibDueDate,
                                                 ParamContent = string.Empty,
                                                 KeyboardType = KeyboardInputType.NumericDate,
                                                 DataType = KeyboardDataType.AlphaNumNoPunOrSym,
                                                 MinParamLength = 10,
                                                 MaxParamLength = 10,
                                                 MinDate = new DateTime(dateTime.Year, dateTime.Month, dateTime.Day),
                                                 EnterPressed = KvmEnterPressed
                                             };

            // The message carries the ParameterEx as its Model, which is how the keyboard
            // sub-wizard receives these settings and the callback.
            _eventAggregator.PublishOnUIThreadAsync(new InvokeKeyboardSubWizardMessage(inputAlphaText));
        }

        /// <summary>
        /// Next is enabled before the advance message is published, so the page is already allowed
        /// to move on when the wizard acts on the message.
        /// </summary>
        public void SaveCalibrationValues()
        {
            _myModel.SaveCalibrationValues();
            base.CanNext = true;
          
            _eventAggregator.PublishOnUIThreadAsync(new AutoAdvanceWizardMessage());
        }
        #endregion

        #region Private Helpers
        /// <summary>
        /// Runs when the keyboard's Enter is pressed with the entered text. Parsing with en-GB
        /// reads day before month, so 05.03 means the 5th of March, not the 3rd of May. Text that
        /// fails to parse throws before the model, the display or the save flag is changed. The
        /// displayed text is the user's own input, with each '.' replaced by the culture separator,
        /// rather than a reformatting of the parsed value.
        /// </summary>
        private void KvmEnterPressed(string outputContent)
        {
            //Parse the entered date (en-GB day/month/year order) and store it
            var newCalibrationDate = DateTime.Parse(outputContent, new System.Globalization.CultureInfo("en-GB"));
            _myModel.SetNextCalibrationDueDate(newCalibrationDate);

            //Get localized datetime for display
            NextCalibrationDueDateText = outputContent.Replace(".", _dc.GetValueForCulture("S"));

            //Enable save option
            SaveResultsEnabled = true;

        }
        #endregion
    }
}
