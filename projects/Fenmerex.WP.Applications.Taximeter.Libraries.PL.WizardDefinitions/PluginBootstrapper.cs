namespace Fenmerex.WP.Applications.Taximeter.Libraries.PL.WizardDefinitions
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;

    using MefContrib.Integration.Unity;

    using Unity;

    using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

    using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

    /// <summary>
    /// The plugin bootstrapper.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        #region Public Methods and Operators

        /// <summary>
        /// The on imports satisfied.
        /// </summary>
        public void OnImportsSatisfied()
        {
            // The container must be populated before the enumeration below resolves plugin parts
            // that may depend on these registrations.
            BuildContainer();

            // force import of all plugin's MEF types
            IoC.IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        #endregion

        #region Methods

        /// <summary>
        /// The build i o c container.
        /// </summary>
        private static void BuildContainer()
        {
            // Registers into the shared application container rather than a child, so these
            // registrations are visible to the host.
            var container = IoC.IoC.Get<IUnityContainer>();

            // register default wizard definition
            container.RegisterType<IDefaultWizardDefinition, TaximeterWizardDefinition>();

            // catalog the library BL alt dll      
            var services = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.Taximeter.Libraries.BL.dll");
            container.RegisterCatalog(services, false);
        }

        #endregion
    }
}
