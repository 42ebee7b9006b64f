/*
 * Registers ProgrammerWizardDefinition as the default wizard and defines it. MEF calls
 * OnImportsSatisfied on the exported PluginBootstrapper, which fetches the Unity container and
 * maps IDefaultWizardDefinition to ProgrammerWizardDefinition. That wizard is built with no
 * previous definition and shows three pages: calibration warning, tachograph selection and the
 * programming menu. It chains onward on IProgrammerMenuChainNextWizardMessage, and it calls
 * EA.Subscribe both when constructed and again after each Home.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using Unity;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Because the part is exported as IPartImportsSatisfiedNotification, the container
        /// registration runs once MEF has satisfied the part's imports.
        /// </summary>
        public void OnImportsSatisfied() => BuildContainer();

        private static void BuildContainer()
        {
            var container = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<Unity.IUnityContainer>();

            // The type is registered without a lifetime manager, so Unity's default transient
            // lifetime builds a new ProgrammerWizardDefinition on each resolve.
            container.RegisterType<IDefaultWizardDefinition, ProgrammerWizardDefinition>();
        }
    }

    public class ProgrammerWizardDefinition : ChainableWizardDefinitionBase<IProgrammerMenuChainNextWizardMessage>,
        IDefaultWizardDefinition, IHandle<ErrorDescriptionMessage>
    {
        public ProgrammerWizardDefinition() : base(null)
            => EA.Subscribe(this);
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                   .WithModelOfType<ITachoModel>()
                   .AddPageOfType<CalibrationWarningViewModel>().WithDescription(WPResources.Calibration)
                   .AddPageOfType<TachoSelectViewModel>().WithDescription(WPResources.TachographSelection)
                   .EndsWithPageOfType<TachoProgrammerMenuViewModel>().WithDescription(WPResources.TachographProgramming);
        }

        public override Tuple<IWizardDefinition, IPageViewModel> Home(bool homeButtonActionIsLastPageOfPreviousWizard, EnumWizardHomeChainAction enumWizardHomeChnAct)
        {
            // Subscribing after base.Home means this instance is subscribed when Home returns,
            // whatever base.Home did. The base result is passed back unchanged.
            var value = base.Home(homeButtonActionIsLastPageOfPreviousWizard, enumWizardHomeChnAct);
            EA.Subscribe(this);
            return value;
        }

        public Task HandleAsync(ErrorDescriptionMessage message, CancellationToken cancellationToken)
        {
            // Debug.WriteLine is conditional on the DEBUG symbol, so in release builds this
            // handler writes nothing and the error details go nowhere from here.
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
