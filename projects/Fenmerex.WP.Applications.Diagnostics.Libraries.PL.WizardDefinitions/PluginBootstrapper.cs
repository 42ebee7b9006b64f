/*
 * After MEF composes this exported part, it registers DiagnosticsWizardDefinition as the default
 * wizard in the shared Unity container.
 */
using System.ComponentModel.Composition;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.WizardDefinitions;
using Unity;
using static Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.WizardDefinitions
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
            var container = Get<IUnityContainer>();

            // No lifetime manager is given, so Unity builds a new DiagnosticsWizardDefinition on
            // each resolve, and each one subscribes itself again.
            container.RegisterType<IDefaultWizardDefinition, DiagnosticsWizardDefinition>();
        }
    }
}
