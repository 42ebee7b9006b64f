/*
 * Resolves the Unity container through the IoC helper aliased as UnityContainerExtension.
 * OnImportsSatisfied is the public entry point and hands straight to the static BuildContainer.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.BL;
using Unity;
using UnityContainerExtension = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions
{
    public sealed class PluginBootstrapper
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();
        }

        private static void BuildContainer()
        {
            var container = UnityContainerExtension.Get<IUnityContainer>();
        }
    }
}
