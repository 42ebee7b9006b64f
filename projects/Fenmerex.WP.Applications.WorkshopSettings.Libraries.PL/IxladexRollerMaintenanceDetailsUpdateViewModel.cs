/*
 * Edits one of two roller maintenance values with a numeric keypad; which one is chosen by the
 * model's FieldToEdit. For PanDistance, the stored TotalMaintenanceDistance is shown as a whole
 * number through a times-5, divide-by-1000 conversion, and Enter converts the typed number back
 * the other way before saving. For ChanOffset, Enter accepts only a one-character hexadecimal
 * value inside the MIN_CURRENT_VALUE to MAX_CURRENT_VALUE range. Each successful save passes the
 * other value back unchanged and publishes SubWizardDoneMessage. The keypad's Cancel leaves the
 * model untouched and auto-advances.
 */
using System;
using System.Globalization;
using System.Linq.Expressions;
using System.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    public class IxladexRollerMaintenanceDetailsUpdateViewModel : PageViewModel, IIxladexRollerMaintenanceDetailsUpdateViewModel
    {
        #region Private Static Variables
        /// <summary>
        /// Maximum digit count for the pan distance. With at most six digits, 999999 times 1000 is
        /// 999,999,000, which stays below the uint limit in the save conversion.
        /// </summary>
        public const int TOTAL_LENGTH = 6;
        public const int CURRENT_LENGTH = 1;

        /// <summary>
        /// With both bounds at 0, the channel value range admits only the single digit "0".
        /// </summary>
        private const int MAX_CURRENT_VALUE = 0;
        private const int MIN_CURRENT_VALUE = 0;
        private const int MIN_PAN_VALUE = 0;
        #endregion

        #region Private Variables
        /// <summary>
        /// The keypad the handlers work on. The keyboard field below backs the bound Keyboard
        /// property and is set to this same instance in the constructor.
        /// </summary>
        private NumPadViewModel numPadViewModel;
        private NumPadViewModel keyboard;
        #endregion

        #region Private Fields

        private IIxladexRollerMaintenanceDetailsModel _model;
        #endregion

        #region Constructor
        public IxladexRollerMaintenanceDetailsUpdateViewModel(IIxladexRollerMaintenanceDetailsModel model)
        {
            if (model != null)
            {
                _model = model;
            }

            // The parameter settings depend on _model.FieldToEdit, so the model must already be
            // assigned at this point.
            Parameter parmSettings = DetermineParameterSettings();

            Keyboard = CreateKeyboard(parmSettings);            
        }

        #endregion

        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
            // Creates the keypad only on the first call. Later calls return the same instance and
            // ignore their parameter.
            if(numPadViewModel == null)
            {
                numPadViewModel = new NumPadViewModel(parameter, Thread.CurrentThread.CurrentUICulture.ToString());
                numPadViewModel.ButtonPressed += ButtonPressed;
                numPadViewModel.InitKeys();
            }
            return numPadViewModel;
        }

        public NumPadViewModel Keyboard
        {
            get { return keyboard; }
            set
            {
                keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }

        private Parameter DetermineParameterSettings()
        {
            //Create the parameter settings
            Parameter paramSettings = new Parameter();

            // When FieldToEdit matches neither case, the parameter keeps its default settings.
            if (_model.FieldToEdit == EnumIxladexMaintenanceType.PanDistance)
            {   //Calculation ensures highest resolution 
                uint displayDistance = _model.IxladexRollerMaintenanceDetails.TotalMaintenanceDistance;
                uint panCalculationMeters = displayDistance * 5;
                // Integer division truncates: a stored 1234 becomes 6170 and then 6.
                uint panCalculationKms = panCalculationMeters / 1000;

                paramSettings.DefaultContent = panCalculationKms.ToString(CultureInfo.InvariantCulture);
                // Only this branch fills ParamContent; the ChanOffset branch sets DefaultContent
                // alone.
                paramSettings.ParamContent = panCalculationKms.ToString(CultureInfo.InvariantCulture);
                paramSettings.ParamIdentifier = WPResources.TotalMaintenanceDistance;
                paramSettings.MinParamLength = MIN_PAN_VALUE;
                paramSettings.MaxParamLength = TOTAL_LENGTH;
                paramSettings.DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Alphanumeric;
                
            }
            else if (_model.FieldToEdit == EnumIxladexMaintenanceType.ChanOffset)
            {
                uint displayValue = _model.IxladexRollerMaintenanceDetails.CurrentMaintenance;
                uint currentCalculation = displayValue * 5;
                // Same conversion as the pan branch: a stored 300 gives 1500 and then 1.
                uint currentCalculationMeters = currentCalculation / 1000;

                paramSettings.DefaultContent = currentCalculationMeters.ToString(CultureInfo.InvariantCulture);
                paramSettings.ParamIdentifier = WPResources.CurrentMaintenanceDistance;
                paramSettings.MinParamLength = MIN_CURRENT_VALUE;
                paramSettings.MaxParamLength = CURRENT_LENGTH;
                paramSettings.DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.Alphanumeric;
            }

            return paramSettings;
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            // Assumes every sender is an ActionButton; the cast throws otherwise.
            var btn = (ActionButton)sender;

            //Delete
            if (btn.Action == BtnAction.Backspace)
            {              
                // Backspace is handled by its own if, separate from the Cancel/Enter chain below,
                // which it never matches.
                numPadViewModel.Delete();
            }

            //Cancel
            if (btn.Action == BtnAction.Cancelkbd)
            {             
                // Next is enabled so the auto-advance message can move on. The result of Cancel is
                // not used, and nothing has been written to the model.
                CanNext = true;
                Cancel();
                EA.Publish(new AutoAdvanceWizardMessage());
            }
            //Enter
            else if(btn.Action == BtnAction.Enter)
            {       
                //Get the panning distance in meters, not kilometres
                if (_model.FieldToEdit == EnumIxladexMaintenanceType.PanDistance)
                {
                    // Empty or non-numeric input gets the same message as an invalid length.
                    uint panInput;
                    // If TryParse fails, for example on empty input, the length check is skipped
                    // and the error branch runs.
                    if (uint.TryParse(numPadViewModel.OutputContent, out panInput) && ValidateTotalMaintenance(numPadViewModel.OutputContent))
                    {
                        var panCalculationMeters = panInput * 1000;
                        // Reverses the display conversion: typing 6 gives 6000 and then 1200. A
                        // stored 1234, shown as 6 and re-entered unchanged, is therefore saved as
                        // 1200.
                        uint panCalculationDistance = panCalculationMeters / 5;
                        // The current maintenance value is passed back unchanged, so only the
                        // distance changes.
                        _model.SetMaintenanceDetails(panCalculationDistance, _model.IxladexRollerMaintenanceDetails.CurrentMaintenance);                       
                        //Inform the wizard
                        EA.Publish(new SubWizardDoneMessage());
                    }
                    else
                    {
                        //The content is not a number or its length is invalid
                        numPadViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, TOTAL_LENGTH);
                    }
                } 
                else if (_model.FieldToEdit == EnumIxladexMaintenanceType.ChanOffset)
                {
                    // Length is checked before parsing, so anything other than exactly one
                    // character gets the length message.
                    if (ValidateCurrentMaintenance(numPadViewModel.OutputContent))
                    {
                        byte chanValue;
                        // Parsed as hexadecimal, so "A" gives 10.
                        if (!byte.TryParse(numPadViewModel.OutputContent, NumberStyles.HexNumber, CultureInfo.InvariantCulture, out chanValue))
                        {
                            numPadViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeMoreThanParam, MAX_CURRENT_VALUE.ToString("X2"));
                        }
                        else if (ValidateCurrentmaintenanceValue(chanValue))
                        {
                            // The total distance is passed back unchanged, so only the current
                            // value changes.
                            _model.SetMaintenanceDetails(_model.IxladexRollerMaintenanceDetails.TotalMaintenanceDistance, uint.Parse(numPadViewModel.OutputContent));
                            //Inform the wizard
                            EA.Publish(new SubWizardDoneMessage());
                        }                           
                        else
                        {
                            DisplayChanValueError(chanValue);
                        }
                    }
                    else
                    {
                        //The content length is invalid
                        numPadViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, CURRENT_LENGTH);
                    }                    
                }                
            }
        }


        /// <summary>
        /// Picks the message for the bound the value broke. A value inside the range leaves any
        /// earlier message as it is.
        /// </summary>
        private void DisplayChanValueError(byte value)
        {
            //Maintenance value too small
            if(value < MIN_CURRENT_VALUE)
            {
                numPadViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeLessThanParam, MIN_CURRENT_VALUE.ToString("X2")); 
            }
            //Maintenance value too large
            else if(value > MAX_CURRENT_VALUE)
            {
                numPadViewModel.ErrorMessage = string.Format(WPResources.WPInputCannotBeMoreThanParam, MAX_CURRENT_VALUE.ToString("X2")); 
            }
        }

        private static bool ValidateTotalMaintenance(string existingValue)
        {
            // Checks only an upper bound: any length up to six passes.
            return existingValue.Length <= TOTAL_LENGTH;
        }

        private static bool ValidateCurrentMaintenance(string existingValue)
        {
            return existingValue.Length == CURRENT_LENGTH;
        }

        private static bool ValidateCurrentmaintenanceValue(byte chanVal)
        {
            // Inclusive at both ends.
            return chanVal >= MIN_CURRENT_VALUE && chanVal <= MAX_CURRENT_VALUE;
        }
    }
}
