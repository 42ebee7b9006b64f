/*
 * Once MEF has satisfied this exported part's imports, it registers the cross-reference wizard
 * definition in the shared Unity container. It also adds a catalog of the business-logic assembly
 * to that container and adds the keyboard-control assembly to Caliburn.Micro's assembly sources.
 * Only then does it resolve every IPartImportsSatisfiedNotification, so those parts see the
 * finished setup.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Unity;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Applications.CrossReference.Libraries.PL.WizardDefinitions
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        #region Public Methods

        public void OnImportsSatisfied()
        {
            // Must run before the resolve below, which relies on the registrations and catalog
            // added here.
            BuildContainer();

            //Resolve all MEF stuff
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        #endregion

        #region Private Methods

        private static void BuildContainer()
        {
            var container = IoC.Get<IUnityContainer>();

            container.RegisterType<IDefaultWizardDefinition, CrossReferenceWizardDefinition>();

            // Loads only the lookup logic assembly, searched for in the application's base
            // directory, whatever the working directory is.
            var subDirCatalog = new DirectoryCatalog(
                AppDomain.CurrentDomain.BaseDirectory,
                "Fenmerex.WP.Applications.CrossReference.Libraries.BL.dll");

            container.RegisterCatalog(subDirCatalog);

            // Caliburn.Micro looks up views in the assemblies listed in AssemblySource, so this
            // lets it find the keyboard control's views.
            Caliburn.Micro.AssemblySource.Instance.Add(
                Assembly.LoadFrom(
                    string.Format(
                        "{0}\\{1}",
                        AppDomain.CurrentDomain.BaseDirectory,
                        "Fenmerex.WP.Common.Controls.KeyboardControl.dll")));
        }

        #endregion
    }
}
