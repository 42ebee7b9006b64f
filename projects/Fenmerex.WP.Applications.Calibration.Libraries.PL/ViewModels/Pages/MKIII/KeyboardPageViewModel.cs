using System;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Hosts the on-screen keyboard as a sub-wizard page. It hands Enter and Escape results back to
    /// the delegates from ParameterEx.
    /// </summary>
    public sealed class KeyboardPageViewModel:PageViewModel
    {
        #region Private Members
        private readonly KeyboardShellViewModel _keyboard;
        private readonly Action<string> _enterPressedAction;
        private readonly EventHandler _escapePressedAction;
        #endregion

        #region CTOR/CC/IC
        public KeyboardPageViewModel(ParameterEx model)
        {
  
            //Save the delegates for Enter and escape, the calling code is responsible for these
            _enterPressedAction = model.EnterPressed;
            _escapePressedAction = model.EscapePressed;

            //Don't allow the Next button for this page to be enabled. The Enter key on the keyboard will perform that task
            CanNext = false;

            //Create the keyboard, which basically just sets keyboard type and its initial content
            _keyboard = CreateKeyboard(model);
        }
        #endregion

        #region Properties
        /// <summary>
        /// Get an object exposing all of the properties of the Keyboard
        /// </summary>
        public KeyboardShellViewModel Keyboard
        {
            get { return _keyboard; }
        }
        #endregion


        #region Private Events Handler
        /// <summary>
        /// Simply create the keyboard abd subscribe to its events
        /// </summary>
        /// <returns>a fully configured KeyboardShellViewModel</returns>
        private KeyboardShellViewModel CreateKeyboard(ParameterEx parameter)
        {
            KeyboardShellViewModel keyboard = new KeyboardShellViewModel(parameter.KeyboardType, parameter, parameter.CultureCode);
            keyboard.EnterPressed += EnterPressed;
            keyboard.EscapePressed += EscapePressed;
            return keyboard;
        }

        /// <summary>
        /// Handles Escape being pressed. Calls the caller's escape handler and then
        /// tells the wizard that the keyboard sub-wizard is done
        /// </summary>
        private void EscapePressed(object sender, EventArgs e)
        {
            // The Escape delegate is optional. The sub-wizard is closed in either case.
            if (_escapePressedAction != null)
                _escapePressedAction(sender, e);
            EA.Publish(new SubWizardDoneMessage());
            
        }

        /// <summary>
        /// Handles Enter being pressed. Tells the wizard that the keyboard sub-wizard is done
        /// and then passes the entered content to the caller's enter handler
        /// </summary>
        private void EnterPressed(string newContent)
        {
            // The sub-wizard is closed before the caller's handler runs, so the caller's page is
            // already back when the text reaches it. A null Enter delegate means the text is
            // discarded.
            EA.Publish(new SubWizardDoneMessage());
            if (_enterPressedAction != null)
                _enterPressedAction(newContent);
        }
        #endregion
    }
}
