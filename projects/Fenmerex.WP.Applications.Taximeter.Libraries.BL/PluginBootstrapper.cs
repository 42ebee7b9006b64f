/*
 * When composed, the part registers the data-access assembly's catalog in the shared Unity
 * container, then resolves every export of the notification interface, which must happen after
 * registration.
 */
namespace Fenmerex.WP.Applications.Taximeter.Libraries.BL
{
    #region

    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    
    using MefContrib.Integration.Unity;
    using Unity;

    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

    #endregion

    /// <summary>
    /// Exported under the notification interface, so the composition container creates it and calls
    /// OnImportsSatisfied.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        #region Methods

        public void OnImportsSatisfied()
        {
            BuildContainer();

            // Runs only after BuildContainer, so resolution sees the registered catalog.
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        private static void BuildContainer()
        {
            var container = IoC.Get<IUnityContainer>();
            // The data-access assembly is looked up in the application's base directory.
            var c = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.Taximeter.Libraries.DA.dll");

            // Links the catalog's MEF parts into Unity, so the container can resolve them.
            container.RegisterCatalog(c);
        }

        #endregion
    }
}
