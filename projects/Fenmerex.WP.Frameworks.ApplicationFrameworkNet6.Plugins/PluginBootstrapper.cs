using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Threading;
using System.Threading.Tasks;
using Caliburn.Micro;
using Unity;
using Unity.Injection;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Plugins
{
    /// <summary>
    /// The Net6 application framework's plug-in (the twin of part 025's): exported as
    /// IPartImportsSatisfiedNotification so composition creates it and calls OnImportsSatisfied, which registers
    /// the help types and the wizard framework's plug-ins in the application's Unity container.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper :
        IPartImportsSatisfiedNotification,
        IHandle<HelpRequestMessage>
    {
        public void OnImportsSatisfied()
        {
            // Registrations must exist before subscribing, since a help request resolves
            // IHelpWindowViewModel from the container.
            BuildContainer();

            // Resolving the exports composes the wizard framework's plug-ins, which register the shell.
            var contextObjects = IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
            EA.Subscribe(this);
        }

        private static void BuildContainer()
        {
            var unityContainer = IoC.Get<IUnityContainer>();
            // Only libraries in the working folder whose names end in WizardFrameworkNet6.Plugins.dll are scanned.
            var catalog = new DirectoryCatalog(Environment.CurrentDirectory, "*WizardFrameworkNet6.Plugins.dll");
            var aggregateCatalog = new AggregateCatalog(catalog);

            unityContainer.RegisterType<IHelpDocumentationDataProvider, HelpDocumentationDataProvider>();
            unityContainer.RegisterType<IHelpModel, HelpModel>(
                new InjectionConstructor(typeof(IAppEnvironmentDataProvider), typeof(IHelpDocumentationDataProvider))
            );
            unityContainer.RegisterType<IHelpWindowViewModel, HelpWindowViewModel>(
                new InjectionConstructor(typeof(IHelpModel), typeof(IHelpDocumentationDataProvider))
            );

            unityContainer.RegisterCatalog(aggregateCatalog, false);
        }

        public async Task HandleAsync(HelpRequestMessage message, CancellationToken cancellationToken)
        {
            // The requested page reaches the dialog through the message passed under the
            // "pageDescription" key.
            await WM.ShowDialogAsync(IoC.Get<IHelpWindowViewModel>("pageDescription", message));
        }
    }
}
