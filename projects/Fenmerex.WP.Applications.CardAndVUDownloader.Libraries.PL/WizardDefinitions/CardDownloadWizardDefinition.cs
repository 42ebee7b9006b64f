/*
 * Sub-wizard for a card download, built over an ICardDownloadModel passed to the base. It has one
 * page, CardDownloadResultViewModel, which runs the download and validation when populated. Error
 * description messages are written to the debug output.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions
{
    public class CardDownloadWizardDefinition : SubWizardDefinitionBase<ICardDownloadModel>, ICardDownloadWizardDefinition,
         IHandle<ErrorDescriptionMessage>
    {
        /// <summary>
        /// Only forwards the model to the base; the constructor subscribes to nothing on the event
        /// aggregator.
        /// </summary>
        public CardDownloadWizardDefinition(ICardDownloadModel model)
            : base(model)
        {

        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .EndsWithPageOfType<CardDownloadResultViewModel>()
                    .WithDescription(WPResources.CardDownloadResult);
        }

        /// <summary>
        /// Same logging as the main definition's handler. The output exists only in builds with
        /// DEBUG defined, and nothing is rethrown.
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
    }
}
