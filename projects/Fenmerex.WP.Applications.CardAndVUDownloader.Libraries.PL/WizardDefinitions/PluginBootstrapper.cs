/*
 * MEF discovers this exported part. When its imports are satisfied, it registers
 * CardAndVUDownloaderWizardDefinition as the IDefaultWizardDefinition in the Unity container taken
 * from IoC.
 */
using System.ComponentModel.Composition;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Unity;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.WizardDefinitions
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();
        }

        private static void BuildContainer()
        {
            // RegisterType with no lifetime manager is transient in Unity, so every resolve of
            // IDefaultWizardDefinition builds a new definition.
            var container = IoC.Get<Unity.IUnityContainer>();
            container.RegisterType<IDefaultWizardDefinition, CardAndVUDownloaderWizardDefinition>();
        }
    }
}
