using System;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Unity;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using System.Collections.Generic;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL
{
    /// <summary>
    /// This class exports a value to indicate that all imports are complete for the plugin.
    /// It is responsible for building the Ioc container using the unity container which is
    /// injected to the plugin from MEF.
    /// </summary>
    
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// This method fires when all imports are complete. It should build the Ioc container (unity container) using
        /// information imported from MEF. 
        /// </summary>
        public void OnImportsSatisfied()
        {
            // The container must hold the data-access exports before the resolve below runs, or
            // types that depend on them cannot be built.
            BuildContainer();

            // Resolving all IPartImportsSatisfiedNotification exports makes the container
            // construct them, and each one's OnImportsSatisfied can then run against the filled
            // container.
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        /// <summary>
        /// The build container method is responsible for registering additional types with the unity container,
        /// as well as injecting MEF exports into the container.
        /// </summary>
        private void BuildContainer()
        {
            // Get the Unity container.
            var container = IoC.Get<IUnityContainer>();

            // Register the MEF exports of the DataAccess plugin with the Unity container

            var catalogDataAccess = new DirectoryCatalog(System.AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.dll");

            // Only the named data-access assembly in the application's base directory is scanned,
            // whatever the working directory is.
            container.RegisterCatalog(catalogDataAccess);

        }
    }
}
