/*
 * Adds the product upgrade wizard to the shared Unity container once MEF has composed this
 * exported part. It maps the default wizard definition, registers a catalog of the business logic
 * library, and then resolves every part exported under the same notification contract.
 */
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using MefContrib.Integration.Unity;
using Unity;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using static Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.PL.WizardDefinitions
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();

            // The result is discarded. This call must follow BuildContainer so that the newly
            // registered catalog is already in place when the parts are resolved.
            Get<System.Collections.Generic.IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        private static void BuildContainer()
        {
            IUnityContainer unityContainer = Get<IUnityContainer>();

            // Because no lifetime is given, Unity builds a new definition on each resolve.
            unityContainer.RegisterType<IDefaultWizardDefinition, ProductUpgradeWizardDefinition>();

            // The catalog is scoped to the application folder, so the business logic library
            // must sit beside the executable, whatever the working directory is.
            DirectoryCatalog catalog = new DirectoryCatalog(System.AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.dll");

            unityContainer.RegisterCatalog(catalog);
        }
    }
}
