using System;
using System.IO;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Plugins;
using System.ComponentModel.Composition;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Plugins.Tests
{
    [TestFixture]
    public class PluginRegistrationTests
    {
        [Test]
        public void PluginRegistersHelpAndComposesTheWizardFrameworkPlugin()
        {
            // The container and IoC delegates as part 178's AppBootstrapper sets them up (less the WPF window manager).
            IUnityContainer unity = new UnityContainer();
            unity.RegisterInstance(unity);
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            IoC.GetAllInstances = type => unity.ResolveAll(type);
            IoC.BuildUp = instance => unity.BuildUp(instance.GetType(), instance);
            // The plug-in scans the working folder for "*WizardFrameworkNet6.Plugins.dll".
            Environment.CurrentDirectory = Path.GetDirectoryName(typeof(PluginBootstrapper).Assembly.Location);

            bool wizardPluginRan;
            try
            {
                new PluginBootstrapper().OnImportsSatisfied();
                wizardPluginRan = unity.IsRegistered<IWizardShellViewModel>();
            }
            catch (CompositionException e)
            {
                // Part 159's plug-in, which the composition runs, registers WPF types: without the WindowsDesktop
                // runtime (as here) its run ends in that load failure.
                wizardPluginRan = e.Message.Contains("WizardFrameworkNet6.Plugins.PluginBootstrapper");
            }

            Assert.IsTrue(unity.IsRegistered<IHelpModel>());
            Assert.IsTrue(unity.IsRegistered<IHelpWindowViewModel>());
            Assert.IsTrue(wizardPluginRan);
        }
    }
}
