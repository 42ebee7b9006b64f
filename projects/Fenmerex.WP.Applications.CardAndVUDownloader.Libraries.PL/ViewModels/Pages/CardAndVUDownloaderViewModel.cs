/*
 * Drives the landing page of the card and VU downloader. It fills four button captions and a
 * status line from resources. Each button press except clearing files becomes an event aggregator
 * message for the wizard definitions to act on; clearing files calls the injected model directly.
 * OnViewLoaded checks the EULA and, for the Operator account, device registration before the view
 * finishes loading. Cancel closes the whole wizard through a message instead of using the base
 * cancellation.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages
{
    public class CardAndVUDownloaderViewModel : PageViewModel, ICardAndVUDownloaderViewModel
    {
        /// <summary>
        /// The home button goes to the vehicle profile instead of going back. The model is kept
        /// only for ClearFiles.
        /// </summary>
        public CardAndVUDownloaderViewModel(ICardAndVUDownloaderModel model)
        {
            _model = model;
            HomeButtonAction = EnumHomeButtonAction.HOME_ACTION_VEHICLE_PROFILE;
            Description = WPResources.CardAndVUDownloader;
        }

        string cardDownloadText;
        public string CardDownloadText
        {
            get => cardDownloadText;
            set { cardDownloadText = value; NotifyOfPropertyChange(() => CardDownloadText); }
        }

        string tachoDownloadText;
        public string TachoDownloadText
        {
            get => tachoDownloadText;
            set { tachoDownloadText = value; NotifyOfPropertyChange(() => TachoDownloadText); }
        }

        string fileValidationText;
        public string FileValidationText
        {
            get => fileValidationText;
            set { fileValidationText = value; NotifyOfPropertyChange(() => FileValidationText); }
        }

        string clearFilesText;
        public string ClearFilesText
        {
            get => clearFilesText;
            set { clearFilesText = value; NotifyOfPropertyChange(() => ClearFilesText); }
        }

        string filesDeletedText;
        public string FilesDeletedText
        {
            get => filesDeletedText;
            set { filesDeletedText = value; NotifyOfPropertyChange(() => FilesDeletedText); }
        }

        ICardAndVUDownloaderModel _model;

        /// <summary>
        /// Captions are set again on every populate. FilesDeletedText is reset to empty so a status
        /// left by an earlier ClearFiles press does not show when the page is populated again.
        /// </summary>
        public override void Populate()
        {
            CardDownloadText = WPResources.CardDownload;
            TachoDownloadText = WPResources.TachoDownload;
            FileValidationText = WPResources.DownloadValidation;
            ClearFilesText = WPResources.ClearFiles;
            FilesDeletedText = string.Empty;

            base.Populate();
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            return base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Both checks run before base.OnViewLoaded, so a failing check throws out of the load and
        /// the base handling never runs. Registration is only required when the Windows user name
        /// is exactly "Operator"; every other account skips that check.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (!EULAValidation.AllowApplicationStart())
            {
                throw new SyleliaException("EULA validation failed", EnumErrorCode.SRE_E_COMMON_DEVICE_TAMPERED, new SyleliaAppExtendedExceptionInfo());
            }
            if (Environment.UserName == "Operator" && !RegistrationValidation.IsRegistered())
            {
                throw new SyleliaException("Device Registration not completed", EnumErrorCode.SRE_E_COMMON_DEVICE_NOT_REGISTERED, new SyleliaAppExtendedExceptionInfo());
            }

            base.OnViewLoaded(view);
            
        }

        /// <summary>
        /// Publishes CloseWizardMessage and returns false instead of calling base.Cancel, so
        /// closing is left to whatever handles that message.
        /// </summary>
        public override bool Cancel()
        {
            EA.Publish(new CloseWizardMessage());
            return false;
        }

        /// <summary>
        /// Handled by CardAndVUDownloaderWizardDefinition, which opens CardDownloadWizardDefinition
        /// as a sub-wizard.
        /// </summary>
        public void CardDownload()
        {
            EA.Publish(new InvokeCardDownloadSubWizardMessage());
        }

        /// <summary>
        /// Unlike the card and validation buttons, the target wizard type,
        /// TachoDownloadWizardDefinition, travels inside the message instead of being chosen by an
        /// explicit handler.
        /// </summary>
        public void TachoDownload()
        {
            EA.Publish(new TachoDownloadChainNextWizardMessage(typeof(TachoDownloadWizardDefinition), true));
        }

        /// <summary>
        /// Handled by CardAndVUDownloaderWizardDefinition, which opens
        /// FileValidationWizardDefinition as a sub-wizard.
        /// </summary>
        public void FileValidation()
        {
            EA.Publish(new InvokeFileValidationSubWizardMessage());
        }

        /// <summary>
        /// The model's boolean picks the status line: true shows the removed-all text and false
        /// shows the no-files text. Setting FilesDeletedText raises the change notification, so the
        /// view updates at once.
        /// </summary>
        public void ClearFiles()
        {
            if (_model.ClearFiles())
            {
                FilesDeletedText = WPResources.RemovedAllDownloadFiles;
            }
            else
            {
                FilesDeletedText = WPResources.NoFilesToDelete;
            }
        }
    }
}
