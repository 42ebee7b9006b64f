/*
 * Presents a numeric keypad page that collects a correction factor, stores it on the shared
 * rolling-road taximeter model and then hands control to the next wizard that the model names. The
 * constructor builds the keypad once and subscribes to its Enter and Escape events. On Enter, the
 * typed text is parsed with the current culture; a parsed value is written to the model before
 * chaining on, while unparsable text raises the validation-error flag for the view. Escape ends
 * the whole wizard by publishing a finished message. Next stays disabled until a value has been
 * accepted.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Linq.Expressions;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Utils = Fenmerex.WP.Resources.Utils;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public sealed class CorrectionFactorViewModel : PageViewModel
    {
        private KeyboardShellViewModel _numberPadVm;
        /// <summary>
        /// Shared model that receives the factor and supplies the name of the wizard to launch
        /// next.
        /// </summary>
        private readonly IFenmerexRollingRoadTaximeterChoiceModel _model;
        private bool _showValidationError = false;

        public CorrectionFactorViewModel(IFenmerexRollingRoadTaximeterChoiceModel model)
        {
            Trace.WriteLine("CorrectionFactorViewModel");
            _model = model;
            Description = WPResources.WPEnterCorrectionFactor;

            // Disallow the "Next" button until a value is entered
            CanNext = false;

            // Make the keyboard that will go into the NumberPadVm
            NumberPadVm = MakeKeyboard();
        }

        /// <summary>
        /// Enables Next, then asks the model to start the wizard whose name it holds, passing the
        /// model itself so the next wizard works on the same data.
        /// </summary>
        private void ChainToNextWizard()
        {
            CanNext = true;
            Trace.WriteLine("ChainToNextWizard :" + _model.NextWizardAttrName);
            _model.LaunchNextWizard(_model.NextWizardAttrName, _model);
        }

        // This entire class is now just for 1 single keyboard.
        public KeyboardShellViewModel NumberPadVm
        {
            get { return _numberPadVm; }
            set
            {
                _numberPadVm = value;
                NotifyOfPropertyChange(() => ShowValidationError);
            }
        }

        public bool ShowValidationError
        {
            get { return _showValidationError; }
            set
            {
                _showValidationError = value;
                NotifyOfPropertyChange(() => ShowValidationError);
            }
        }

        // Sets up and configures the single KeyboardShellViewModel
        private KeyboardShellViewModel MakeKeyboard()
        {
            // The keypad is given a double range of -5.0 to 5.0, a length of 3 to 4 characters and
            // a starting text of "0.0".
            var param = new Parameter
            {
                DataType = KeyboardDataType.Double,
                ParamIdentifier = WPResources.CorrectionFactor,
                MinParamLength = 3,
                MaxParamLength = 4,
                MaxParamValue = 5.0,
                MinParamValue = -5.0,
                ParameterType = KeyboardInputType.NumPad,
                DefaultContent = "0.0"
            };

            // Uses the same current culture that KeyboardEnterPressed parses with.
            var vm = new KeyboardShellViewModel(KeyboardInputType.NumPad, param, Utils.CurrentCulture.Name);
            vm.EnterPressed += KeyboardEnterPressed;
            vm.EscapePressed += KeyboardEscapePressed;

            return vm;
        }

        /// <summary>
        /// Escape abandons entry: Finish is allowed and the wizard is told it is finished, leaving
        /// the model's factor unchanged.
        /// </summary>
        private void KeyboardEscapePressed(object sender, EventArgs e)
        {
            CanFinish = true;
            EA.Publish(new WizardFinishedMessage());
        }

        // Handles the Enter press of the keyboard
        private void KeyboardEnterPressed(string outputcontent)
        {
            double outputValue;
            // NumberStyles.Any allows signs, separators and surrounding spaces; for example, under
            // a culture with a comma decimal such as de-DE, "1,5" parses to 1.5.
            if (double.TryParse(outputcontent, NumberStyles.Any, Utils.CurrentCulture, out outputValue))
            {
                if (ValidateCorrectionFactor(outputValue))
                {
                    _model.LFactorCorrectionFactor = outputValue;
                    ChainToNextWizard();
                }
            }
            else
            {
                // Only a parse failure sets this flag, and no code here clears it again.
                ShowValidationError = true;
            }
        }

        private bool ValidateCorrectionFactor(double value)
        {
            return true;
        }

        /// <summary>
        /// Clears the wizard's busy indicator once the view has loaded.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
        }
    }
}
