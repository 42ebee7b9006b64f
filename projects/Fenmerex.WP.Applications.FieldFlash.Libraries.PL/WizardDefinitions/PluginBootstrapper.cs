/*
 * Exported to MEF as an IPartImportsSatisfiedNotification. Once its imports are satisfied,
 * OnImportsSatisfied maps IDefaultWizardDefinition to FieldFlashWizardDefinition in the
 * application's Unity container.
 */
using System.ComponentModel.Composition;
using Fenmerex.WP.Applications.FieldFlash.Libraries.PL.ViewModels.Pages;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Unity;
namespace Fenmerex.WP.Applications.FieldFlash.Libraries.PL.WizardDefinitions
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();
        }
        /// <summary>
        /// After this registration, resolving IDefaultWizardDefinition creates a new
        /// FieldFlashWizardDefinition.
        /// </summary>
        static void BuildContainer()
        {
            //Default Sequence
            CaliburnMicroExtensions.IoC.Get<Unity.IUnityContainer>().RegisterType<Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions.IDefaultWizardDefinition, FieldFlashWizardDefinition>();
        }
    }
}
