using Fenmerex.WP.Applications.CrossReference.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Unity;
using Unity.Injection;
using System.Configuration;

namespace Fenmerex.WP.Applications.CrossReference.Libraries.DA
{
    /// <summary>
    /// This bootstrapper handles things like defining which type of class will be instantiated when someone
    /// calls IoC.Get for a particular interface.  Note that this bootstrapper does not get called until all
    /// the 'imports' statements ensure that everything needed by this plugin will be present.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper
        : IPartImportsSatisfiedNotification
    {
        #region Public Methods

        /// <summary>
        /// Pickup any new IPartImportsSatisfiedNotification classes that have been loaded from a plugin DLL.
        /// Must get the Bootstrappers *after* the container has been built.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // Registration must come first. Bootstrappers resolved on the next line can then rely
            // on ICrossReferenceDataProvider already being in the container.
            this.BuildContainer();

            // The result is discarded. The call only makes the container create the other loaded
            // bootstrappers, which each run their own OnImportsSatisfied.
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        #endregion

        #region Private Methods

        private void BuildContainer()
        {
            var container = IoC.Get<IUnityContainer>();

            //use config to get the database connection settings
            var serverName = ConfigurationManager.AppSettings["ServerName"];
            // A missing key gives null here. That null is still registered and is passed straight
            // to the DataProvider constructor.
            var databaseName = ConfigurationManager.AppSettings["DatabaseName"];

            // InjectionConstructor fixes these two strings when the type is registered. Every
            // resolved DataProvider uses them, and later changes to the settings are not picked
            // up.
            container.RegisterType<ICrossReferenceDataProvider, DataProvider>(
                new InjectionConstructor(
                    serverName
                    , databaseName
                    ));
        }


        #endregion
    }
}
