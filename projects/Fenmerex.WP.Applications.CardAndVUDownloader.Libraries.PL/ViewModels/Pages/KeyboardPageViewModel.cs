/*
 * Hosts a keyboard control for a sub-wizard and passes its Enter and Escape events on to the
 * callbacks carried in the ParameterEx, closing the sub-wizard each time. The callbacks are copied
 * from the parameter at construction. The keyboard is built from the parameter's keyboard type,
 * the parameter itself and its culture code.
 */
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using System;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages
{
    public sealed class KeyboardPageViewModel : PageViewModel
    {
        private readonly KeyboardShellViewModel keyboard;
        private readonly Action<string> enterPressedAction;
        private readonly EventHandler escapePressedAction;

        public KeyboardPageViewModel(ParameterEx model)
            : base()
        {
            this.enterPressedAction = model.EnterPressed;
            this.escapePressedAction = model.EscapePressed;
            // The page has no next step; it ends through Enter or Escape.
            CanNext = false;
            keyboard = CreateKeyboard(model);
        }

        public KeyboardShellViewModel Keyboard
        {
            get { return keyboard; }
        }

        public override void Populate()
        {
        }

        private KeyboardShellViewModel CreateKeyboard(ParameterEx parameter)
        {
            var control = new KeyboardShellViewModel(parameter.KeyboardType, parameter, parameter.CultureCode);

            control.EnterPressed += EnterPressed;
            control.EscapePressed += EscapePressed;

            return control;
        }

        private void EscapePressed(object sender, EventArgs e)
        {
            // Escape runs the caller's callback before publishing the done message; Enter does the
            // reverse: it publishes the done message first and then passes the typed text on.
            if (this.escapePressedAction != null)
                this.escapePressedAction(sender, e);

            EA.Publish(new SubWizardDoneMessage());
        }

        private void EnterPressed(string newContent)
        {
            EA.Publish(new SubWizardDoneMessage());

            if (this.enterPressedAction != null)
                this.enterPressedAction(newContent);
        }
    }
}
