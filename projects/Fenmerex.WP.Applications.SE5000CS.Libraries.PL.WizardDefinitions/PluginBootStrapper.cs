/*
 * MEF export whose OnImportsSatisfied hook registers SE5000CSWizardDefinition in the shared Unity
 * container as the implementation of IDefaultWizardDefinition. Resolving that interface then
 * yields the SE5000 main wizard.
 */
using System.ComponentModel.Composition; 
using System.Diagnostics;
using Unity;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.WizardDefinitions.MK
{
    [Export(typeof(IPartImportsSatisfiedNotification))]    
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        public void OnImportsSatisfied()
        {
            BuildContainer();
        }

        static void BuildContainer()
        {
            Trace.WriteLine("In PluginBootstrapper : BuildContainer");
            var container = CaliburnMicroExtensions.IoC.Get<IUnityContainer>();

            // Registered without a lifetime manager, so Unity builds a new instance on each
            // resolve.
            container.RegisterType<IDefaultWizardDefinition, SE5000CSWizardDefinition>();
        }
    }
}
