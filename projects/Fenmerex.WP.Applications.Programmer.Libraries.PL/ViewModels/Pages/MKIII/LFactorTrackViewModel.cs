/*
 * Collects a track L-factor value from an on-screen numeric keypad and stores it on the shared
 * taximeter choice model. The constructor builds the keypad once through CreateKeyboard, wires its
 * button and key events to this page, and disables both wizard navigation directions. Pressing
 * Enter parses the keypad text. A value that parses is written to LFactorTrackValue, Next is
 * enabled, and the model launches the wizard named by its NextWizardAttrName. Escape publishes a
 * message that returns to the previous wizard, and Delete removes input through the keypad.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Diagnostics;
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class LFactorTrackViewModel : KeyPadPageViewModel
    {
        private readonly IFenmerexRollingRoadTaximeterChoiceModel _model;
        private NumPadViewModel numPadViewModel;
        private ActionButton escapeBtn;
        private NumPadViewModel keyboard;

        protected string LFactorLanguageModel { get; set; }

        public LFactorTrackViewModel(IFenmerexRollingRoadTaximeterChoiceModel model)
        {
            escapeBtn = new ActionButton { Action = BtnAction.Escape, IsEnabled = false }; 
            _model = model;
            LFactorLanguageModel = "en-GB"; //Always Enter mm in English Units
            Description = WPResources.PleaseEnterLfactorTrack;
            // The keypad accepts a float of at most 4 characters, and its value bounds are 1500 to
            // 5000; these limits are handed to the keypad and are not checked again in
            // EnterPressed.
            var parameter = new Parameter
            {
                ParamContent = string.Empty,
                ParamIdentifier = WPResources.LFactorTrack,
                MinParamLength = 0,
                MaxParamLength = (ushort)4,
                MaxParamValue = 5000, //Mantis 4381
                MinParamValue = 1500,  //Mantis 4381
                DataType = KeyboardDataType.Float
            };

            Keyboard = CreateKeyboard(parameter);
            Keyboard.LeftButtonList[0].IsEnabled = false;  

            // Both directions start disabled, and CanNext only becomes true in ChainToNextWizard
            // after a value has parsed, so the user cannot advance without a valid entry.
            CanPrevious = false; 
            CanNext = false;  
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

        /// <summary>
        /// Later calls return the cached keypad and ignore the parameter argument, so the handlers
        /// are attached only once; subscribing again would make each press run twice.
        /// </summary>
        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
            if (numPadViewModel == null)
            {
                numPadViewModel = new NumPadViewModel(parameter, LFactorLanguageModel);
                numPadViewModel.ButtonPressed += ButtonPressed;
                numPadViewModel.KeyPressed += KeyPressed;
                numPadViewModel.InitKeys();
            }
            return numPadViewModel;
        }
     
        /// <summary>
        /// The actions are tested one after another, and any action other than Delete, Enter or
        /// Escape does nothing here.
        /// </summary>
        protected override void ButtonPressed(object sender, ButtonEventArgs e)
        {
            ActionButton btn = (ActionButton)sender;
            if (btn.Action == BtnAction.Delete)
                numPadViewModel.Delete();

            if (btn.Action == BtnAction.Enter)
                EnterPressed();

            if (btn.Action == BtnAction.Escape)
            {
                //Return to the previous wizard automatically
                Trace.WriteLine("[Test] - Escape");
                EA.Publish(new AutoPreviousWizardMessage());
            }
        }

        /// <summary>
        /// Single key presses need no handling, because the value is read only when Enter is
        /// pressed.
        /// </summary>
        protected override void KeyPressed(object sender, EventArgs e)
        {
        }

        void EnterPressed()
        {
            Trace.WriteLine("outputcontent :" + numPadViewModel.OutputContent);
            Trace.WriteLine("parsedValue :" + numPadViewModel.Parameter?.ToString());           

            // The keypad's decimal key types the current culture's separator, so the value is
            // parsed in that culture; text that does not parse is not accepted.
            double value;
            if (!double.TryParse(numPadViewModel.OutputContent, out value))
                return;
            // Example: keypad text 2500 is stored as 2500.0 and the next wizard is launched. Empty
            // text fails to parse and leaves the model and CanNext unchanged.
            _model.LFactorTrackValue = value; 

            ChainToNextWizard();
        }

        private void ChainToNextWizard()
        {
            CanNext = true;
            Trace.WriteLine("ChainToNextWizard :" + _model.NextWizardAttrName);
            // The model itself is passed to the next wizard, so the value just stored goes with
            // it.
            _model.LaunchNextWizard(_model.NextWizardAttrName, _model);
        }

    }
}
