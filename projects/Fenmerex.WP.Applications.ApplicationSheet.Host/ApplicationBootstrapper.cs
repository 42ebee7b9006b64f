/*
 * Wires the application together. The constructor points the IoC helper and Caliburn's view
 * locator at this class, then builds a Unity container holding data providers, models, view
 * models, services and MEF catalog parts. On startup it starts the screen orientation listener,
 * merges the theme resource dictionaries in a fixed order, sets the culture from the current
 * language and shows the startup wizard as a dialog; on exit it stops that same listener.
 * Dispatcher exceptions and ThreadingExceptionMessage events go through one handler that logs the
 * error and publishes it for display to the user. Views are found by turning a view model's type
 * name into a view type name and searching the assemblies that SelectAssemblies adds to
 * AssemblySource.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Caliburn.Micro;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.BL.Models;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.ApplicationSheet.Host
{
    /// <summary>
    /// The constructor subscribes this instance to the event aggregator, and that is how a
    /// ThreadingExceptionMessage reaches HandleAsync.
    /// </summary>
    sealed class ApplicationBootstrapper : Bootstrapper, IHandle<ThreadingExceptionMessage>
    {
        /// <summary>
        /// Built once in the constructor; GetInstance, GetAllInstances, BuildUp and OnStartup all
        /// resolve through it.
        /// </summary>
        private readonly IUnityContainer _unity;

		/// <summary>
		/// Set by SetUpThread during OnStartup and stopped in OnExit; it is null until startup has
		/// run.
		/// </summary>
		private IScreenOrientationListener screenListener;

        #region Initialisation
        protected override void OnStartup(object sender, StartupEventArgs e)
        {

            Trace.TraceInformation("ApplicationBootstrapper.OnStartup({0}, {1}) - started", sender, e);
            // Runs first because it resolves the listener through IoC, which the constructor has
            // already pointed at the container.
            SetUpThread();
            // NOTE: The orders that those resources should be merged is important they also need to maintain a really loose coupling between each other, 
            // so care should be taken to ensure they remain that way. Generic must be first, then extra theme on top, logos must be after theme etc.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            // Each call fills an existing slot, so App.xaml must declare at least seven merged
            // dictionaries or the indexing throws; slot 0 is not touched here.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T20/T20", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "/Images/T19/T19", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], "/Images/T11/T11", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5], "/Images/T11/logos/T11_logos", "Fenmerex.WP.Themes");
			SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[6], "/Images/T21/T21", "Fenmerex.WP.Themes");
			// The culture is set before ShowWizard, so the wizard's views are created under the
			// current language.
			IAppEnvironmentDataProvider appEnv = _unity.Resolve<IAppEnvironmentDataProvider>();
			Utils.SetCulture(appEnv.GetCurrentLanguage().CultureCode);
            ShowWizard();
        }

        #endregion

        #region ExitHandling

		protected override void OnExit(object sender, EventArgs e)
		{
			// Stops the same listener instance that SetUpThread started, then lets the base
			// shutdown run.
			screenListener.StopListening();
			base.OnExit(sender, e);
		}

		#endregion

        #region Exception Handling

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
			HandleUnhandledException(e.Exception);
            // Marking the exception handled keeps WPF from shutting the application down after the
            // dispatcher error.
            e.Handled = true;
        }

        /// <summary>
        /// Runs synchronously, and the returned task is already complete.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void HandleUnhandledException(Exception exp)
        {
            // Unwraps reflection wrappers: a TargetInvocationException around another
            // TargetInvocationException around an InvalidOperationException ends as the
            // InvalidOperationException. The loop stops at a wrapper that has no inner exception.
            while (exp is TargetInvocationException && exp.InnerException != null)
                exp = exp.InnerException;

			Trace.TraceInformation("ApplicationSheet::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);

			// EventSourceName must be set in app settings and the event source must exist,
			// otherwise logging throws; that throw is caught and traced here.
			String sSource = ConfigurationManager.AppSettings["EventSourceName"];
			try
			{
				EventLog.WriteEntry(sSource, exp.ToString(), EventLogEntryType.Error);
			}
			catch (Exception logExp)
			{
				Trace.TraceWarning("ApplicationSheet::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
			}
            // Published even when the event log write failed, so the user still sees the error.
            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.ApplicationSheet));
        }
        #endregion

        #region WizardShell

        private void ShowWizard()
        {
            // The key must match a named registration in the container, because GetInstance
            // resolves by both type and name.
            WM.ShowDialog(IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        #endregion

        #region Container Initialisation

        /// <summary>
        /// The server and database names come from app settings and are passed to every data
        /// provider constructor; a missing setting passes null.
        /// </summary>
        private static IUnityContainer BuildContainer()
        {
            Debug.WriteLine("In BuildContainer");
            const string c_server = "ServerName";
            const string c_database = "DatabaseName";
            string sServer = ConfigurationManager.AppSettings[c_server];
            string sDatabase = ConfigurationManager.AppSettings[c_database];

            IUnityContainer container = new UnityContainer();

            #region Instances
            // Registering the container in itself lets components take IUnityContainer as a
            // dependency.
            container.RegisterInstance(container);
            // The window manager and the event aggregator are single shared instances, so all
            // publishers and subscribers use the same aggregator.
            container.RegisterInstance<IWindowManager>(new WindowManager());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            #endregion
            
            #region Framework plugin registrations
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(sServer, sDatabase));

            #endregion

            #region Library registrations

            #region DataProviders
            container.RegisterType<IManufacturerDataProvider, ManufacturerDataProvider>(new InjectionConstructor(sServer, sDatabase));
            container.RegisterType<IVehicleDataProvider, VehicleDataProvider>(new InjectionConstructor(sServer, sDatabase));
            container.RegisterType<IApplicationSheetTypeDataProvider, ApplicationSheetTypeDataProvider>(new InjectionConstructor(sServer, sDatabase));
            container.RegisterType<ISettingsDataProvider, SettingsDataProvider>(new InjectionConstructor(sServer, sDatabase));
            #endregion DataProviders

            #region Models

            // Models get the provider interfaces, which Unity builds with the server and database
            // registered above.
            container.RegisterType<IApplicationSheetModel, ApplicationSheetModel>(new InjectionConstructor(typeof(IManufacturerDataProvider), typeof(IVehicleDataProvider), typeof(IApplicationSheetTypeDataProvider), typeof(ISettingsDataProvider)));
            container.RegisterType<IManufacturerSelectionModel, ManufacturerSelectionModel>(new InjectionConstructor(typeof(IManufacturerDataProvider)));
            container.RegisterType<IVehicleSelectionModel, VehicleSelectionModel>(new InjectionConstructor(typeof(IVehicleDataProvider)));
            container.RegisterType<IApplicationSheetTypeSelectionModel, ApplicationSheetTypeSelectionModel>(new InjectionConstructor(typeof(IApplicationSheetTypeDataProvider)));
            
            #endregion

            #region ViewModels
            // Types registered without a lifetime manager are built fresh on each resolve, so each
            // view model gets its own ApplicationSheetModel with its own providers.
            container.RegisterType<IManufacturerSelectionViewModel, ManufacturerSelectionViewModel>(new InjectionConstructor(typeof(IApplicationSheetModel)));
            container.RegisterType<IVehicleSelectionViewModel, VehicleSelectionViewModel>(new InjectionConstructor(typeof(IApplicationSheetModel)));
            container.RegisterType<IApplicationSheetTypeSelectionViewModel, ApplicationSheetTypeSelectionViewModel>(new InjectionConstructor(typeof(IApplicationSheetModel)));
            #endregion ViewModels

            #region Services
            // The existing AllocationManager.Instance is handed out on every resolve, instead of a
            // new manager being created.
            container.RegisterInstance<IAllocationManager>(AllocationManager.Instance);
            #endregion Services

            #endregion / Library registrationsl

            #region Models and DataModels
            container.RegisterType<IManufacturer, Manufacturer>();
            container.RegisterType<IVehicle, Vehicle>();
            container.RegisterType<IApplicationSheetType, ApplicationSheetType>();
            #endregion Models and DataModels

            #region Screen Listener
            // This is transient like the other types, so OnExit relies on the field that holds the
            // instance SetUpThread started.
            container.RegisterType<IScreenOrientationListener, ScreenOrientationListener>();
            #endregion

            #region Keyboard Control
            container.RegisterType<KeyboardShellViewModel>();
            container.RegisterType<IKeypadViewModel, KeyboardViewModel>();
            #endregion / Control Keyboard Control

            #region Load assemblies via metadata
            Trace.WriteLine(String.Format("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));
            // Plugins are looked up in the application's base directory, whatever the working
            // directory is.
            String sAssemblyPath = AppDomain.CurrentDomain.BaseDirectory;
            // Each DirectoryCatalog loads only the files in the base directory that match its
            // pattern; the traces before and after show how many assemblies this adds.
            var catalog = new System.ComponentModel.Composition.Hosting.AggregateCatalog(
                new System.ComponentModel.Composition.Hosting.DirectoryCatalog(sAssemblyPath, "*ApplicationSheet.Libraries.PL.WizardDefinitions.dll"),
                new System.ComponentModel.Composition.Hosting.DirectoryCatalog(sAssemblyPath, "*Attributes.dll"),
                new System.ComponentModel.Composition.Hosting.DirectoryCatalog(sAssemblyPath, "*ApplicationFramework.Plugins.dll")
            );

            // Makes the MEF parts from the catalog resolvable through Unity, after all the
            // explicit registrations above.
            container.RegisterCatalog(catalog);
            Trace.WriteLine(String.Format("ApplicationBootstrapper.BuildContainer() - AFTER MEF {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));

            #endregion / MEF
            return container;
        }


        /// <summary>
        /// Determines which assemblies (in addition to the current one) should be searched for the views
        /// controllers etc.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            Debug.WriteLine("In SelectAssemblies");
            // LoadFrom paths are resolved against the application's base directory.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            // The entry assembly must stay at index 0, because its references are read from
            // list[0] below.
            var list = new List<Assembly> { Assembly.GetEntryAssembly() };
            // LoadFrom throws if the named file is absent from the base directory, which stops
            // startup.
            list.Add(Assembly.LoadFrom(Path.Combine(baseDir, "Fenmerex.WP.Applications.ApplicationSheet.Libraries.UI.dll")));

            #region Load to Fulfill MEF requirements
            AssemblyName[] referencedAssemblies = list[0].GetReferencedAssemblies();
            // Each assembly that the entry assembly references is loaded by name through normal
            // probing.
            list.AddRange(referencedAssemblies.Select(Assembly.Load));
            list.Add(Assembly.LoadFrom(Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            list.Add(Assembly.LoadFrom(Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            list.Add(Assembly.LoadFrom(Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));
            #endregion

            #region Common Controls
            list.Add(Assembly.LoadFrom(Path.Combine(baseDir, "FenmeRex.WP.Common.Controls.KeyboardControl.dll")));
            #endregion

            // AssemblySource is the set that LocateForModelType searches for view types, so a view
            // is found only if its assembly is added here.
            AssemblySource.Instance.AddRange(list);
            return base.SelectAssemblies();
        }

        /// <summary>
        /// Determines how the view is looked up when models/view models are being displayed
        /// by the shell. In this case we use a custom convention to resolve the view, prior
        /// to falling back to the model's base type.
        /// </summary>
        /// <param name="modelType">The model type to locate the view for.</param>
        /// <param name="displayLocation">The dependency object that will host the view.</param>
        /// <param name="context">A piece of string containing context information in order to locate the view.</param>
        /// <returns>The view.</returns>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            // A null model type yields an error TextBlock instead of throwing.
            if (modelType == null) return new TextBlock { Text = string.Format("No model type supplied!") };
            // Force separation of view and viewmodel to 
            string viewTypeName = string.Format("{0}", modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty));
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");
            if (context != null)
            {
                // With a context, the last four characters, normally "View", are replaced by the
                // context: Fenmerex.WP.X.UI.Views.Pages.FooView with context Portrait becomes
                // Fenmerex.WP.X.UI.Views.Pages.Foo.Portrait.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }
			// The recursive base-type lookup below receives this value, so any fallback lookup
			// runs with the Landscape context.
			context = "Landscape";
            // Scans every exported type of every added assembly on each call and takes the first
            // type whose full name matches exactly.
            Type t = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type })
                                   .Where(e => e.type.FullName == viewTypeName).Select(e => e.type).FirstOrDefault();
            if (t != null)
                return ViewLocator.GetOrCreateViewType(t);
            // Walks up the base types until one has a matching view; once the walk passes
            // System.Object, the not-found TextBlock is returned.
            if (modelType.BaseType != null)
                return LocateForModelType(modelType.BaseType, displayLocation, context);
            return new TextBlock { Text = string.Format("{0} not found.", viewTypeName) };
        }

		private void SetUpThread()
		{
			this.screenListener = IoC.Get<IScreenOrientationListener>();
			this.screenListener.StartListening();
			ScreenLayout.SetScreenOrientation(0);
		}

		#endregion / Initialisation

        public ApplicationBootstrapper()
            : base(true)
        {
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            // The IoC delegates are assigned before the container exists and read _unity only when
            // called, so nothing may resolve through IoC until BuildContainer has returned.
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
            _unity = BuildContainer();

            // Outside the designer, every IPartImportsSatisfiedNotification is resolved once; the
            // result is not kept.
            if (!Execute.InDesignMode)
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();

            // Replaces Caliburn's view lookup for every view model shown from this point on.
            ViewLocator.LocateForModelType = LocateForModelType;

            // Bootstrapper infrastructure to subscribe
            EA.Subscribe(this);
        }

        protected override void BuildUp(object instance)
        {
            // Uses the runtime type, so Unity injects members declared on the concrete class.
            _unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // Resolves by type and optional name; a null result becomes an ApplicationException
            // that names the contract.
            var instance = _unity.Resolve(serviceType, key);
            if (instance == null)
                throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Unity's ResolveAll returns only named registrations, not the unnamed default one.
            return _unity.ResolveAll(serviceType);
        }
    }
}
