using System;
using System.IO;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Plugins;
using System.ComponentModel.Composition;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.PL.ViewModels;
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

            new PluginBootstrapper().OnImportsSatisfied();

            Assert.IsTrue(unity.IsRegistered<IHelpModel>());
            Assert.IsTrue(unity.IsRegistered<IHelpWindowViewModel>());
            // Part 159's plug-in, found by the catalog, is exported into the container; its own registrations
            // (the "startupwizard" shell among them) load WPF types and cannot run without the WindowsDesktop runtime.
            Assert.IsTrue(unity.Registrations.Any(r => r.RegisteredType == typeof(IPartImportsSatisfiedNotification)
                && (r.Name ?? "").StartsWith("Fenmerex.WP.Frameworks.WizardFrameworkNet6.Plugins.PluginBootstrapper")));
        }
    }
}
