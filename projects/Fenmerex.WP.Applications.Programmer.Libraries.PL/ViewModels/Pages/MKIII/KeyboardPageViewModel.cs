using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// This is the keyboard page, that is invoked via a message from another, e.g. Summary Page.
    ///  When enter/enter is pressed, the messagebus is notified of a sub wizard complete action followed by updating the parameter via the BL model, published via messages
    ///  The Edit Tachograph Settings, Summary Page is the calling page, with the relevant subscriber.
    /// </summary>
    public sealed class KeyboardPageViewModel : PageViewModel
    {
        /// <summary>
        /// Owns the keyboard control; its Enter and Escape events are routed to the calling page's
        /// callbacks.
        /// </summary>
        private readonly KeyboardShellViewModel keyboard;
        private readonly Action<string> enterPressedAction;
        private readonly EventHandler escapePressedAction;

        public KeyboardPageViewModel(ParameterEx model)
        {
            enterPressedAction = model.EnterPressed;
            escapePressedAction = model.EscapePressed;
            // Next stays disabled; the page closes only through Enter or Escape.
            CanNext = false;
            keyboard = CreateKeyboard(model);
        }

        public KeyboardShellViewModel Keyboard
        {
            get
            {
                return keyboard;
            }
        }

        public override void Populate()
        { }

        private KeyboardShellViewModel CreateKeyboard(ParameterEx parameter)
        {
            KeyboardShellViewModel keyboard = new KeyboardShellViewModel(parameter.KeyboardType, parameter, parameter.CultureCode);
            keyboard.EnterPressed += EnterPressed;
            keyboard.EscapePressed += EscapePressed;

            return keyboard;
        }

        private void EscapePressed(object sender, EventArgs e)
        {
            // EscapePressed is optional on ParameterEx, so it is invoked only when set.
            if(escapePressedAction != null)
                escapePressedAction.Invoke(sender,e);
            EA.Publish(new SubWizardDoneMessage());
        }

        private void EnterPressed(string newContent)
        {
            // The sub-wizard is closed before the caller's callback runs, so the caller sees its
            // own page reactivated around the callback.
            EA.Publish(new SubWizardDoneMessage());
            if (enterPressedAction != null)
                enterPressedAction.Invoke(newContent);
        }
    }
}
