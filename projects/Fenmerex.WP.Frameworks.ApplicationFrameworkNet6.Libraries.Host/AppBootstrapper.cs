/*
 * Wires a Caliburn.Micro WPF application to a Unity container. The constructor initialises
 * Caliburn.Micro and points the shared IoC helper and view lookup at this class. Outside design
 * mode it then builds the container from the base registrations plus the caller's delegate, reads
 * the application fingerprint, and hooks exception events on the task factory and thread manager.
 * Dispatcher, unobserved-task and AppDomain exceptions all go to ExceptionHandler. Views are found
 * by rewriting the view-model type name, falling back to its base types.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Unity;
using System.Configuration;
using Unity.Injection;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.Host.ExceptionHandling;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Messages;

namespace Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.Host
{
    public partial class AppBootstrapper : BootstrapperBase
    {
        /// <summary>
        /// Assigned only outside design mode; GetInstance, GetAllInstances and BuildUp all resolve
        /// through it via the Unity property.
        /// </summary>
        private readonly IUnityContainer _unity;
        /// <summary>
        /// The shared ThreadTaskFactory.Instance registered in BuildContainer, resolved back so its
        /// TplTaskException event can be routed to ExceptionHandler.
        /// </summary>
        private ThreadTaskFactory _tplThreadTaskFactory;
        /// <summary>
        /// Resolved once in the constructor under the key "startupwizard"; ShowWizard does its own
        /// resolve with the same key.
        /// </summary>
        private IWizardShellViewModel _wizardShellViewModel;
        protected string AppUiAssemblyPath { get; set; }


        /// <summary>
        /// The delegate receives the container after the base registrations and returns the
        /// container that becomes _unity. base(true) makes Caliburn.Micro attach to the WPF
        /// Application events, which is how OnUnhandledException and OnExit are reached.
        /// </summary>
        protected AppBootstrapper(Func<IUnityContainer, IUnityContainer> doAppContainerRegistrations) : base(true)
        {
            Initialize();
            Common.Helpers.CaliburnMicroExtensions.IoC.GetInstance = GetInstance;
            Common.Helpers.CaliburnMicroExtensions.IoC.GetAllInstances = GetAllInstances;
            Common.Helpers.CaliburnMicroExtensions.IoC.BuildUp = BuildUp;
            ViewLocator.LocateForModelType =
                new Func<Type, DependencyObject, object, UIElement>(LocateForModelType);

            // In the designer no container is built and no fingerprint is read; only the two
            // process-wide handlers below are attached.
            if (!Execute.InDesignMode)
            {
                _unity = BuildContainer(doAppContainerRegistrations);
                // This resolves through GetInstance, so it must follow the assignment of _unity.
                // The value is kept in the static fingerprint passed with every dispatcher
                // exception.
                fingerprint = ((IAppEnvironmentDataProvider)Common.Helpers.CaliburnMicroExtensions.IoC.GetInstance(
                        typeof(IAppEnvironmentDataProvider), null)).GetAppFingerprint();
                Common.Helpers.CaliburnMicroExtensions.EA.Subscribe(this);
                _tplThreadTaskFactory = Common.Helpers.CaliburnMicroExtensions.IoC.Get<ThreadTaskFactory>();
                _tplThreadTaskFactory.TplTaskException +=
                    ExceptionHandler.HandleTaskException;
                ThreadManager.Instance.ThreadException +=
                    ExceptionHandler.HandleThreadManagerException;
                _wizardShellViewModel = Common.Helpers.CaliburnMicroExtensions.IoC.Get<IWizardShellViewModel>("startupwizard");
            }
            // Attached in both modes, so unobserved task faults and AppDomain exceptions reach
            // ExceptionHandler even without a container.
            TaskScheduler.UnobservedTaskException += ExceptionHandler.HandleUnobservedTaskException;
            AppDomain.CurrentDomain.UnhandledException += ExceptionHandler.HandleAppDomainUnhandledException;
        }


        /// <summary>
        /// Sets the orientation first when landscapeOnly is true, then shows the "startupwizard"
        /// shell modally. Being async void, it returns to its caller at the await, before the
        /// dialog closes.
        /// </summary>
        protected static async void ShowWizard(bool landscapeOnly)
        {
            if (landscapeOnly) ScreenLayout.SetScreenOrientation(5);
            await Common.Helpers.CaliburnMicroExtensions.WM.ShowDialogAsync(Common.Helpers.CaliburnMicroExtensions.IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        public IUnityContainer Unity => _unity;

        private static IUnityContainer BuildContainer(
            Func<IUnityContainer, IUnityContainer> doAppContainerRegistrations)
        {
            System.Diagnostics.Trace.TraceInformation("ApplicationBootstrapper.BuildContainer() - start");
            System.Diagnostics.Trace.Indent();

            // A missing appSettings key yields null, which is passed unchanged as that constructor
            // argument of AppEnvironmentDataProvider.
            string registryServerName = System.Configuration.ConfigurationManager.AppSettings["ServerName"];
            string registryDatabaseName = System.Configuration.ConfigurationManager.AppSettings["DatabaseName"];
            IUnityContainer container = new UnityContainer();
            // Registering the container in itself lets types that take IUnityContainer receive
            // this same instance.
            container.RegisterInstance(container);
            container.RegisterInstance<IWindowManager>(new WindowManager());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            container.RegisterInstance<ThreadTaskFactory>(ThreadTaskFactory.Instance);
            // MessageTimings does its calculation in its constructor, so that work happens here,
            // once, when the container is built.
            container.RegisterInstance(new MessageTimings());
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(
                new InjectionConstructor(registryServerName, registryDatabaseName));
            // Whatever container the delegate returns is the one used from here on.
            container = doAppContainerRegistrations(container);
            return container;
        }

        protected override void BuildUp(object instance)
        {
            Unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            var instance = Unity.Resolve(serviceType, key);
            if (instance != null)
                return instance;
            // A null result becomes an ApplicationException naming the contract type.
            throw new ApplicationException(
                $"Could not locate any instances of contract {serviceType}");
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return Unity.ResolveAll(serviceType);
        }


        /// <summary>
        /// Puts the view and view-model assemblies into AssemblySource directly, then hands
        /// Caliburn.Micro the base selection.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            // Outside design mode the DLLs load from the application folder.
            var path = AppDomain.CurrentDomain.BaseDirectory;

            if (Execute.InDesignMode)
            {
                // The designer does not run from the application folder, so a fixed build output
                // folder is used instead.
                path = @"R:\Workshop_Platform\Output\Debug\";
            }

            var availableAssemblies = new List<Assembly>
            {
                Assembly.GetEntryAssembly()
            };

            // Each name is appended to path as is, so path must end with a directory separator.
            foreach (var dll in GetUnreferencedMvvmAssemblies())
            {
                availableAssemblies.Add(Assembly.LoadFrom(path + dll));
            }

            // The entry assembly's references are loaded by name only at run time, and only when
            // an entry assembly exists.
            if (!Execute.InDesignMode && availableAssemblies[0]!=null)
            {
                var x = availableAssemblies[0].GetReferencedAssemblies();
                availableAssemblies.AddRange(x.Select(Assembly.Load));
            }

            availableAssemblies.Add(Assembly.LoadFrom(path + "Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.dll"));
            availableAssemblies.Add(Assembly.LoadFrom(path + "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.dll"));
            availableAssemblies.Add(Assembly.LoadFrom(path + "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.dll"));

            AssemblySource.Instance.AddRange(availableAssemblies);

            return base.SelectAssemblies();
        }

        /// <summary>
        /// Shared by the recursive calls of one lookup. The outermost call stores the first name
        /// tried and calls for base types leave it alone, so the final error names the original
        /// view. It is cleared as each call ends.
        /// </summary>
        private static string _currentViewLocatorSearch = string.Empty;

        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            UIElement viewObject = null;
            String viewTypeName;

            if (modelType == null)
            {
                String errorMsg = "ERROR: AppBootstrapper.LocateForModelType() No model type supplied!";
                Trace.WriteLine(errorMsg);
                throw new SyleliaException(errorMsg, EnumErrorCode.Unknown);
            }

            // Generic names are cut at the backtick, so Bar`1 becomes Bar. Then every "Model" is
            // removed, so Foo.PL.ViewModels.SettingsViewModel becomes Foo.PL.Views.SettingsView.
            // The next line turns that into Foo.UI.Views.SettingsView.
            viewTypeName = modelType.FullName.Substring(0,
                modelType.FullName.IndexOf("`") < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`"))
                .Replace("Model", string.Empty);

            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");
            // These rewrites map stub and test-stub namespaces onto the real view namespaces.
            viewTypeName = viewTypeName.Replace("ViewStub", "View");
            viewTypeName = viewTypeName.Replace("Stub.UI", ".UI");
            viewTypeName = viewTypeName.Replace("Test.Stubs.UI", ".Libraries.UI.Views.Pages");

            if (context != null)
            {
                // With a context, the last four characters (normally "View") are dropped and the
                // context is appended. Foo.UI.Views.SettingsView with context Compact becomes
                // Foo.UI.Views.Settings.Compact.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }

            if (_currentViewLocatorSearch == string.Empty)
                _currentViewLocatorSearch = viewTypeName;

            // Every exported type of every registered assembly is compared, and the first exact
            // full-name match wins.
            var viewType = AssemblySource.Instance
                .SelectMany(assembly => assembly.GetExportedTypes(),
                    (assembly, type) => new { assembly, type })
                .Where(e => e.type.FullName == viewTypeName)
                .Select(e => e.type)
                .FirstOrDefault();

            if (viewType != null)
            {
                viewObject = ViewLocator.GetOrCreateViewType(viewType);
            }
            else
            {
                viewObject = LocateForModelBaseTypes(modelType, displayLocation, context, viewTypeName);
            }

            _currentViewLocatorSearch = string.Empty;

            // viewType is null here when the view came from a base-type lookup.
            Trace.WriteLine("View found: " + viewType);
            return viewObject;
        }

        private static UIElement LocateForModelBaseTypes(Type modelType, DependencyObject displayLocation, object context, String viewTypeName)
        {
            UIElement viewObject = null;
            // Climbing stops at Screen or at a type with no base, so Screen and its ancestors are
            // never searched; reaching that point throws.
            if (modelType.BaseType != null && modelType.BaseType != typeof(Screen))
            {
                viewObject = LocateForModelType(modelType.BaseType, displayLocation, context);
            }
            else
            {
                String errorMsg = $"ERROR: {_currentViewLocatorSearch} and view for base ViewModel type(s) not found.";

                Trace.WriteLine(errorMsg);
                // Cleared before throwing so the next lookup starts fresh.
                _currentViewLocatorSearch = string.Empty;
                throw new SyleliaException(errorMsg, EnumErrorCode.Unknown);
            }

            _currentViewLocatorSearch = string.Empty;

            return viewObject;
        }

        /// <summary>
        /// Set once in the constructor and left empty in design mode.
        /// </summary>
        private static string fingerprint = string.Empty;

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            ExceptionHandler.HandleUnhandledException(sender, e.Exception, fingerprint);
            // Marking the exception handled keeps WPF from shutting the application down after it
            // is reported.
            e.Handled = true;
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            Trace.WriteLine(sender.GetType() + " Application is exiting. Cleaning up threads and any unhandled exceptions.");
            // ThreadManager threads are cancelled first; the loop then logs each OS thread still
            // in the process along with its state.
            ThreadManager.Instance.CancelAllThreads();
            
            foreach (ProcessThread pt in Process.GetCurrentProcess().Threads)
            {
                Trace.WriteLine("ProcessThread: id=" + pt.Id + " -- " + pt.ThreadState);
            }
        }
    }
}
