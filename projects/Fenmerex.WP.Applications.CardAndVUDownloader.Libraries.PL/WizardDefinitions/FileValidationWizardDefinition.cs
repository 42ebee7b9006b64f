/*
 * Sub-wizard for validating downloaded files, built over an IFileValidationModel given to the
 * base. Its one page is FileValidationViewModel, titled with the download validation text. Error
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
    public class FileValidationWizardDefinition : SubWizardDefinitionBase<IFileValidationModel>, IFileValidationWizardDefinition,
         IHandle<ErrorDescriptionMessage>
    {
        /// <summary>
        /// The model is only forwarded to the base; the constructor does nothing else.
        /// </summary>
        public FileValidationWizardDefinition(IFileValidationModel model)
            : base(model)
        {
        }

        /// <summary>
        /// A single page, added with EndsWithPageOfType and described with the download validation
        /// resource.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                    .EndsWithPageOfType<FileValidationViewModel>()
                        .WithDescription(WPResources.DownloadValidation);
        }

        /// <summary>
        /// Writes to debug output only; nothing is rethrown or shown to the user, and without DEBUG
        /// defined the calls are removed.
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
