/*
 * When MEF satisfies this exported part's imports, it registers the DSRC651 wizard definition in
 * the shared Unity container and adds a directory catalog to it. It then resolves every
 * IPartImportsSatisfiedNotification through the IoC helper. BuildContainer runs first, so the
 * container already holds these mappings when that resolve happens.
 */
using Fenmerex.WP.Applications.DSRC651.Libraries.PL.WizardDefinitions;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Unity;
using MefContrib.Integration.Unity;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.PL.WizardDefinitions
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();
            IoC.Get<System.Collections.Generic.IEnumerable<IPartImportsSatisfiedNotification>>();            
        }

        private static void BuildContainer()
        {
            var container = IoC.Get<IUnityContainer>();

            // With Unity's default lifetime, each resolve of IDefaultWizardDefinition yields a new
            // DSRC651WizardDefinition.
            container.RegisterType<IDefaultWizardDefinition, DSRC651WizardDefinition>();
            // Only files matching this exact name in the application's base directory are loaded.
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.ProductUpgrade.Libraries.BL.dll");
            container.RegisterCatalog(catalog);
        }
    }
}
