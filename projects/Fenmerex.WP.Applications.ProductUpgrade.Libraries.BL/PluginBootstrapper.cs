/*
 * Exported to MEF as an IPartImportsSatisfiedNotification. When its imports are satisfied, it
 * registers a catalog holding the single DA assembly from the application base directory into the
 * Unity container. It then resolves every IPartImportsSatisfiedNotification, after the container
 * has been built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Unity;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();
            // The result is discarded, so this call matters only for the parts it resolves, and it
            // comes after BuildContainer so that the catalog is already registered.
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        private static void BuildContainer()
        {
            IUnityContainer container = IoC.Get<IUnityContainer>();

            // Looks only in the application base directory, for that single file name, so the
            // start folder does not matter.
            DirectoryCatalog daCatalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.ProductUpgrade.Libraries.DA.dll");

            container.RegisterCatalog(daCatalog, false);
        }
    }
}
