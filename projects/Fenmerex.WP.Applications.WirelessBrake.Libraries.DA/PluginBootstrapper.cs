using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA
{
    /// <summary>
    /// The Wireless Brake II PluginBootstrapper for Dependency Injection.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Imports Satisified Notification
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Container setup must happen before other parts are resolved, because those parts may
            // depend on the container mappings.
            BuildContainer();
            // Resolving every IPartImportsSatisfiedNotification export causes those plugin parts
            // to be composed as well.
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        /// <summary>
        /// Builds the IoC Container with the necessary Unity Mappings
        /// </summary>
        private void BuildContainer()
        {
            IUnityContainer container = IoC.Get<IUnityContainer>();

            // Get the server name and database name
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            // A missing key in AppSettings returns null rather than throwing.
            string databaseName = ConfigurationManager.AppSettings["DatabaseName"];

            container.RegisterType<IWirelessBrakeDatabaseProvider, DatabaseProvider>(new InjectionConstructor(serverName, databaseName));
            container.RegisterType<ISettingsDataProvider, SettingsDataProvider>(new InjectionConstructor(serverName, databaseName));
        }
    }
}
