using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using MefContrib.Integration.Unity;
using Unity;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using static System.Environment;
using static Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.PL.WizardDefinitions
{
    /// <summary>
    /// Exported under the notification contract so the host finds this class and calls it when
    /// imports are satisfied.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();

            // Resolves every import-satisfied part after the catalog is registered, so parts
            // exported from the business logic library get created and run their own setup.
            Get<System.Collections.Generic.IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        private static void BuildContainer()
        {
            IUnityContainer unityContainer = Get<IUnityContainer>();

            unityContainer.RegisterType<IDefaultWizardDefinition, ProductUpgradeWizardDefinition>();

            // The catalog is scoped to the working folder at load time, so the business logic
            // library must sit in the process's current directory, not beside this plugin.
            DirectoryCatalog catalog = new DirectoryCatalog(CurrentDirectory, "Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.dll");

            unityContainer.RegisterCatalog(catalog);
        }
    }
}
