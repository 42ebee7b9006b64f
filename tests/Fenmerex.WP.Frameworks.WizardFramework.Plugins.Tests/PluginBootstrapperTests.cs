/*
 * Checks that the wizard-framework plug-in, composed from its assembly's MEF catalog into Unity,
 * registers the wizard shell view model under the name "startupwizard" with a constructor
 * injection naming IDefaultWizardDefinition, plus an unnamed registration of the same interface.
 * IoC.GetInstance hands out RecordingContainer for IUnityContainer and resolves everything else
 * from a real Unity container, so the plug-in's registrations are captured as tuples and the shell
 * type is never built.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Linq;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels;
using MefContrib.Integration.Unity;
using NUnit.Framework;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.WizardFramework.Plugins.Tests
{
    /// <summary>
    /// The container the plug-in registers into. Unity reflects over a mapped type's constructors when it is
    /// registered, and the shell (a WPF-backed type) cannot load under Mono, so registrations are only recorded.
    /// </summary>
    public class RecordingContainer : IUnityContainer
    {
        /// <summary>
        /// One tuple per RegisterType call: the mapped-from type, the mapped-to type, the name and
        /// the injection members; the lifetime manager is not kept.
        /// </summary>
        public readonly List<Tuple<Type, Type, string, InjectionMember[]>> Types = new List<Tuple<Type, Type, string, InjectionMember[]>>();
        /// <summary>
        /// Only RegisterType records anything; it returns this so that chained registration calls
        /// keep reaching the recorder.
        /// </summary>
        public IUnityContainer RegisterType(Type from, Type to, string name, ITypeLifetimeManager lifetime, params InjectionMember[] members)
        {
            Types.Add(Tuple.Create(from, to, name, members));
            return this;
        }
        public IUnityContainer Parent => null;
        public IEnumerable<IContainerRegistration> Registrations => Enumerable.Empty<IContainerRegistration>();
        public IUnityContainer RegisterInstance(Type type, string name, object instance, IInstanceLifetimeManager lifetime) => this;
        public IUnityContainer RegisterFactory(Type type, string name, Func<IUnityContainer, Type, string, object> factory, IFactoryLifetimeManager lifetime) => this;
        /// <summary>
        /// IsRegistered looks only at recorded RegisterType calls and needs both type and name to
        /// match, so a null name matches only unnamed registrations.
        /// </summary>
        public bool IsRegistered(Type type, string name) => Types.Any(t => t.Item1 == type && t.Item3 == name);
        /// <summary>
        /// Resolve and CreateChildContainer throw, so code that tries to build types through this
        /// container fails the test; BuildUp hands back the instance unchanged.
        /// </summary>
        public object Resolve(Type type, string name, params ResolverOverride[] overrides) => throw new NotSupportedException();
        public object BuildUp(Type type, object existing, string name, params ResolverOverride[] overrides) => existing;
        public IUnityContainer CreateChildContainer() => throw new NotSupportedException();
        public void Dispose() { }
    }

    [TestFixture]
    public class PluginBootstrapperTests
    {
        [Test]
        public void PluginRegistersStartupWizardShellWithDefaultWizardDefinition()
        {
            IUnityContainer unity = new UnityContainer();
            var recorder = new RecordingContainer();
            // Requests for IUnityContainer get the recorder; every other type is resolved by the
            // real container that composes the catalog.
            IoC.GetInstance = (type, key) => type == typeof(IUnityContainer) ? recorder : unity.Resolve(type, key);

            // composed from its catalog as the ApplicationFramework plug-in (025) does
            unity.RegisterCatalog(new AssemblyCatalog(typeof(PluginBootstrapper).Assembly), false);
            // The registrations checked below must already have happened once the composed parts
            // are resolved here.
            var plugins = unity.Resolve<IEnumerable<IPartImportsSatisfiedNotification>>().ToList();

            Assert.IsTrue(plugins.Any(p => p is PluginBootstrapper));
            // Single throws if there is no "startupwizard" registration of IWizardShellViewModel
            // or more than one.
            var startup = recorder.Types.Single(t => t.Item1 == typeof(IWizardShellViewModel) && t.Item3 == "startupwizard");
            Assert.AreEqual(typeof(WizardShellViewModel), startup.Item2);
            // The constructor injection is checked through its ToString text, which must contain
            // the IDefaultWizardDefinition parameter type.
            StringAssert.Contains("IDefaultWizardDefinition", startup.Item4.OfType<InjectionConstructor>().Single().ToString());
            Assert.IsTrue(recorder.IsRegistered(typeof(IWizardShellViewModel), null));
        }
    }
}
