/*
 * Wizard page that shows a full keyboard for a ParameterEx and closes the sub-wizard when the user
 * confirms or cancels. The constructor stores the model's Enter and Escape callbacks, then builds
 * the keyboard, whose events come back here. Both handlers publish SubWizardDoneMessage. Escape
 * runs its callback before publishing, while Enter publishes first and then passes on the typed
 * text.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Controls.KeyboardControl.PL.ViewModels;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Common.Helpers.CaliburnMicroExtensions;

    public sealed class KeyboardPageViewModel : PageViewModel
    {
        private readonly KeyboardShellViewModel keyboard;

        private readonly Action<string> enterPressedAction;

        private readonly EventHandler escapePressedAction;

        public KeyboardPageViewModel(ParameterEx model)
        {
            this.enterPressedAction = model.EnterPressed;
            this.escapePressedAction = model.EscapePressed;

            // Next is disabled here and never re-enabled in this class; the keyboard's Enter and
            // Escape handlers end the sub-wizard instead.
            this.CanNext = false;
            this.keyboard = this.CreateKeyboard(model);
        }

        public KeyboardShellViewModel Keyboard { get { return this.keyboard; } }

        /// <summary>
        /// There is nothing to load, because the constructor fully builds the keyboard.
        /// </summary>
        public override void Populate()
        {
        }

        private KeyboardShellViewModel CreateKeyboard(ParameterEx parameter)
        {
            KeyboardShellViewModel kb = new KeyboardShellViewModel(parameter.KeyboardType, parameter, parameter.CultureCode);
            kb.EnterPressed += this.EnterPressed;
            kb.EscapePressed += this.EscapePressed;

            return kb;
        }

        private void EscapePressed(object sender, EventArgs e)
        {
            this.escapePressedAction?.Invoke(sender, e);
            EA.Publish(new SubWizardDoneMessage());
        }

        private void EnterPressed(string newContent)
        {
            EA.Publish(new SubWizardDoneMessage());
            this.enterPressedAction?.Invoke(newContent);
        }
    }
}
