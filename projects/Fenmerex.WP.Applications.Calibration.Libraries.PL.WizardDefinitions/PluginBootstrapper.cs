namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.WizardDefinitions.MK
{
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Reflection;
    using Unity;
    using Fenmerex.WP.Applications.Calibration.Libraries.PL.WizardDefinitions.MK;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
    using Common.Helpers.CaliburnMicroExtensions;
    using MefContrib.Integration.Unity;
    using Caliburn.Micro;
    using System;
    using System.Collections.Generic;
    using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

    /// <summary>
    /// This is exported as IPartImportsSatisfiedNotification so that MEF runs the startup code
    /// below when the plug-in is composed.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : System.ComponentModel.Composition.IPartImportsSatisfiedNotification
    {

        /// <summary>
        /// The container must be built first, so the business-logic parts and keyboard views are in
        /// place before the dependent notifications are resolved.
        /// </summary>
        public void OnImportsSatisfied()
        {
            BuildContainer();

            // This is to ensure the constructors 
            // are called in the correct order
            var dependentNotifications = IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        private static void BuildContainer()
        {
            // Both the default wizard registration and the MEF catalog go into the shared Unity
            // container.
            var container = IoC.Get<IUnityContainer>();

            // Register IWizardDefintion Type
            container.RegisterType<IDefaultWizardDefinition, CalibrationWizardDefinition>();

            // Load the project and associated assemblies
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.Calibration.Libraries.BL.dll");
            // This relies on the BL assembly being in the application's base directory. If the file
            // is not found, the catalog comes up empty and no BL parts are registered.
            container.RegisterCatalog(catalog);

            //Load Keyboard dll for calibration
            var assembly = Assembly.LoadFrom(string.Format("{0}\\{1}", AppDomain.CurrentDomain.BaseDirectory,
                                  "Fenmerex.WP.Common.Controls.KeyboardControl.dll"));
            // This is added to AssemblySource so that Caliburn.Micro can find views and view
            // models in the keyboard assembly.
            AssemblySource.Instance.Add(assembly);
        }
    }

}
