/*
 * When MEF satisfies this exported part's imports, it takes the Unity container from IoC,
 * registers the photocell test wizard as the default wizard definition, and adds a directory
 * catalog for the business-logic assembly to that container. It then resolves every
 * IPartImportsSatisfiedNotification from IoC.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.WizardDefinitions;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.WizardDefinitions
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();

            // This runs after BuildContainer, so the resolution sees the registration and catalog
            // added there; the returned sequence is not kept.
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        static void BuildContainer()
        {
            var container = IoC.Get<IUnityContainer>();
            // Requests for IDefaultWizardDefinition now yield the photocell test wizard, which has
            // a parameterless constructor.
            container.RegisterType<IDefaultWizardDefinition, WirelessPhotocellTestWizardDefinition>();

            // Loads the business-logic assembly by exact file name from the application's base
            // directory, so it must sit beside the running executable.
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.dll");
            // Exposes the parts found in that catalog through the same Unity container.
            MefContrib.Integration.Unity.UnityContainerExtensions.RegisterCatalog(container, catalog, false);
        }
    }
}
