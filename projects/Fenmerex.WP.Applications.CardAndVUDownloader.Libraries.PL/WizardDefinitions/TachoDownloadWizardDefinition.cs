/*
 * Tacho download wizard created with the definition it follows. It resolves an IVUDownloadModel
 * from IoC and shows a configuration page, then a result page, over that model. While it runs, it
 * opens a keypad sub-wizard on request and resumes itself when any sub-wizard reports done. The
 * nested KeypadSubWizardDefintion wraps a ParameterEx model, takes its help section from that
 * model and shows a single keyboard page.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions
{
    public class TachoDownloadWizardDefinition : ChainableWizardDefinitionBase<ITachoDownloadChainNextWizardMessage>, ITachoDownloadWizardDefinition,
         IHandle<ErrorDescriptionMessage>,
         IHandleSubWizard<InvokeKeyboardSubWizardMessage>,
         IHandle<ISubWizardDoneMessage>
    {
        /// <summary>
        /// The previous definition is only handed to the chainable base; the constructor does
        /// nothing else.
        /// </summary>
        public TachoDownloadWizardDefinition(WizardDefinitionBase previousDefinition)
            : base(previousDefinition)
        {

        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            // The model is resolved here and passed to WithModelOfType as an instance, unlike the
            // type-only form used by CardAndVUDownloaderWizardDefinition.
            var vuDownloadModel = Caliburn.Micro.IoC.Get<IVUDownloadModel>();

            return MakeWizard()
                .WithModelOfType<IVUDownloadModel>(vuDownloadModel)
                    .AddPageOfType<TachoDownloadConfigViewModel>()
                        .WithDescription(Resources.Properties.WPResources.TachoDownloadConfig)
                    .EndsWithPageOfType<TachoDownloadResultViewModel>()
                        .WithDescription(WPResources.TachoDownloadResult);
        }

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

        public Task HandleAsync(InvokeKeyboardSubWizardMessage message, CancellationToken cancellationToken)
        {
            // Received through IHandleSubWizard; opens the keypad sub-wizard with this definition
            // as parent.
            InvokeSubWizard<KeypadSubWizardDefintion>(this, message);
            return Task.CompletedTask;
        }

        //Handle the response from the subwizard
        public Task HandleAsync(ISubWizardDoneMessage message, CancellationToken cancellationToken)
        {
            // Any ISubWizardDoneMessage resumes this wizard. The message contents are not
            // inspected, so no keypad result is read here.
            ResumeMainWizard();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Nested inside the tacho definition and named in the keypad handler above. Its
        /// ParameterEx model supplies the help section.
        /// </summary>
        public class KeypadSubWizardDefintion : SubWizardDefinitionBase<ParameterEx>
        {
            public KeypadSubWizardDefintion(ParameterEx model)
                : base(model)
            {
                // The integer is cast straight to the help-section enum. C# does not check such
                // casts, so a number with no named member is kept as it is.
                HelpFileSection = (Common.XCut.Enum.EnumHelpFileSection)model.IntEnumHelpFileSection;
            }

            protected override IList<Lazy<IPageViewModel>> InitialisePages()
            {
                // One keyboard page with an empty description.
                return MakeWizard().EndsWithPageOfType<KeyboardPageViewModel>().WithDescription(string.Empty);
            }
        }
    }
}
