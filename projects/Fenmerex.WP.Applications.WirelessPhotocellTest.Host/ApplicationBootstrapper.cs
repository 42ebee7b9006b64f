/*
 * Starts the wireless photocell test application. It builds a Unity container of data providers,
 * models and MEF plugin parts, routes Caliburn's IoC lookups to it, and maps view models to views
 * by name. The constructor wires up IoC and the container. OnStartup then registers the shared
 * theme dictionaries and calls InitialiseRenesas on a short-lived calibration model. It then
 * applies the stored language culture and shows the startup wizard. Unhandled dispatcher
 * exceptions and thread exceptions that arrive as messages share one handler, which traces them,
 * writes them to the event log and publishes them for display to the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.BL.Models;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.PL.ViewModels.Pages;
using Unity;
using Unity.Injection;
using MefContrib.Integration.Unity;
using Action = System.Action;
using SettingsDataProvider = Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.DA.DataProviders.SettingsDataProvider;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.Host {
    internal sealed class ApplicationBootstrapper : Bootstrapper, IHandle<ThreadingExceptionMessage> {
        /// <summary>
        /// Built once in the constructor and used by every resolution override. It stays null in
        /// design mode, because no container is built there.
        /// </summary>
        private readonly IUnityContainer unity;

        public ApplicationBootstrapper() : base(true) {
            Trace.WriteLine(
                    "[ApplicationBootstrapper] constructor entered ----------------------------------");

            // The IoC delegates are assigned before the container is built, so the IoC.Get call
            // below already routes through GetInstance and GetAllInstances to unity.
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            if (!Execute.InDesignMode) {
                unity = BuildContainer();

                //Set up the stuff normally done on ioc.cs
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
            }

            // Replaces the default view lookup with the name-based search in LocateForModelType.
            ViewLocator.LocateForModelType = LocateForModelType;

            EA.Subscribe(this);
        }

        protected override void OnStartup(object sender, StartupEventArgs e) {
            // Indexes 1 and 2 are the empty dictionaries App.xaml declares after the bootstrapper's.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T10/T10", "Fenmerex.WP.Themes");

            // InitialiseRenesas runs before the language lookup and before the wizard is created.
            ResetRenesasProcessor();

            var appEnvDp = unity.Resolve<IAppEnvironmentDataProvider>();

            // Set before ShowWizard, so the culture is already in place when the wizard is built.
            Utils.SetCulture(appEnvDp.GetCurrentLanguage().CultureCode);

            ShowWizard();
        }

        protected override void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e) {
            HandleUnhandledException(e.Exception);

            // Marking the event handled keeps WPF from shutting the application down after the
            // error has been reported.
            e.Handled = true;
        }

        /// <summary>
        /// Handler for IHandle&lt;ThreadingExceptionMessage&gt;. Exceptions reported from other
        /// threads end in the same path as dispatcher exceptions.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken) {
            HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void HandleUnhandledException(Exception exp) {
            // Reflection wraps the real exception in TargetInvocationException, possibly several
            // levels deep. The loop unwraps until it reaches a different exception type or one
            // with no inner exception. For example, TargetInvocationException, then
            // TargetInvocationException, then IOException yields the IOException.
            while (exp is TargetInvocationException) {
                if (exp.InnerException != null)
                    exp = exp.InnerException;
                else
                    break;
            }

            Trace.TraceInformation("WirelessPhotocellTest::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);

            // This is null when the setting is absent.
            string source = ConfigurationManager.AppSettings["EventSourceName"];
            // EventLog.WriteEntry throws if the EventSourceName setting is missing or the source
            // is not registered, so that throw is caught and traced here.
            try {
                EventLog.WriteEntry(source, exp.ToString(), EventLogEntryType.Error);
            } catch (Exception logExp) {
                Trace.TraceWarning("WirelessPhotocellTest::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
            }

            //publish an exception message - the shell VM must be listening to publish to error tray
            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.WirelessPhotocellTest));
        }

        private void ShowWizard() {
            ScreenLayout.SetScreenOrientation(5); // landscape or landscape flipped

            // The shell view model is resolved by the name startupwizard through GetInstance, so a
            // registration under that key must exist.
            WM.ShowDialog(IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        /// <summary>
        /// Both connection settings are read once and passed as constructor arguments to each
        /// database-backed provider. A missing setting arrives as null.
        /// </summary>
        private static IUnityContainer BuildContainer() {
            IUnityContainer container = new UnityContainer();

            var serverName = ConfigurationManager.AppSettings["ServerName"];
            var databaseName = ConfigurationManager.AppSettings["DatabaseName"];

            // Registering the container itself lets resolved types take IUnityContainer as a
            // dependency.
            container.RegisterInstance(container);
            // RegisterInstance entries are shared singletons. RegisterType entries have no
            // lifetime manager, so they create a new object on each resolve.
            container.RegisterInstance<IWindowManager>(new WindowManager());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());

            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>
                (new InjectionConstructor(serverName, databaseName));

            //register the fingerprinter
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterCalibration]");
            container.RegisterType<IKLineMessageRoutines, KLineMessageRoutines>();

            //allow creation of instance with our standard DBconn
            container.RegisterType<IKLineFingerprint, FingerprintDataProvider>
                (new InjectionConstructor(serverName, databaseName));

            //allow creation of instance with our standard DBconn
            container.RegisterType<ICalibrationDataProvider, CalibrationDataProvider>
                (new InjectionConstructor(serverName, databaseName));

            // create the singleton instances
            container.RegisterInstance<ITachoDataProvider>(new TachoDataProvider(serverName, databaseName));

            //allow creation of instance with our standard DBconn
            container.RegisterType<IKLineFingerprint, FingerprintDataProvider>
                (new InjectionConstructor(serverName, databaseName));

            // InjectionConstructor with types picks the constructor with that parameter list and
            // resolves each argument from the container.
            container.RegisterType<ICalibrationModelCommsHelper, CalibrationModelCommsHelper>
                (new InjectionConstructor(typeof(IKLineMessageRoutines),
                    typeof(ITachoDataProvider),
                    typeof(IKLineFingerprint)));
            
            // Lazy<ICalibrationModelCommsHelper> delays building the comms helper, with its KLine,
            // tacho and fingerprint dependencies, until the model first reads Value.
            container.RegisterType<ICalibrationModel, CalibrationModel>(
                new InjectionConstructor(typeof(ICalibrationDataProvider),
                                         typeof(Lazy<ICalibrationModelCommsHelper>)));

            Trace.TraceInformation("ApplicationBootstrapper.BuildContainer() -");

            // AllocationManager.Instance is registered as it is, so every resolve returns that
            // same object.
            container.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

            container.RegisterType<ISettingsDataProvider, SettingsDataProvider>
                (new InjectionConstructor(serverName, databaseName));

            container.RegisterType<IWirelessPhotocellTestDatabaseProvider, DatabaseProvider>
                (new InjectionConstructor(serverName, databaseName));

            container.RegisterType<IWirelessPhotocellTestModel, WirelessPhotocellTestModel>
                (new InjectionConstructor(typeof(IWirelessPhotocellTestDatabaseProvider), typeof(ISettingsDataProvider)));

            container.RegisterType<IWirelessPhotocellTestViewModel, WirelessPhotocellTestViewModel>
                (new InjectionConstructor(typeof(IWirelessPhotocellTestModel)));

            // Register stuff for dependancy injection.
            var directory = AppDomain.CurrentDomain.BaseDirectory;
            // Plugins are found by file-name pattern in the application folder, whatever the
            // working directory is.
            var catalog = new AggregateCatalog(
                new DirectoryCatalog(directory, "*Attributes.dll"),
                new DirectoryCatalog(directory, "*ApplicationFramework.Plugins.dll"),
                new DirectoryCatalog(directory, "*WirelessPhotocellTest.Libraries.PL.WizardDefinitions.dll"));

            // RegisterCatalog makes the MEF parts from these assemblies resolvable through the
            // same container as the explicit registrations.
            container.RegisterCatalog(catalog);

            return container;
        }

        /// <summary>
        /// Loads the assemblies that hold views and adds them to AssemblySource.Instance, which
        /// LocateForModelType searches. If one of the named DLLs is missing, LoadFrom throws at
        /// startup.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies() {
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var assemblies = new List<Assembly>
            {
                Assembly.GetEntryAssembly(),
                Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.WirelessPhotocellTest.Libraries.UI.dll"))
            };

            var entryAssemblyReferences = assemblies[0].GetReferencedAssemblies();
            // Each assembly referenced by the entry assembly is loaded by its full name.
            assemblies.AddRange(entryAssemblyReferences.Select(Assembly.Load));

            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            //so the view locator uses the plugin assemblies
            AssemblySource.Instance.AddRange(assemblies);

            // The value returned is the base result, not the list built here. That list is used
            // only through AssemblySource.
            return base.SelectAssemblies();
        }

        /// <summary>
        /// Derives a view type name from the view model name and searches AssemblySource for an
        /// exported type with exactly that full name. For example, A.PL.ViewModels.FooViewModel
        /// loses every occurrence of Model, giving A.PL.Views.FooView. Then .PL. becomes .UI.,
        /// giving A.UI.Views.FooView.
        /// </summary>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context) {
            if (modelType == null)
                return new TextBlock { Text = string.Format("No model type supplied!") };

            // Generic arity is cut off at the backtick first, so Foo`1 becomes Foo.
            var typeName = modelType.FullName.Substring(0,
                modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0
                    ? modelType.FullName.Length
                    : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);

            typeName = typeName.Replace(".PL.", ".UI.");

            if (context != null) {
                // With a context, the last four characters are dropped and the context is
                // appended. A.UI.Views.FooView with context Edit gives A.UI.Views.Foo.Edit, so the
                // derived name is expected to end in View.
                typeName = typeName.Remove(typeName.Length - 4, 4);
                typeName = typeName + "." + context;
            }

            var viewTypeName = typeName;

            var viewType = (from assembly in AssemblySource.Instance
                            from type in assembly.GetExportedTypes()
                            where type.FullName == viewTypeName
                            select type).FirstOrDefault();

            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);

            // With no match, the search repeats on the base type. Once the base type chain ends, a
            // TextBlock names the last type name tried.
            return modelType.BaseType != null
                ? LocateForModelType(modelType.BaseType, displayLocation, context)
                : new TextBlock { Text = string.Format("{0} not found.", viewTypeName) };
        }

        private void ResetRenesasProcessor() {
            // The cast requires the ICalibrationModel registration to stay CalibrationModel; any
            // other type throws InvalidCastException.
            var calModel = (CalibrationModel)IoC.Get<ICalibrationModel>();

            calModel.InitialiseRenesas();
            // Disposed right away. Later ICalibrationModel resolves build a new instance, because
            // the registration is not a singleton.
            calModel.Dispose();
        }

        protected override void BuildUp(object instance) {
            // Uses the runtime type, so members of the concrete class are injected.
            unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key) {
            // A null key resolves the unnamed registration.
            var instance = unity.Resolve(serviceType, key);
            if (instance == null) {
                var ex = new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
                throw ex;
            }

            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType) {
            return unity.ResolveAll(serviceType);
        }
    }
}
