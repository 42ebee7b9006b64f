/*
 * Wraps a dialog page view model in a DialogShellViewModel and shows it modally as soon as the
 * page's view loads. Depending on the dialog result and the closeWizardOnOK flag, it then either
 * enables Next and asks the wizard to auto-advance, or asks the wizard to close. Populate,
 * UpdateModel and Validate are passed to the wrapped dialog shell.
 */
using System;
using System.ComponentModel;
using System.Linq.Expressions;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Dialogs;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public sealed class PageDialogLauncherViewModel : PageViewModel, IPageDialogLauncherViewModel, INotifyPropertyChanged
    {
        private readonly DialogShellViewModel dialogVm;
        /// <summary>
        /// When true, even an OK result closes the wizard instead of advancing.
        /// </summary>
        private readonly bool closeWizardOnOK;

        public PageDialogLauncherViewModel(IDialogPageViewModel dialogVm, bool closeWizardOnOK)
        {
            this.dialogVm = new DialogShellViewModel(dialogVm);
            this.closeWizardOnOK = closeWizardOnOK;
            // Next stays disabled unless the dialog returns OK while closeWizardOnOK is false.
            CanNext = false;
        }

        /// <summary>
        /// By default, an OK result closes the wizard.
        /// </summary>
        public PageDialogLauncherViewModel(IDialogPageViewModel dialogVm) : this(dialogVm, true)
        {

        }

        protected override async void OnViewLoaded(object view)
        {
            var result = await WM.ShowDialogAsync(dialogVm);
            // The result is a nullable bool; the dialog's Result text is shown only for true and a
            // non-null Result.
            if (result == true && dialogVm.Result != null)
            {
                MessageBox.Show(dialogVm.Result.ToString());
            }

            // Cases: OK with closeWizardOnOK false enables Next and advances; OK with the flag
            // true, false, or null all publish CloseWizardMessage.
            if (result == true && !closeWizardOnOK)
            {
                CanNext = true;
                EA.Publish(new AutoAdvanceWizardMessage());
            }
            else
            {
                EA.Publish(new CloseWizardMessage());
            }
        }
        public override void Populate()
        {
            dialogVm.Populate();
        }

        public override void UpdateModel()
        {
            dialogVm.UpdateModel();
        }

        public override bool Validate()
        {
            return dialogVm.Validate();
        }
    }
}
