using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using Caliburn.Micro;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Applications.Calibration.Libraries.BL;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Models;
using Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Calibration.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Calibration.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Themes;
using System.Windows.Threading;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Applications.Calibration.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Calibration.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.Calibration.BL.Interfaces.Models;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using BL_Calibration_Interfaces = Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Calibration.Host
{
    /// <summary>
    /// Interaction logic for App.xaml
    /// </summary>
    public partial class App : Application
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public App()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Reactivate existing instance
        /// </summary>
        public void Activate()
        {
            // Reactivate application's main window
            if (MainWindow != null)
            {
                Trace.WriteLine("App.Activate: Reactivating existing app main window.");
                MainWindow.Activate();
            }
        }
    }

    /// <summary>
    /// Custom bootstrapper for applications using Unity
    /// </summary>
    sealed class ApplicationBootstrapper : Bootstrapper,
        IHandle<ThreadingExceptionMessage>
    {
        #region Fields
        private readonly IUnityContainer _unity;
        #endregion

        #region Methods
        /// <summary>
        /// Override startup logic.
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">Arguments</param>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // --------- Resolve any shared resource dictionaries here ---------
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            // The merged dictionary indexes 1 to 4 depend on the order of the dictionaries in
            // App.xaml; reordering them there breaks these lookups.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T5/T5", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "/Images/T10/T10", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], @"/Images/T10/Keypad_Landscape/T10_Keypad_Landscape", "Fenmerex.WP.Themes");
            // ---------------- Initialise Comm System ---------------------------
            RenesasCommsProcessor.InitialiseRenesas();
            // --------- Determine the current language code ---------
            var environment = _unity.Resolve<IAppEnvironmentDataProvider>();
            // The culture is set before the wizard is shown so its first page is localized.
            Utils.SetCulture(environment.GetCurrentLanguage().CultureCode);

            // Opens the wizard as a modal dialog, so startup finishes only when the wizard is
            // closed.
            ShowWizard();
        }

        /// <summary>
        /// Overriden the base method handling unhandled exceptions.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">Event arguments.</param>
        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled keeps the application running after the error is
            // logged and shown.
            HandleUnhandledException(e.Exception);
            e.Handled = true;
        }

        /// <summary>
        /// Handle the application using exception message.
        /// </summary>
        /// <param name="message"></param>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Exceptions from other threads arrive here through the event aggregator, because the
            // dispatcher handler only sees exceptions on the UI thread.
            HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Unified handling of the application unhandled exceptions.
        /// </summary>
        /// <param name="exp">Exception object.</param>
        private void HandleUnhandledException(Exception exp)
        {
            // 1.) Cut off the preceding wrappers of the TargetInvocationException
            //     or wrapped ThreadingExceptionMessage to get to the original exception.
            while (exp is System.Reflection.TargetInvocationException && exp.InnerException != null)
            {
                // Only TargetInvocationException wrappers are removed; other wrapper types are
                // logged as they are.
                exp = exp.InnerException;
            }
            // 2.) Decide on the course of action for the exception.
            // Show again pop-up dialog box to the user. (DisplayExceptionToUserMessage)
            // Log the exception to the Application Event Log.
            Trace.TraceInformation("Calibration::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);
            
            // If the EventSourceName setting is missing or the source cannot be used, WriteEntry
            // throws; that failure is traced so the dialog below is still shown.
            var source = ConfigurationManager.AppSettings["EventSourceName"];
            try
            {
                System.Diagnostics.EventLog.WriteEntry(source, exp.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception logExp)
            {
                Trace.TraceError("Calibration::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
            }

            // Show the exception dialog box to the user.
            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.Calibration));
        }

        /// <summary>
        /// Show the wizard
        /// </summary>
        private void ShowWizard()
        {
            // The T10 layout is applied before the wizard is created so its views use that
            // orientation.
            ScreenLayout.SetScreenOrientation(EnumToolTypeCode.T10);
            // The wizard shell is resolved by the name "startupwizard", which must be exported by
            // one of the catalogs registered in BuildContainer.
            WM.ShowDialog(IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        /// <summary>
        /// Create the Unity container and register instances into the IoC container.
        /// </summary>
        /// <returns>IUnityContainer</returns>
        private static IUnityContainer BuildContainer()
        {
            Debug.WriteLine("In BuildContainer");
            var serverName = ConfigurationManager.AppSettings["ServerName"];
            var databaseName = ConfigurationManager.AppSettings["DatabaseName"];

            // NOTE: The new Unity container only contains a single default container registered 
            //       during instance creation. A call to CreateChildContainer is required 
            //       to get a new child container.
            IUnityContainer container = new UnityContainer();
            // Register the container itself.
            container.RegisterInstance(container);
            // Register the window manager.
            container.RegisterInstance<IWindowManager>(new WindowManager());
            // Register the event aggregator.
            container.RegisterInstance<IEventAggregator>(new EventAggregator());


            // Register the calibration classes, first the environment data provider with database name and server name, then the com port services.
            // We need to register the ICredentials so that pages can then access theuser name/password required to modify/add Calibration Station ID
            container.RegisterType<ICredentials, Credentials>(new InjectionConstructor("Operator", "OPTIMO", "PASSWORD_PLACEHOLDER"));

            // Each resolve creates a new provider bound to the server and database names from app
            // settings.
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(serverName, databaseName));

            // The allocation manager is one shared instance, so every model and data provider uses
            // the same COM allocation state.
            container.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

            // Falls back to COM3 when the SerialPort setting is missing or empty.
            var serialPort = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"]) ? ConfigurationManager.AppSettings["SerialPort"] : "COM3";

            // The serial port name is fixed at registration time, so changing the setting needs a
            // restart.
            container.RegisterType<IInterfaceComms, InterfaceComms>(new InjectionConstructor(serialPort, false));

            container.RegisterType<IFrequencyCalibrationDataProvider, FrequencyCalibrationDataProvider>(new InjectionConstructor(serverName,databaseName));
            container.RegisterType<BL_Calibration_Interfaces.IFrequencyCalibrationModel, FrequencyCalibrationModel>(new InjectionConstructor(typeof(IAllocationManager), typeof(IFrequencyCalibrationDataProvider), typeof(ICredentials)));

            container.RegisterType<ICalibrationModel, CalibrationModel>();

            container.RegisterType<BL_Calibration_Interfaces.IFirmwareVerificationModel, FirmwareVerificationModel>(new InjectionConstructor(typeof(IFirmwareVerificationModelDataProvider)));

            // This registration replaces the one above, so the model is built by Unity's default
            // constructor choice rather than the listed three dependencies.
            container.RegisterType<BL_Calibration_Interfaces.IFrequencyCalibrationModel, FrequencyCalibrationModel>();           
            container.RegisterType<ICalibrationViewModel, CalibrationViewModel>();
            container.RegisterType<IFirmwareVerificationViewModel, FirmwareVerificationViewModel>(new InjectionConstructor(typeof(BL_Calibration_Interfaces.IFirmwareVerificationModel), typeof(IPageViewContext)));
            container.RegisterType<IFrequencyCalibrationViewModel, FrequencyCalibrationViewModel>(new InjectionConstructor(typeof(BL_Calibration_Interfaces.IFrequencyCalibrationModel)));
            container.RegisterType<IFirmwareVerificationModelDataProvider, FirmwareVerificationDataProvider>(new InjectionConstructor(typeof(IAllocationManager)));
            container.RegisterType<KeyboardShellViewModel>();
            container.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            
            Trace.WriteLine(string.Format("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));

            // The plugin folder is the application's base directory, independent of the working
            // directory.
            string exePath = AppDomain.CurrentDomain.BaseDirectory;
            // First create the catalog and then register it.
            ComposablePartCatalog[] catalogs =
                {
                    new DirectoryCatalog(exePath, "*Attributes.dll"),
                    new DirectoryCatalog(exePath, "*Calibration.Libraries.PL.WizardDefinitions.dll"),
                    new DirectoryCatalog(exePath, "*ApplicationFramework.Plugins.dll")
                };
            var catalog = new AggregateCatalog(catalogs);
            // MEF parts from these DLLs become resolvable through Unity alongside the
            // registrations above.
            container.RegisterCatalog(catalog, false);

            Trace.WriteLine(string.Format("ApplicationBootstrapper.BuildContainer() - AFTER MEF {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));

            return container;

        }//END BuildContainer
        #endregion

        #region APPLICATION SPECIFIC IMPLEMENTATION
        /// <summary>
        /// Builds the assembly list that Caliburn.Micro searches for views and view models.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            Debug.WriteLine("In SelectAssemblies");

            // Includes the entry assembly and every assembly it references.
            List<Assembly> assemblies = new List<Assembly>() { Assembly.GetEntryAssembly() };

            // The UI assemblies are loaded from the application's base directory.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.Calibration.Libraries.UI.dll")));

            var assemblyNames = assemblies[0].GetReferencedAssemblies();
            assemblies.AddRange(assemblyNames.Select(Assembly.Load));

            //Load the Framework assemblies
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            // keyboard control libraries are added here
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "FenmeRex.WP.Common.Controls.KeyboardControl.dll")));


            // Assemblies are added to AssemblySource directly; the base call then returns its
            // default set.
            AssemblySource.Instance.AddRange(assemblies);

            return base.SelectAssemblies();
        }


        /// <summary>
        /// Locates the view type based upon the model type.
        /// </summary>
        /// <param name="modelType">The model type.</param>
        /// <param name="displayLocation">The display location.</param>
        /// <param name="context">The context.</param>
        /// <returns>The view type name.</returns>
        static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            // Replaces Caliburn's view lookup: it maps a view-model type name to a view type name
            // and walks up the base types until a match is found.
            if (modelType == null)
                return new System.Windows.Controls.TextBlock() { Text = $"No model type supplied!" };

            // VIEW name are formatted differnetly then the MODEL. This prerequisites a contract between 
            // the View-Model assemblies regarding the naming conventions.
            var viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0
                ? modelType.FullName.Length
                : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);

            // Example: "X.PL.ViewModels.FooViewModel" becomes "X.UI.Views.FooView", after removing
            // "Model" and swapping ".PL." for ".UI.".
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");
            if (context != null)
            {
                // With a context, the trailing four characters (normally "View") are replaced,
                // e.g. "X.UI.Views.Foo.Landscape".
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName += "." + context;
            }

            // GetExportedTypes is scanned on every lookup, so cost grows with the number and size
            // of the assemblies.
            var viewType = (from assembly in AssemblySource.Instance
                            from type in assembly.GetExportedTypes()
                            where type.FullName == viewTypeName
                            select type).FirstOrDefault();

            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);

            // If no view is found anywhere in the inheritance chain, a placeholder TextBlock
            // naming the missing view is returned instead of an exception.
            return modelType.BaseType != null
                ? LocateForModelType(modelType.BaseType, displayLocation, context)
                : new System.Windows.Controls.TextBlock() { Text = $"{viewTypeName} not found." };
        }
        #endregion

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationBootstrapper()
            : base(true)
        {
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            // Overrides to the IoC container
            IoC.GetInstance = GetInstance;
            // The IoC hooks must be assigned before BuildContainer and the IoC.Get below, because
            // both resolve through them.
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            _unity = BuildContainer();

            // Resolving every IPartImportsSatisfiedNotification forces MEF parts to be created
            // now; this is skipped in the designer.
            if (!Execute.InDesignMode)
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();

            ViewLocator.LocateForModelType = LocateForModelType;

            // Subscribing lets thread exceptions sent as ThreadingExceptionMessage reach Handle.
            EA.Subscribe(this);
        }

        protected override void BuildUp(object instance)
        {
            _unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            var instance = _unity.Resolve(serviceType, key);
            if (instance != null)
                return instance;

            // Unity normally throws rather than returning null, so this branch covers only a null
            // instance that was registered directly.
            throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return _unity.ResolveAll(serviceType);
        }


    }//END ApplicationBootstrapper
}//END namespace
