using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using System.Reflection;
using NUnit.Framework;
using Unity;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
#endif
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Tests.Shared
{
    /// <summary>
    /// Runs a host's own start code as its ApplicationBootstrapper constructor does, up to OnStartup: the IoC hooks of
    /// its GetInstance/GetAllInstances/BuildUp, the host's static container method (handed to AppBootstrapper's
    /// BuildContainer where the host derives from it) and the MEF plug-ins, or, in the Net6 hosts, the instance
    /// method that fills the container the constructor made; from the test's output folder, where the host's DLLs lie.
    /// Windows only: the Caliburn bootstrapper every host derives from declares OnStartup(object, StartupEventArgs),
    /// which each host overrides, so no host bootstrapper type loads without PresentationFramework (Mono, Linux).
    /// </summary>
    public static class HostStart
    {
        public static IUnityContainer Run(string host, string containerMethod)
        {
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;
            IUnityContainer unity = null;
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            IoC.GetAllInstances = type => unity.ResolveAll(type);
            IoC.BuildUp = instance => unity.BuildUp(instance.GetType(), instance);
            var bootstrapper = Assembly.Load(host).GetType(host + ".ApplicationBootstrapper", true);
            const BindingFlags statics = BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.Static | BindingFlags.DeclaredOnly;
            var own = bootstrapper.GetMethod(containerMethod, statics | BindingFlags.Instance);
#if NET
            if (!own.IsStatic)
            {
                // The constructor's Initialize needs a running Application: the bootstrapper is made without it.
                var made = System.Runtime.CompilerServices.RuntimeHelpers.GetUninitializedObject(bootstrapper);
                bootstrapper.GetFields(BindingFlags.NonPublic | BindingFlags.Instance).Single(f => f.FieldType == typeof(IUnityContainer))
                    .SetValue(made, unity = new UnityContainer());
                own.Invoke(made, null);
                return unity;
            }
#endif
            unity = (IUnityContainer)(own.GetParameters().Length == 0 ? own.Invoke(null, null)
                : bootstrapper.BaseType.GetMethod("BuildContainer", statics).Invoke(null, new object[]
                    { (Func<IUnityContainer, IUnityContainer>)(c => (IUnityContainer)own.Invoke(null, new object[] { c })) }));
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

        /// <summary>
        /// The host's MEF step alone, which runs under Mono and without the WindowsDesktop runtime: the plug-ins in the
        /// test folder's DLLs that match the host's catalog pattern, composed as the hosts compose them, over a Unity
        /// container behind IoC. Gives the type they register as the default wizard definition.
        /// </summary>
        public static Type PluginDefaultWizard(string pluginFiles)
        {
            Environment.CurrentDirectory = TestContext.CurrentContext.TestDirectory;
            IUnityContainer unity = new UnityContainer();
            IoC.GetInstance = (type, key) => unity.Resolve(type, key);
            IoC.GetAllInstances = type => unity.ResolveAll(type);
            new CompositionContainer(new DirectoryCatalog(Environment.CurrentDirectory, pluginFiles)).GetExportedValues<IPartImportsSatisfiedNotification>();
            return unity.Registrations.FirstOrDefault(r => r.RegisteredType == typeof(IDefaultWizardDefinition))?.MappedToType;
        }
    }
}
