using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using Caliburn.Micro;
using Unity;
using Unity.Injection;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
#if NET
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
#else
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
#endif
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

#if NET
namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Plugins
#else
namespace Fenmerex.WP.Frameworks.ApplicationFramework.Plugins
#endif
{
    /// <summary>
    /// Exported as IPartImportsSatisfiedNotification so composition creates this part and calls
    /// OnImportsSatisfied, which is the startup hook.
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

            var contextObjects = IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
            EA.Subscribe(this);
        }

        private static void BuildContainer()
        {
            var unityContainer = IoC.Get<IUnityContainer>();
            // Only libraries in the application folder whose names end in WizardFramework.Plugins.dll
            // are scanned, so plugins must be copied there under that suffix.
#if NET
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "*WizardFrameworkNet6.Plugins.dll");
#else
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "*WizardFramework.Plugins.dll");
#endif
            var aggregateCatalog = new AggregateCatalog(catalog);

            unityContainer.RegisterType<IHelpDocumentationDataProvider, HelpDocumentationDataProvider>();
            // InjectionConstructor picks the constructor taking these two types in this order, and
            // each argument is resolved from the container.
            unityContainer.RegisterType<IHelpModel, HelpModel>(
                new InjectionConstructor(typeof(IAppEnvironmentDataProvider), typeof(IHelpDocumentationDataProvider))
            );
            unityContainer.RegisterType<IHelpWindowViewModel, HelpWindowViewModel>(
                new InjectionConstructor(typeof(IHelpModel), typeof(IHelpDocumentationDataProvider))
            );

            unityContainer.RegisterCatalog(aggregateCatalog, false);
        }

        public Task HandleAsync(HelpRequestMessage message, CancellationToken cancellationToken)
        {
            // The requested page reaches the dialog through the message passed under the
            // "pageDescription" key.
            return WM.ShowDialogAsync(IoC.Get<IHelpWindowViewModel>("pageDescription", message));
        }
    }
}
