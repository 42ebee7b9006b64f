/*
 * Dialog that tells the user a restart is needed and offers two choices: restart now or later. OK
 * asks the restart model to restart the device. Cancel publishes SubWizardDoneMessage, which ends
 * the sub-wizard without a restart.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using Caliburn.Micro;
    using Common.Helpers.CaliburnMicroExtensions;
    using Resources.Properties;
    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Dialogs;

    public class RestartDialogViewModel : DialogPageViewModel, IRestartDialogViewModel
    {
        private readonly ILanguage language;

        private string restartMessage;

        private readonly IRestartDialogModel restartDialogModel;

        public RestartDialogViewModel(ILanguageModel languageModel, IRestartDialogModel restartDialogModel)
        {
            this.language = languageModel.ReturnSelectedLanguage();
            this.restartDialogModel = restartDialogModel;
            // The dialog is fully configured in the constructor, so the message and both captions
            // are set before the dialog is first shown.
            this.ConfigurePage();
        }

        public string RestartMessage
        {
            get
            {
                return this.restartMessage;
            }

            set
            {
                this.restartMessage = value;
                this.NotifyOfPropertyChange(() => this.RestartMessage);
            }
        }

        private void ConfigurePage()
        {
            this.CanCancel = true;
            this.RestartMessage = WPResources.WPRestartRequired;
            this.ButtonCancelCaption = WPResources.WPRestartLater;
            this.ButtonOKCaption = WPResources.WPRestartNow;
        }

        public override void OK()
        {
            this.restartDialogModel.RestartDevice();
        }

        public override void Cancel()
        {
            EA.Publish(new SubWizardDoneMessage());
        }
    }
}
