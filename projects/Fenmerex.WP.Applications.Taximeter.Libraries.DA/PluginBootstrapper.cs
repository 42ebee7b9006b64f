/*
 * When MEF satisfies this exported part's imports, it gets the Unity container from IoC, reads the
 * ServerName and DatabaseName app settings, and then asks IoC for every exported
 * IPartImportsSatisfiedNotification part.
 */
namespace Fenmerex.WP.Applications.Taximeter.Libraries.DA
{
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.Configuration;

    using Unity;

    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

    /// <summary>
    /// Plugin bootstrapper for the Taximeter.Libraries.DA assembly.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        /// <summary>
        /// Called when [imports satisfied].
        /// </summary>
        public void OnImportsSatisfied()
        {
            // The container fetch and settings reads in BuildContainer happen before the IoC
            // lookup below resolves the other exported notification parts.
            this.BuildContainer();

            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        /// <summary>
        /// Builds the container.
        /// </summary>
        private void BuildContainer()
        {
            IUnityContainer container = IoC.Get<IUnityContainer>();
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            string databaseName = ConfigurationManager.AppSettings["DatabaseName"];
        }
    }
}
