/*
 * Starts the SE5000CS desktop application by building a Unity container, pointing Caliburn.Micro's
 * service lookup and view lookup at it, and then opening the startup wizard. The constructor runs
 * first: it routes the IoC delegates to GetInstance, GetAllInstances and BuildUp and fills the
 * static container through BuildContainer. OnStartup runs later. It loads theme dictionaries, sets
 * the culture, claims a COM port and registers it as IInterfaceComms before the wizard is shown.
 * Most services are built fresh on each resolve, but a few models are registered as single
 * instances so that wizard pages share their state. Unhandled dispatcher exceptions and published
 * thread exceptions both end in HandleUnhandledException, which logs them and publishes a
 * DisplayExceptionToUserMessage.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Unity;
using Unity.Injection;
using Unity.Lifetime;
using MefContrib.Integration.Unity;
using Caliburn.Micro;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.BL.Models;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.PL.ViewModels.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;

using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.SE5000CS.Host
{
    /// <summary>
    /// Passes itself as the owner object when requesting and releasing the COM port, so the same
    /// instance must be used for both calls. It also receives ThreadingExceptionMessage through its
    /// IHandle implementation.
    /// </summary>
    sealed class ApplicationBootstrapper : Bootstrapper
        , ICommsDisposableObject
        , IHandle<ThreadingExceptionMessage>
    {

        #region Member Variables

        /// <summary>
        /// Static so that the static LocateForModelType and BuildContainer can reach it.
        /// BuildContainer assigns it and every resolution path reads it, so nothing can be resolved
        /// before the constructor has built it.
        /// </summary>
        private static IUnityContainer _unity;

        #endregion

        #region Public Methods

        /// <summary>
        /// Passing useApplication true makes the base class hook the WPF Application's startup,
        /// exit and dispatcher-exception events, which is how OnStartup, OnExit and
        /// OnUnhandledException get called.
        /// </summary>
        public ApplicationBootstrapper()
            : base(useApplication: true)
        {
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            // IoC here is the alias to the Fenmerex helper class, not Caliburn's own IoC. The
            // delegates are method groups that read _unity only when invoked, so assigning them
            // before the container exists is harmless.
            IoC.GetInstance = this.GetInstance;
            IoC.GetAllInstances = this.GetAllInstances;
            IoC.BuildUp = this.BuildUp;

            // BuildContainer also assigns _unity itself; this assignment stores the same object
            // again.
            _unity = BuildContainer();

            // The container must already be built at this point. Outside the designer, this asks
            // it for every IPartImportsSatisfiedNotification, which creates those objects at
            // startup rather than on first use.
            if (!Execute.InDesignMode)
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();

            //Register Location for Views
            ViewLocator.LocateForModelType = LocateForModelType;

            // Subscribe this instance to the event aggregator so we'll receive the event messages.
            EA.Subscribe(this);
        }

        /// <summary>
        /// Fills AssemblySource directly, and LocateForModelType searches exactly that collection
        /// for view types. The method's return value is whatever the base implementation provides.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            Debug.WriteLine("In SelectAssemblies");
            // The entry assembly must stay at index 0, because the referenced-assembly step below
            // reads list[0].
            var list = new List<Assembly> { Assembly.GetEntryAssembly() };
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;

            //also load the UI assembly;
            list.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.SE5000CS.Libraries.UI.dll")));

            // Loads each assembly that the entry assembly references, by its full name.
            list.AddRange(list[0].GetReferencedAssemblies().Select(Assembly.Load));

            list.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));

            list.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));

            list.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            list.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "FenmeRex.WP.Common.Controls.KeyboardControl.dll")));

            AssemblySource.Instance.AddRange(list);
            return base.SelectAssemblies();
        }

        protected override void BuildUp(object instance)
        {
            // Lets Unity inject dependencies into an object it did not create, using the object's
            // runtime type.
            _unity.BuildUp(instance.GetType(), instance);
        }

        /// <summary>
        /// An empty or null key resolves the default, unnamed registration; ShowWizard uses the key
        /// form with "startupwizard".
        /// </summary>
        protected override object GetInstance(Type serviceType, string key)
        {
            var instance = _unity.Resolve(serviceType, key);
            // A null result becomes an ApplicationException that names the contract type.
            if (instance == null)
                throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Unity's ResolveAll returns only named registrations, so an interface registered
            // without a name does not appear in this sequence.
            return _unity.ResolveAll(serviceType);
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // Indices 1 to 8 assume the application resources declare at least nine merged
            // dictionaries in this order. Index 0 is left as declared, and a shorter list throws
            // ArgumentOutOfRangeException here.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T20/T20", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "/Images/T19/T19", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], "/Images/T11/vehicles/T11_SE5000", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5], "/Images/T11/vehicles/T11_1381", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[6], "/Images/T11/logos/T11_logos", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[7], "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[8], "/Images/T10/T10", "Fenmerex.WP.Themes");

            // The culture is set from the stored language before the wizard is created, so that
            // views built afterwards use it.
            IAppEnvironmentDataProvider appEnvironmentDataProvider = _unity.Resolve<IAppEnvironmentDataProvider>();
            Utils.SetCulture(appEnvironmentDataProvider.GetCurrentLanguage().CultureCode);

            RenesasCommsProcessor.InitialiseRenesas();

            // This must come before ShowWizard. Registrations that name typeof(IInterfaceComms)
            // can only be satisfied once this instance is registered.
            RegisterInterfaceComms();

            // Always show wizard on start up
            ShowWizard();
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            // Releases the port under the same owner object, this, that RegisterInterfaceComms
            // used to request it.
            IAllocationManager allocationManager = IoC.Get<IAllocationManager>();
            allocationManager.ReleaseComPort(this);

            base.OnExit(sender, e);
        }

        private void RegisterInterfaceComms()
        {
            IAllocationManager allocationManager = IoC.Get<IAllocationManager>();
            // The allocation manager returns the port as an object typed more loosely, and the
            // cast throws InvalidCastException if it is not an IInterfaceComms.
            IInterfaceComms iInterfaceComms = (IInterfaceComms)allocationManager.RequestComPort(this);

            // Registered as an instance, so every later resolve of IInterfaceComms, including the
            // models and providers that take it in their constructors, shares this one port
            // object.
            _unity.RegisterInstance<IInterfaceComms>(iInterfaceComms);
        }

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Only exceptions raised on the UI dispatcher arrive here; exceptions from other
            // threads come in through HandleAsync.
            HandleUnhandledException(e.Exception);

            // Prevent default unhandled exception processing
            e.Handled = true;
        }

        /// <summary>
        /// Builds a view type name from the model's full name and searches AssemblySource for an
        /// exported type with exactly that name. For example,
        /// Fenmerex.X.PL.ViewModels.Pages.FooViewModel becomes Fenmerex.X.UI.Views.Pages.FooView,
        /// because every "Model" is removed (so "ViewModels" becomes "Views") and ".PL." becomes
        /// ".UI.". If that name is not found, the search repeats with the base type, and a
        /// TextBlock naming the last attempt is returned once the chain ends.
        /// </summary>
        static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            Debug.WriteLine("In LocateForModelType");
            if (modelType == null)
            {
                return new TextBlock() { Text = string.Format("No model type supplied!") };
            }

            // Cuts the name off at the first backtick so that a generic type such as Foo`1[[...]]
            // is matched by its plain name. Then it removes every "Model" substring, including
            // those inside namespace segments.
            string viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);

            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");

            // With a context, the name is expected to end in "View": the four characters are
            // removed and the context is appended. For example, Fenmerex.X.UI.Views.Pages.FooView
            // with context "Edit" becomes Fenmerex.X.UI.Views.Pages.Foo.Edit.
            if (context != null)
            {
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + (context != null ? context.ToString() : null);
            }

            // Scans every exported type of every assembly in AssemblySource on each call and takes
            // the first whose full name matches exactly.
            var viewType = AssemblySource.Instance
                .SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type })
                .Where(e => e.type.FullName == viewTypeName)
                .Select(e => e.type)
                .FirstOrDefault();

            if (viewType != null)
            {
                return ViewLocator.GetOrCreateViewType(viewType);
            }

            // Recursing on the base type lets a derived view model reuse its base class's view.
            // The chain ends at System.Object, whose BaseType is null.
            if (modelType.BaseType != null)
            {
                return LocateForModelType(modelType.BaseType, displayLocation, context);
            }

            return new TextBlock() { Text = string.Format("{0} not found.", viewTypeName) };
        }

        #endregion

        #region Unhandled Exception Handling

        /// <summary>
        /// Completes synchronously; the exception is logged and published before the completed task
        /// is returned.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            this.HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void HandleUnhandledException(Exception exp)
        {
            // Jump to the actual exception (as they are ALWAYS hidden in a target invocation exception)
            while (exp is TargetInvocationException && exp.InnerException != null)
            {
                exp = exp.InnerException;
            }

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);

            // AppSettings returns null if the key is absent. EventLog.WriteEntry then throws, and
            // the catch below only traces a warning.
            string eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];

            // The event source name comes from the EventSourceName app setting.
            // EventLog.WriteEntry needs that source to exist or be creatable by the current user;
            // otherwise it throws, which is caught and traced here.
            try
            {
                System.Diagnostics.EventLog.WriteEntry(eventSourceName, exp.ToString(), System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception logExp)
            {
                Trace.TraceWarning("SE5000CS::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
            }

            // args[0] is the executable path, so args[1] is the first real argument. Only an
            // exact, case-sensitive "1381" selects the SE5000CS1381 code; anything else, including
            // no argument, selects SE5000.
            string[] args = Environment.GetCommandLineArgs();

            if (args.Length > 1 && args[1].Equals("1381"))
            {
                EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.SE5000CS1381));
            }
            else
            {
                EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.SE5000));
            }
        }

        #endregion

        #region Private Methods

        private void ShowWizard()
        {
            // The screen orientation is set before the wizard dialog is opened.
            ScreenLayout.SetScreenOrientation(Display.Landscape180);

            //Start wizard here, startup wizard is specified in pluginXML
            WM.ShowDialog(IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        /// <summary>
        /// Registrations without a lifetime manager produce a new object on each resolve, while
        /// RegisterInstance returns the same object every time. In InjectionConstructor, a
        /// typeof(X) argument is resolved from the container and any other value is passed as is.
        /// Order does not matter as long as everything is registered before it is resolved; for
        /// example, ITachoDataProvider is named as a dependency on the SettingsDataProvider line
        /// but registered further down.
        /// </summary>
        private static IUnityContainer BuildContainer()
        {
            Debug.WriteLine("In BuildContainer");
            // Both values are null if the settings are missing, and null is then passed to every
            // data provider constructor that takes them.
            string productKeyDBServer = ConfigurationManager.AppSettings["ServerName"];
            string productKeyDatabase = ConfigurationManager.AppSettings["DatabaseName"];

            _unity = new UnityContainer();

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::Resolving : WindowManagers");
            // Registering the container as an instance of itself lets resolved types take
            // IUnityContainer as a dependency.
            _unity.RegisterInstance<IUnityContainer>(_unity);
            _unity.RegisterInstance(typeof(IWindowManager), new WindowManager());
            _unity.RegisterInstance(typeof(IEventAggregator), new EventAggregator());

            // When the same interface is registered again without a name, Unity keeps the later
            // mapping, so the registration further down decides what IKLineFingerprint resolves
            // to.
            _unity.RegisterType<IKLineFingerprint, FingerprintDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase));

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::Resolving : AppEnvironmentDataProvider");
            _unity.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase));

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::Resolving : DataProviders");
            _unity.RegisterType<ISettingsDataProvider, SettingsDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase, typeof(ITachoDataProvider)));
            _unity.RegisterType<IManufacturerDataProvider, ManufacturerDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase));
            _unity.RegisterType<IVehicleDataProvider, VehicleDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase));
            _unity.RegisterType<IConfigureTachoDataProvider, ConfigureTachoDataProvider>(new InjectionConstructor(typeof(IKLineFingerprint), productKeyDBServer, productKeyDatabase));
            _unity.RegisterType<IVerifyTachoDataProvider, VerifyTachoDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase));
            _unity.RegisterType<IProductKeyDataProvider, ProductKeyDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase));
            _unity.RegisterType<ISE5000UserConfigsDataProvider, SE5000UserConfigsDataProvider>();

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::Resolving : Models");
            _unity.RegisterType<ITachoConnectModel, TachoConnectModel>(new InjectionConstructor(typeof(ITachoConnectKLineProvider), typeof(ITachoDataProvider)));
            _unity.RegisterType<IManufacturerSelectionModel, ManufacturerSelectionModel>(new InjectionConstructor(typeof(IManufacturerDataProvider)));
            _unity.RegisterType<IVehicleSelectionModel, VehicleSelectionModel>(new InjectionConstructor(typeof(IVehicleDataProvider)));
            _unity.RegisterType<IConfigureTachoModel, ConfigureTachoModel>(new InjectionConstructor(typeof(IConfigureTachoDataProvider), typeof(IInterfaceComms), typeof(IManufacturerDataProvider)));
            _unity.RegisterType<IVerifyTachoModel, VerifyTachoModel>(new InjectionConstructor(typeof(IVerifyTachoDataProvider), typeof(IManufacturerDataProvider), typeof(IVehicleDataProvider)));
            _unity.RegisterType<IProductKeyModel, ProductKeyModel>(new InjectionConstructor(typeof(IProductKeyDataProvider)));
            _unity.RegisterType<IOEMPartNumberModel, OEMPartNumberModel>(new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IKLineFingerprint), typeof(IVerifyTachoDataProvider)));
            _unity.RegisterType<ISE5000UserConfigsModel, SE5000UserConfigsModel>(new InjectionConstructor(typeof(ISE5000UserConfigsDataProvider)));
            _unity.RegisterType<ISE5000CreateNewConfigurationModel, SE5000CreateNewConfigurationModel>(new InjectionConstructor(typeof(IInterfaceComms), typeof(ITachographInformation)));
            _unity.RegisterType<ISE5000WriteUserConfigurationModel, SE5000SendUserConfigurationModel>(new InjectionConstructor(typeof(IInterfaceComms), typeof(ITachographInformation)));

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::Resolving : ViewModels");
            _unity.RegisterType<ISE5000MenuViewModel, SE5000MenuViewModel>();
            _unity.RegisterType<ISE5000UserConfigsViewModel, SE5000UserConfigsViewModel>(new InjectionConstructor(typeof(ISE5000UserConfigsModel), typeof(ISE5000ActiveUserConfigModel), typeof(ISE5000CSModel)));
            _unity.RegisterType<ISE5000ReadParametersViewModel, SE5000ReadParametersViewModel>(new InjectionConstructor(typeof(ISE5000CreateNewConfigurationModel)));
            _unity.RegisterType<ISE5000SaveUserConfigViewModel, SE5000SaveUserConfigViewModel>(new InjectionConstructor(typeof(ISE5000UserConfigsModel), typeof(ISE5000UserConfigsDataProvider), typeof(ISE5000FinalPageModel)));
            _unity.RegisterType<ISE5000FinalWizardPageViewModel, SE5000FinalWizardPageViewModel>(new InjectionConstructor(typeof(ISE5000FinalPageModel)));
            _unity.RegisterType<ITachoSelectViewModel, TachoSelectViewModel>(new InjectionConstructor(typeof(ISE5000CSModel), typeof(ITachoConnectModel)));
            _unity.RegisterType<IManufacturerSelectionViewModel, ManufacturerSelectionViewModel>(new InjectionConstructor(typeof(ISE5000CSModel), typeof(IVerifyTachoModel), typeof(IOEMPartNumberModel)));
            _unity.RegisterType<IVehicleSelectionViewModel, VehicleSelectionViewModel>(new InjectionConstructor(typeof(ISE5000CSModel)));
            _unity.RegisterType<IConfigureTachoViewModel, ConfigureTachoViewModel>(new InjectionConstructor(typeof(ISE5000CSModel), typeof(IConfigureTachoModel)));
            _unity.RegisterType<IVerifyTachoViewModel, VerifyTachoViewModel>(new InjectionConstructor(typeof(IVerifyTachoModel)));
            // The view model sets its own app code and description (part 145): its only constructor
            // takes the model.
            _unity.RegisterType<IProductKeyViewModel, ProductKeyViewModel>(new InjectionConstructor(typeof(IProductKeyModel)));
            _unity.RegisterType<IOEMPartNumberViewModel, OEMPartNumberViewModel>(new InjectionConstructor(typeof(IOEMPartNumberModel), typeof(IPageViewContext), typeof(ITachoDataProvider)));
            _unity.RegisterType<ISE5000WriteParametersViewModel, SE5000WriteParametersViewModel>(new InjectionConstructor(typeof(ISE5000WriteUserConfigurationModel), typeof(ISE5000FinalPageModel), typeof(ISE5000ActiveUserConfigModel)));
            _unity.RegisterType<ITachoConnectKLineProvider, TachoConnectKLineProvider>(new InjectionConstructor(typeof(IKLineFingerprint)));
            _unity.RegisterType<ITachoInformationKLineProvider,TachoInformationKLineProvider>(new InjectionConstructor(typeof(IInterfaceComms), typeof(ITachoDataProvider), typeof(ITachoConnectKLineProvider), typeof(IKLineMessageRoutines), typeof(IKLineFingerprint)));
            _unity.RegisterType<IOEMPartNumberComms,OEMPartNumberComms>();

            _unity.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

            // ExternallyControlledLifetimeManager keeps only a weak reference. The same
            // TachographInformation is handed out while something else holds it, and a new one is
            // built after it has been collected.
            _unity.RegisterType<ITachographInformation, TachographInformation>(new ExternallyControlledLifetimeManager());

            _unity.RegisterType<ITachoType, TachoType>();

            _unity.RegisterType<ITachoParametersDataProvider, TachoParametersDataProvider>(new InjectionConstructor(typeof(ITachoParameterHelpers), productKeyDBServer, productKeyDatabase));
            _unity.RegisterType<ITachoDataProvider, TachoDataProvider>(new InjectionConstructor(typeof(ITachoParametersDataProvider), productKeyDBServer, productKeyDatabase));

            _unity.RegisterType<ITachoParameterHelpers, TachoParameterHelpers>(new InjectionConstructor(typeof(ITachographInformation)));

            _unity.RegisterType<IKLineFingerprint, FingerprintDataProvider>(new InjectionConstructor(productKeyDBServer, productKeyDatabase));
            _unity.RegisterType<IKLineMessageRoutines, KLineMessageRoutines>();
            _unity.RegisterType<IFormatDisplayCalibrationParameters, FormatDisplayCalibrationParameters>();
            _unity.RegisterType<IFormatSendCalibrationParameters, FormatSendCalibrationParameters>();

            _unity.RegisterType<ITachoConnectKLineProvider, TachoConnectKLineProvider>(new InjectionConstructor(typeof(IKLineFingerprint)));
            _unity.RegisterType<ITachoParametersKLineProvider, TachoParametersKLineProvider>(new InjectionConstructor(typeof(IInterfaceComms), typeof(IKLineMessageRoutines), typeof(IFormatDisplayAnnex1bParameters), typeof(IFormatSendAnnex1bParameters)));
            _unity.RegisterType<ITachoInformationKLineProvider, TachoInformationKLineProvider>(new InjectionConstructor(typeof(IInterfaceComms), typeof(ITachoDataProvider), typeof(ITachoConnectKLineProvider), typeof(IKLineMessageRoutines), typeof(IKLineFingerprint)));
            _unity.RegisterType<ITachoKLineProvider, TachoKLineProvider>(new InjectionConstructor(typeof(IInterfaceComms), typeof(ITachoDataProvider), typeof(IKLineMessageRoutines), typeof(ITachoParametersKLineProvider), typeof(ITachoInformationKLineProvider), typeof(IKLineFingerprint)));

            // These three models are single shared instances, so every view model that takes them
            // reads and writes the same state across wizard pages. SE5000CSModel gets its own data
            // providers constructed directly here, not taken from the container.
            _unity.RegisterInstance<ISE5000CSModel>(new SE5000CSModel(new ManufacturerDataProvider(productKeyDBServer, productKeyDatabase), new VehicleDataProvider(productKeyDBServer, productKeyDatabase)));
            _unity.RegisterInstance<ISE5000FinalPageModel>(new SE5000FinalPageModel());
            _unity.RegisterInstance<ISE5000ActiveUserConfigModel>(new SE5000ActiveUserConfigModel());

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::Resolving : Misc Models");
            _unity.RegisterType<IManufacturer, Manufacturer>();
            _unity.RegisterType<IVehicle, Vehicle>();
            _unity.RegisterType<ICountryType, CountryType>();
            _unity.RegisterType<ILanguageType, LanguageType>();
            _unity.RegisterType<IRollingRoadDetails, RollingRoadDetails>();
            _unity.RegisterType<IWorkshopCalibrationSettings, WorkshopCalibrationSettings>();
            _unity.RegisterType<IWorkshopSettings, WorkshopSettings>();

            Trace.TraceInformation("SE5000CS::ApplicationBootstrapper::Resolving : Keypad");
            _unity.RegisterType<KeyboardShellViewModel>();
            _unity.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            Trace.WriteLine(string.Format("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));

            // The MEF catalogs scan the executable's folder, not the current working directory.
            string appPath = AppDomain.CurrentDomain.BaseDirectory;

            // Each DirectoryCatalog loads every DLL in the folder whose file name matches the
            // wildcard, so renaming an assembly can quietly drop its parts.
            var catalog1 = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(appPath, "*SE5000CS.Libraries.PL.WizardDefinitions.dll");
            var catalog2 = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(appPath, "*Attributes.dll");
            var catalog3 = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(appPath, "*ApplicationFramework.Plugins.dll");
            var catalog4 = new System.ComponentModel.Composition.Hosting.DirectoryCatalog(appPath, "*Common.Services.Libraries.KLine.TachoProvider.dll");
            var aggregateCatalog = new System.ComponentModel.Composition.Hosting.AggregateCatalog(catalog1, catalog2, catalog3, catalog4);
            // RegisterCatalog from MefContrib links the catalog to the container, so parts
            // exported from the matched assemblies can be resolved through the same container as
            // the Unity registrations.
            _unity.RegisterCatalog(aggregateCatalog);

            // Comparing this count with the one traced before the catalogs were created shows how
            // many assemblies the catalogs loaded.
            Trace.WriteLine(string.Format("ApplicationBootstrapper.BuildContainer() - AFTER MEF {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));
            return _unity;
        }

        #endregion

        #region Dispose

        public void Dispose()
        {
        }

        #endregion

    }
}
