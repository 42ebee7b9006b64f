/*
 * MEF exports this class as IPartImportsSatisfiedNotification. Once its imports are satisfied, it
 * resolves the Unity container through IoC and maps IDefaultWizardDefinition to
 * SensorAndCableTestWizardDefinition.
 */
using System.ComponentModel.Composition;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Unity;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions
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
            IUnityContainer container = IoC.Get<IUnityContainer>();
            container.RegisterType<IDefaultWizardDefinition, SensorAndCableTestWizardDefinition>();
        }
    }
}
