/*
 * Starts the Diagnostics application on Caliburn.Micro, with a Unity container as the object
 * source and MEF plugins added into it. The constructor first runs Initialize, then points the IoC
 * hooks at the container, fills the container, and replaces view lookup with a naming rule. At
 * startup it loads theme dictionaries, sets the culture from the database and shows the
 * "startupwizard" shell as a dialog. Dispatcher exceptions and ThreadingExceptionMessage instances
 * both end in one handler, which unwraps reflection wrappers and publishes a message that shows
 * the error to the user.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Unity;
using Unity.Injection;
using CompositionContainer = System.ComponentModel.Composition.Hosting.CompositionContainer;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Diagnostics.Host
{
    internal sealed class ApplicationBootstrapper : BootstrapperBase, IHandle<ThreadingExceptionMessage>
    {
        private readonly IUnityContainer unity;
        private static string _currentViewLocatorSearch = string.Empty;

        private static string fingerprint = string.Empty;

        /// <summary>
        /// Passing true to the base ties the bootstrapper to the WPF Application, so OnStartup and
        /// OnUnhandledException run from its events. The container is filled during construction,
        /// before Startup fires, so the Resolve in OnStartup finds its registrations.
        /// </summary>
        public ApplicationBootstrapper()
            : base(true)
        {
            unity = new UnityContainer();

            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");
            Initialize();

            //better placed to initialize all caliburn micro extensions in a specific bootstrapper method
            //instead of doing everything in the Startup method
            IoC.GetInstance = GetInstance;

            Trace.WriteLine("[ApplicationBootstrapper] Get all instances ----------------------------------");
            IoC.GetAllInstances = GetAllInstances;
            Trace.WriteLine("[ApplicationBootstrapper] Build up ----------------------------------");
            IoC.BuildUp = BuildUp;

            Trace.WriteLine("[ApplicationBootstrapper] LocateForModelType");
            BuildContainer();
            ViewLocator.LocateForModelType = LocateForModelType;

            // Subscribe to event aggregator
            EA.Subscribe(this);
        }

        /// <summary>
        /// Registrations without a lifetime manager use Unity's default, which builds a new object
        /// on each resolve. RegisterInstance hands every caller the same object.
        /// </summary>
        public void BuildContainer()
        {
            // Registering the container in itself lets types that take IUnityContainer receive
            // this one.
            unity.RegisterInstance(unity);
            unity.RegisterInstance<IWindowManager>(new WindowManager());
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());

            var serverName = ConfigurationManager.AppSettings["ServerName"];
            var databaseName = ConfigurationManager.AppSettings["DatabaseName"];

            // The connection settings come from app.config and are passed as constructor
            // arguments, so these two providers need no further configuration.
            unity.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(
                new InjectionConstructor(serverName, databaseName));

            unity.RegisterInstance<IAllocationManager>(AllocationManager.Instance);
            // An empty or missing SerialPort setting falls back to COM3.
            string portName = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"]) ? ConfigurationManager.AppSettings["SerialPort"] : "COM3";
            unity.RegisterType<IInterfaceComms, InterfaceComms>(new InjectionConstructor(portName, false));

            unity.RegisterType<ISerialNumberDataProvider, SerialNumberDataProvider>(new InjectionConstructor(serverName, databaseName));

            unity.RegisterType<IBluetoothClassicDeviceDataProvider, BluetoothClassicDeviceDataProvider>();

            unity.RegisterType<IDiagnosticsModel, DiagnosticsModel>();
            unity.RegisterType<IFirmwareReFlashModel, FirmwareReFlashModel>();
            unity.RegisterType<IBluetoothAndPortResetModel, BluetoothAndPortResetModel>();
            unity.RegisterType<ICardAndVuDownloadModel, CardAndVuDownloadModel>();
            unity.RegisterType<IPowerManagementModel, PowerManagementModel>();
            unity.RegisterType<ISerialNumberModel, SerialNumberModel>();
            unity.RegisterType<IWirelessDiagnosticsModel, WirelessDiagnosticsModel>();

            unity.RegisterType<IDiagnosticsViewModel, DiagnosticsViewModel>();
            unity.RegisterType<IFirmwareReFlashViewModel, FirmwareReFlashViewModel>();
            unity.RegisterType<IBluetoothAndPortResetViewModel, BluetoothAndPortResetViewModel>();
            unity.RegisterType<ICardAndVuDownloadViewModel, CardAndVuDownloadViewModel>();
            unity.RegisterType<IPowerManagementViewModel, PowerManagementViewModel>();
            unity.RegisterType<ISerialNumberViewModel, SerialNumberViewModel>();
            unity.RegisterType<IWirelessDiagnosticsViewModel, WirelessDiagnosticsViewModel>();

            unity.RegisterType<KeyboardShellViewModel>();
            unity.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            Trace.WriteLine("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: " + AppDomain.CurrentDomain.GetAssemblies().Length + " assemblies loaded");

            string exeDirectory = AppDomain.CurrentDomain.BaseDirectory;

            // Only assemblies in the executable folder whose file names match these patterns are
            // scanned. A different build output name would leave the wizard definitions or plugins
            // out.
            var catalog = new AggregateCatalog(
                new DirectoryCatalog(exeDirectory, "*Diagnostics.Libraries.PL.WizardDefinitions.dll"),
                new DirectoryCatalog(exeDirectory, "*ApplicationFramework.Plugins.dll"));

            var container = new CompositionContainer(catalog);

            // Reading export.Value creates each part. The part is registered under its concrete
            // type, so a resolve by that class returns the MEF-built object instead of a new
            // Unity-built one.
            foreach (var export in container.GetExports<IPartImportsSatisfiedNotification>())
            {
                unity.RegisterInstance(export.Value.GetType(), export.Value);
            }

            Trace.WriteLine("ApplicationBootstrapper.BuildContainer() - AFTER MEF " + AppDomain.CurrentDomain.GetAssemblies().Length + " assemblies loaded");
        }

        /// <summary>
        /// The collected assemblies are added to AssemblySource directly, and the base result is
        /// returned. The view lookup below searches only assemblies in AssemblySource, so a view
        /// DLL missing from this list cannot be found.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            Debug.WriteLine("In SelectAssemblies");
            var loadedAssemblies = new List<Assembly>();
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;

            loadedAssemblies.Add(Assembly.GetEntryAssembly());
            loadedAssemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.Diagnostics.Libraries.UI.dll")));
            // Referenced assemblies are loaded by name, which brings in the entry assembly's PL
            // and other libraries along with their types.
            AssemblyName[] referencedAssemblies = loadedAssemblies[0].GetReferencedAssemblies();
            loadedAssemblies.AddRange(
                referencedAssemblies
                .Select(Assembly.Load));

            //Added globally because there can be more than one view/viewmodel dll
            loadedAssemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            loadedAssemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            loadedAssemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            AssemblySource.Instance.AddRange(loadedAssemblies);
            return base.SelectAssemblies();
        }

        /// <summary>
        /// Maps a view model to a view by name. Example:
        /// "…Diagnostics.Libraries.PL.ViewModels.Pages.DiagnosticsViewModel" loses every "Model"
        /// (giving "…PL.Views.Pages.DiagnosticsView") and then becomes
        /// "…Libraries.UI.Views.Pages.DiagnosticsView".
        /// </summary>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            if (modelType == null)
                return new TextBlock { Text = string.Format("No model type supplied!") };

            // Cutting at the backtick removes the generic arity suffix, so a generic view model
            // maps to a non-generic view name.
            string viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal))
                .Replace("Model", string.Empty);
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");

            if (context != null)
            {
                // With a context, the last four characters are dropped, which is "View" in the
                // usual case. "….DiagnosticsView" then becomes "….Diagnostics.<context>".
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }

            var viewType = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(),
                                                  (assembly, type) => new { assembly = assembly, type = type })
                                          .Where(e => e.type.FullName == viewTypeName)
                                          .Select(e => e.type).FirstOrDefault();

            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);

            // When no match is found, the base type is tried, so a view model without its own view
            // can use its base class's view. Reaching object, whose BaseType is null, yields the
            // placeholder text.
            return modelType.BaseType == null ? new TextBlock { Text = string.Format("{0} not found.", viewTypeName) } : LocateForModelType(modelType.BaseType, displayLocation, context);
        }

        /// <summary>
        /// The indexes 1 to 5 require App's resources to declare at least six merged dictionaries.
        /// Each one is filled from the themes assembly at the given path.
        /// </summary>
        protected override async void OnStartup(object sender, StartupEventArgs e)
        {
            Trace.WriteLine("[ApplicationBootstrapper] Start of on start up ----------------------------------");

            //add wpf resource themes
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T5/T5", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "/Images/T10/T10", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5], "/Images/T6/T6", "Fenmerex.WP.Themes");

            Trace.WriteLine("Calling Database to Set Culture ----------------------------------");
            // Set Culture from DB
            IAppEnvironmentDataProvider envProvider = unity.Resolve<IAppEnvironmentDataProvider>();
            // The culture is set before the wizard shell is resolved and shown.
            Resources.Utils.SetCulture(envProvider.GetCurrentLanguage().CultureCode);

            Trace.WriteLine("After Setting Culture Starting to show wizard----------------------------------");
            ScreenLayout.SetScreenOrientation(5);
            // The shell is resolved by the key "startupwizard" through IoC, which reaches
            // GetInstance and unity.Resolve with that name.
            await WM.ShowDialogAsync(IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        /// <summary>
        /// Reflection calls wrap errors in TargetInvocationException, and the loop unwraps every
        /// layer. Example: a TargetInvocationException around a TargetInvocationException around an
        /// IOException leaves the IOException.
        /// </summary>
        private void HandleUnhandledException(Exception exp)
        {
            while (exp is TargetInvocationException && exp.InnerException != null)
            {
                exp = exp.InnerException;
            }

            Trace.TraceInformation("Diagnostics::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);

            EA.Publish(new DisplayExceptionToUserMessage(exp, Common.XCut.Enum.EnumAppCode.Diagnostics, fingerprint, "C:\\Your Documents\\OptimoErrorLogs\\"));
        }

        protected override void BuildUp(object instance)
        {
            unity.BuildUp(instance.GetType(), instance);
        }

        /// <summary>
        /// Gives callers either an instance or an exception, never null.
        /// </summary>
        protected override object GetInstance(Type serviceType, string key)
        {
            object instance = unity.Resolve(serviceType, key);
            if (instance == null)
                throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Unity's ResolveAll returns named registrations, so the unnamed registrations made in
            // BuildContainer are not part of this result.
            return unity.ResolveAll(serviceType);
        }

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            // Marking the exception handled keeps the dispatcher running, so the application stays
            // open after the error is shown.
            e.Handled = true;
        }

        /// <summary>
        /// Exceptions from background work arrive here as messages and follow the same path as
        /// dispatcher exceptions. The handling is synchronous, so a completed task is returned.
        /// </summary>
        public Task HandleAsync(ThreadingExceptionMessage message, CancellationToken cancellationToken)
        {
            HandleUnhandledException(message.ThreadException);
            return Task.CompletedTask;
        }
    }
}
