/*
 * Top-level wizard for the downloader. It shows the single landing page, backed by
 * ICardAndVUDownloaderModel, and listens on the event aggregator for that page's button messages.
 * Card download and file validation requests each open their own sub-wizard with this definition
 * as parent. Error description messages are written to the debug output. It is created with no
 * previous definition, and its chain message type is ITachoDownloadChainNextWizardMessage.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions
{
    public class CardAndVUDownloaderWizardDefinition : ChainableWizardDefinitionBase<ITachoDownloadChainNextWizardMessage>,
        Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions.IDefaultWizardDefinition,
        IHandle<InvokeCardDownloadSubWizardMessage>, IHandle<InvokeFileValidationSubWizardMessage>, IHandle<ErrorDescriptionMessage>
    {
        /// <summary>
        /// Passing null gives this definition no previous wizard. Subscribing in the constructor is
        /// what lets the HandleAsync methods below receive the messages published by
        /// CardAndVUDownloaderViewModel.
        /// </summary>
        public CardAndVUDownloaderWizardDefinition()
            : base(null)
        {
            EA.Subscribe(this);
            HelpFileSection = Common.XCut.Enum.EnumHelpFileSection.ES_HELP_SUBJECT_CARD_VU_DOWNLOADER;
        }

        /// <summary>
        /// Only the landing page is defined, added as the ending page, so further steps come from
        /// sub-wizards or other wizards.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                    .WithModelOfType<ICardAndVUDownloaderModel>()
                        .EndsWithPageOfType<CardAndVUDownloaderViewModel>()
                            .WithDescription(Resources.Properties.WPResources.CardAndVUDownloader);
        }

        /// <summary>
        /// Debug.WriteLine calls are compiled only when DEBUG is defined. In other builds this
        /// handler just returns a completed task.
        /// </summary>
        public Task HandleAsync(ErrorDescriptionMessage message, CancellationToken cancellationToken)
        {
            Debug.WriteLine("==================================");
            Debug.WriteLine("Error Description Message Caught: ");
            Debug.WriteLine(message.ExceptionMessage);
            Debug.WriteLine(message.ExceptionInnerMessage);
            Debug.WriteLine(message.ExceptionStackTrace);
            Debug.WriteLine("==================================");
            return Task.CompletedTask;
        }
        /// <summary>
        /// Trace output is kept only when TRACE is defined. The sub-wizard is invoked
        /// synchronously, so the task is already complete when the method returns.
        /// </summary>
        public Task HandleAsync(InvokeCardDownloadSubWizardMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("In handle InvokeCardDownloadSubWizardMessage");
            InvokeSubWizard<CardDownloadWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
        /// <summary>
        /// Same pattern as the card download handler, but it opens FileValidationWizardDefinition.
        /// </summary>
        public Task HandleAsync(InvokeFileValidationSubWizardMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("In handle InvokeFileValidationSubWizardMessage");
            InvokeSubWizard<FileValidationWizardDefinition>(this, message);
            return Task.CompletedTask;
        }
    }
}
