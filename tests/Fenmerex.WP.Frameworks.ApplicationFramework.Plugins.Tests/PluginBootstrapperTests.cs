/*
 * Sets up a Unity container that holds itself and an EventAggregator and routes IoC's static
 * lookups to it. It then checks that PluginBootstrapper.OnImportsSatisfied registers the help view
 * model, the help model and the documentation provider.
 */
using System;
using System.IO;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.ApplicationFramework.Plugins.Tests
{
    [TestFixture]
    public class PluginBootstrapperTests
    {
        /// <summary>The MEF start-up hook registers the help dialog a HelpRequestMessage resolves.</summary>
        [Test]
        public void OnImportsSatisfiedRegistersHelpDialog()
        {
            IUnityContainer unity = new UnityContainer();
            // Registering the container as an instance makes a request for IUnityContainer return
            // this container.
            unity.RegisterInstance(unity);
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());
            // Both IoC delegates are static, so they must point at this container before the
            // bootstrapper runs, and they stay set afterwards.
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            IoC.GetAllInstances = type => unity.ResolveAll(type);
            Environment.CurrentDirectory = Path.GetTempPath();

            new PluginBootstrapper().OnImportsSatisfied();

            Assert.IsTrue(unity.IsRegistered<IHelpWindowViewModel>());
            Assert.IsTrue(unity.IsRegistered<IHelpModel>());
            Assert.IsTrue(unity.IsRegistered<IHelpDocumentationDataProvider>());
        }
    }
}
