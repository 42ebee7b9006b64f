/*
 * Registers the ApplicationSheet plug-in once MEF has satisfied this part's imports. The
 * bootstrapper is exported as IPartImportsSatisfiedNotification, and its callback builds the
 * container: ApplicationSheetWizardDefinition becomes the IDefaultWizardDefinition, the
 * business-layer DLL's parts are added as a MEF catalog, and the keyboard control assembly joins
 * Caliburn.Micro's assembly source.
 */
namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.WizardDefinitions
{
    using System;
    using System.ComponentModel.Composition;
    using System.ComponentModel.Composition.Hosting;
    using System.Reflection;
    using Unity;
    using MefContrib.Integration.Unity;
    using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.WizardDefinitions.MK;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        #region Public Methods
        public void OnImportsSatisfied()
        {
            BuildContainer();

            var y = IoC.Get<System.Collections.Generic.IEnumerable<System.ComponentModel.Composition.IPartImportsSatisfiedNotification>>();          
        }
        #endregion

        #region Private Methods
        private static void BuildContainer()
        {
            var myContainer = IoC.Get<IUnityContainer>();
            // Maps the interface to the concrete wizard definition in the Unity container obtained
            // from IoC.
            myContainer.RegisterType<IDefaultWizardDefinition, ApplicationSheetWizardDefinition>();

            // The business-layer DLL is looked up in the application's base directory; if it is
            // absent there, none of its parts are registered.
            var wizardDefs = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.dll");
            myContainer.RegisterCatalog(wizardDefs, false);

            // Adding the assembly to AssemblySource lets Caliburn.Micro search it for views and
            // view models; Assembly.LoadFrom throws if the DLL is missing from the base directory,
            // so unlike the catalog above, a missing keyboard control DLL stops BuildContainer
            // with an exception.
            Caliburn.Micro.AssemblySource.Instance.Add(Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Common.Controls.KeyboardControl.dll")));
        }
        #endregion
    }
}
