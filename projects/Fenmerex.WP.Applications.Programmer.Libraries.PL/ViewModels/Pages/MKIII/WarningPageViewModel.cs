using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// This is the warning page, that is invoked via a message from another page.
    ///  When save is pressed, the messagebus is notified of a sub wizard complete action followed by the save action of the calling page.
    /// </summary>
    public sealed class WarningPageViewModel : PageViewModel
    {
        private readonly Action<string> savePressedAction;

        public WarningPageViewModel(ParameterEx model)
        {
            // The calling page supplies the title, the value to save and the warning text through
            // ParameterEx.
            this.Description = model.PageTitle;
            CanNext = false;
            Warning = new WarningControlViewModel(model.ParamContent, model.WarningMessage);
            Warning.SavePressed += WarningControl_SavePressed;
            Warning.DoNotSavePressed += WarningControl_DoNotSavePressed;

            // EnterPressed doubles as the save callback and is required, since it is invoked
            // without a null check.
            savePressedAction = model.EnterPressed;
        }

        #region Private Methods
        private void WarningControl_SavePressed(string newValue)
        {
            // The sub-wizard is closed before the save callback runs, as on the keyboard page.
            EA.Publish(new SubWizardDoneMessage());
            savePressedAction(newValue);
        }
        private void WarningControl_DoNotSavePressed(string newValue)
        {
            // Discarding only closes the sub-wizard; the value is dropped.
            EA.Publish(new SubWizardDoneMessage());
        }
        #endregion

        public override void Populate()
        {
            EA.Publish<WizardContentBusyIndicatorMessage>(new WizardContentBusyIndicatorMessage(false, null, false));
        }

        public WarningControlViewModel Warning { get; set; }
    }
}
