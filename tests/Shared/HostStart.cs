using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Reflection;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using NUnit.Framework;
using Unity;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Tests.Shared
{
    /// <summary>
    /// Runs a host's own start code as its ApplicationBootstrapper constructor does, up to OnStartup: the host's
    /// static container method (handed to AppBootstrapper's BuildContainer where the host derives from it), the IoC
    /// hooks of its GetInstance/GetAllInstances/BuildUp, and the MEF plug-ins, from the test's output folder, where
    /// the host's DLLs lie. Windows only: Mono has no PresentationFramework, and the Caliburn bootstrapper every host
    /// derives from declares OnStartup(object, StartupEventArgs), so no host bootstrapper type loads there.
    /// </summary>
    public static class HostStart
    {
        public static IUnityContainer Run(string host, string containerMethod)
        {
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;
            var bootstrapper = Assembly.Load(host).GetType(host + ".ApplicationBootstrapper", true);
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
            var own = bootstrapper.GetMethod(containerMethod, statics);
            var unity = (IUnityContainer)(own.GetParameters().Length == 0 ? own.Invoke(null, null)
                : bootstrapper.BaseType.GetMethod("BuildContainer", statics).Invoke(null, new object[]
                    { (Func<IUnityContainer, IUnityContainer>)(c => (IUnityContainer)own.Invoke(null, new object[] { c })) }));
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            IoC.GetAllInstances = type => unity.ResolveAll(type);
            IoC.BuildUp = instance => unity.BuildUp(instance.GetType(), instance);
            IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
            return unity;
        }

        /// <summary>The started host gives its root wizard as the default definition and the "startupwizard" shell.</summary>
        public static void AssertStartsWith<TRootWizard>(string host, string containerMethod)
        {
            var unity = Run(host, containerMethod);
            Assert.IsInstanceOf<TRootWizard>(unity.Resolve<IDefaultWizardDefinition>());
            Assert.IsNotNull(unity.Resolve<IWizardShellViewModel>("startupwizard"));
        }
    }
}
