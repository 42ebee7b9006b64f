/*
 * Defines the field flash wizard as two pages: tachograph selection, then the field flash page. It
 * also subscribes itself to the shared event aggregator so it can log error description messages.
 * The generic base ties it to IFieldFlashChainNextWizardMessage for chaining.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Messages;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.PL.ViewModels.Pages;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.PL.WizardDefinitions
{
    public class FieldFlashWizardDefinition : ChainableWizardDefinitionBase<IFieldFlashChainNextWizardMessage>,
        IDefaultWizardDefinition,
        IHandle<ErrorDescriptionMessage>
    {
        public FieldFlashWizardDefinition() : base(null)
        {
            // Subscribing in the constructor is what routes ErrorDescriptionMessage instances to
            // HandleAsync.
            CaliburnMicroExtensions.EA.Subscribe(this);
            HelpFileSection = EnumHelpFileSection.FieldFlash;
        }

        /// <summary>
        /// The builder attaches an ITachoConnectModel and lists the pages in order, each with its
        /// display description; FieldFlashViewModel is the last page.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return 
                MakeWizard()
                .WithModelOfType<ITachoConnectModel>()
                .AddPageOfType<TachoSelectViewModel>()
                .WithDescription(WPResources.TachographSelection)
                .EndsWithPageOfType<FieldFlashViewModel>()
                .WithDescription(WPResources.FieldFlash);
        }

        /// <summary>
        /// Writes the exception message, inner message and stack trace between separator lines and
        /// completes synchronously. Debug.WriteLine calls are compiled only when DEBUG is defined,
        /// so in other builds this does nothing.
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
