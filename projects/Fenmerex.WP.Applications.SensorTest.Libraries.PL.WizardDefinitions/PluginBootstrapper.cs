/*
 * Exported to MEF as an imports-satisfied notification, so composing it triggers container setup.
 * Setup maps the default wizard definition to the sensor-and-cable wizard in the shared Unity
 * container, exposes MEF parts from the business-layer assembly through that container, and adds
 * the keyboard control assembly to Caliburn.Micro's assembly sources. After setup it asks again
 * for every export of the notification contract.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Reflection;
using Caliburn.Micro;
using Unity;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using System;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.PL.WizardDefinitions.MK
{
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        #region IPartImportsSatisfiedNotification Members

        public void OnImportsSatisfied()
        {
            // Must run first so the lookup below sees the catalog registered here; the lookup
            // result itself is discarded.
            BuildContainer();

            //Catch up for parts not satisfied
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
        }

        static void BuildContainer()
        {
            var container = IoC.Get<IUnityContainer>();

            // With no lifetime manager given, each resolve of IDefaultWizardDefinition from this
            // container yields a new SensorAndCableTestWizardDefinition.
            container.RegisterType<IDefaultWizardDefinition,
                                   SensorAndCableTestWizardDefinition>();

            // Both components are looked up in the application's base directory, whatever the
            // working directory is.
            var catalog = new DirectoryCatalog(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.SensorTest.Libraries.BL.dll");
            container.RegisterCatalog(catalog);

            // LoadFrom throws if this file is absent, and the exception leaves OnImportsSatisfied
            // before the catch-up lookup runs.
            AssemblySource.Instance.Add(Assembly.LoadFrom(string.Format("{0}\\{1}", 
                                                                        System.AppDomain.CurrentDomain.BaseDirectory,
                                                                        "Fenmerex.WP.Common.Controls.KeyboardControl.dll")));


        }
        #endregion
    }
}
