/*
 * Starts the Caliburn.Micro application on a Unity container. The constructor points the IoC
 * helper's instance lookups at the Unity-backed overrides below. It then builds the container from
 * app settings plus MEF parts found in the application folder, and replaces view lookup with a
 * name-based search. OnStartup merges two theme dictionaries, applies the configured language's
 * culture and shows the startup wizard as a dialog. Exceptions reaching the dispatcher and
 * ThreadingExceptionMessage events both go to one handler, which unwraps reflection wrappers and
 * publishes a message for display to the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Primitives;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using WM = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.WM;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Helpers;
using Fenmerex.WP.Applications.DSRC651.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.BL.Helpers;
using Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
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
using Execute = Caliburn.Micro.Execute;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.CardComms.Interfaces;
using Fenmerex.WP.Common.Services.Libraries.CardComms;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRC651.Libraries.PL.ViewModels.Pages;




namespace Fenmerex.WP.Applications.DSRC651.Host
{
    /// <summary>
    /// Boostraps the application at the class that inherits from the abstract
    /// Caliburn.Micro Bootstrapper class.
    /// </summary>
    internal sealed class ApplicationBootstrapper
        : Bootstrapper
        , IHandle<ThreadingExceptionMessage>
    {
        #region Data

        /// <summary>
        /// Holds every registration; it is assigned only outside design mode, and all lookups,
        /// build-ups and startup resolves below depend on it.
        /// </summary>
        readonly IUnityContainer unity;

        #endregion

        #region Constructor

        /// <summary>
        /// Constructor
        /// </summary>
        public ApplicationBootstrapper()
            : base(true)
        {
            Trace.WriteLine(@"[ApplicationBootstrapper] constructor entered ----------------------------------");

            // These must be in place before the IoC.Get call below; they route to GetInstance,
            // GetAllInstances and BuildUp, which all use the container.
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            if (!Execute.InDesignMode)
            {
                unity = BuildContainer();
                // Only the act of resolving matters here, because the returned sequence is not
                // kept.
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();

                // Passes this object, whose HandleAsync handles ThreadingExceptionMessage, to
                // EA.Subscribe once the container exists.
                EA.Subscribe(this);
            }

            // Set outside the design-mode check, so the name-based view lookup replaces
            // Caliburn.Micro's default at design time as well as at run time.
            ViewLocator.LocateForModelType = LocateForModelType;
        }

        #endregion

        #region Behaviour

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // Setup shared resource dictioraries
            SharedResources.AddResourceDictionary(
                Application.Current.Resources.MergedDictionaries[1],
                "Generic",
                "Fenmerex.WP.Themes");

            // Indexes 1 and 2 assume the application's resources declare at least three merged
            // dictionaries; with fewer, this throws during startup.
            SharedResources.AddResourceDictionary(
                Application.Current.Resources.MergedDictionaries[2],
                "/Images/T10/T10",
                "Fenmerex.WP.Themes");

            // The provider is built with the ServerName and DatabaseName settings, and the culture
            // is set before the wizard opens so its views are created under the chosen language.
            var appEnvProvider = unity.Resolve<IAppEnvironmentDataProvider>();
            Utils.SetCulture(appEnvProvider.GetCurrentLanguage().CultureCode);

            ShowWizard();
        }

        protected override void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            this.HandleUnhandledException(e.Exception);
            // Marking the exception handled keeps WPF from shutting the application down once the
            // error has been passed on.
            e.Handled = true;
        }

        /// <summary>
        /// Runs the shared handler synchronously and returns an already completed task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        private void HandleUnhandledException(Exception exp)
        {
            // A TargetInvocationException wrapping another one that wraps an
            // InvalidOperationException yields the InvalidOperationException; a wrapper with no
            // inner exception is kept as it is.
            while ((exp is TargetInvocationException) && (exp.InnerException != null))
            {
                exp = exp.InnerException;
            }

            Trace.TraceInformation(@"DSRC651::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);
            string eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];
            EA.Publish(new DisplayExceptionToUserMessage( exp, EnumAppCode.DSRC651));
        }

        private void ShowWizard()
        {
            ScreenLayout.SetScreenOrientation(5); // landscape or landscape flipped     
            // The wizard shell is requested under the name startupwizard, so a registration with
            // exactly that name has to exist.
            WM.ShowDialog(IoC.Get<IWizardShellViewModel>(@"startupwizard"));
        }
        #endregion

        #region Utility

        private static IUnityContainer BuildContainer()
        {
            var container = new UnityContainer();

            // A missing ServerName or DatabaseName setting comes back as null and is passed
            // unchanged into both data providers' constructors.
            var serverName = ConfigurationManager.AppSettings["ServerName"];
            var dbName = ConfigurationManager.AppSettings["DatabaseName"];

            // Registering the container itself lets any type resolved from it take IUnityContainer
            // as a dependency.
            container.RegisterInstance<IUnityContainer>(container);

            // Register the WindowManager & Events (Caliburn.Micro)
            container.RegisterInstance<IWindowManager>(new WindowManager());
            // As registered instances, the window manager and the event aggregator are single
            // objects shared by every resolve.
            container.RegisterInstance<IEventAggregator>(new EventAggregator());

            // Data Providers
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(
                new InjectionConstructor(serverName,dbName));


            // The allocation manager's existing singleton is registered, so the container never
            // creates another one.
            container.RegisterInstance<IAllocationManager>(AllocationManager.Instance); 

            // Services
            var serialPort = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"]) ? ConfigurationManager.AppSettings["SerialPort"] : "COM3";

            // The port comes from the SerialPort setting, or is COM3 when that setting is missing
            // or empty; each resolve builds a new InterfaceComms with that port and false.
            container.RegisterType<IInterfaceComms, Fenmerex.WP.Common.Services.Libraries.IFBoardComms.InterfaceComms>(new InjectionConstructor(serialPort, false));
            
            // Technician Domain Models
            var parentDirectory = AppDomain.CurrentDomain.BaseDirectory;
            
            // Registrations without a lifetime manager, like these, produce a new instance on
            // every resolve.
            container.RegisterType<IDsrcRSE651Settings, DsrcRSE651Settings>();
            
            container.RegisterType<IPingUtility, PingUtility>();
            container.RegisterType<IEchoModel, EchoModel>();
            container.RegisterType<IHeartbeatModel, HeartbeatModel>();
            container.RegisterType<IRtmModel, RtmModel>();
            container.RegisterType<IDsrcRtmTransaction, DsrcRtmTransaction>();
            container.RegisterType<ICardMessageRoutines, CardMessageRoutines>();
            container.RegisterType<IDecryptedRtmData, DecryptedRtmData>();
            
            // ContainerControlledLifetimeManager makes this card data provider one shared
            // instance, built from the allocation manager singleton and a new CardMessageRoutines.
            container.RegisterType<IRSE651CardDataProvider, RSE651CardDataProvider>(new ContainerControlledLifetimeManager(), new InjectionConstructor(typeof(IAllocationManager),typeof(ICardMessageRoutines)));
            // ValidateRtmData receives that same shared card data provider.
            container.RegisterType<IValidateRtmData, ValidateRtmData>(new InjectionConstructor(typeof(IRSE651CardDataProvider)));
            // This is transient, so each resolve creates a new provider for the configured server
            // and database, and each web service provider gets its own.
            container.RegisterType<IDsrcRSE651DataProvider, DsrcRSE651DataProvider>(new InjectionConstructor(serverName, dbName));
            container.RegisterType<IDsrcRSE651WebServiceProvider,DsrcRSE651WebServiceProvider>(new InjectionConstructor(typeof(IDsrcRSE651DataProvider)));
            
            // The model is one shared instance. Its constructor needs IDsrcTestStartUp and
            // IDsrcEchoTest, which are registered further down; this works because Unity resolves
            // them only when the model is first requested.
            container.RegisterType<IDsrcRSE651Model, DsrcRSE651Model>(
                new ContainerControlledLifetimeManager(),
                new InjectionConstructor(typeof(IDsrcRSE651DataProvider), typeof(IDsrcRSE651WebServiceProvider), typeof(IDsrcTestStartUp), typeof(IDsrcEchoTest), typeof(IDsrcRtmTransaction),typeof(IRSE651CardDataProvider), typeof(IValidateRtmData))); 

            

            // DSRC651 ViewModels
            container.RegisterType<IDetectRSE651ViewModel, DetectRSE651ViewModel>(new InjectionConstructor(typeof(IDsrcRSE651Model),typeof(IPageViewContext)));
            // Each resolve of either detect view model receives the shared DsrcRSE651Model and a
            // resolved IPageViewContext.
            container.RegisterType<IDetectDsrcRSE651ViewModel, DetectDsrcRSE651ViewModel>(new InjectionConstructor(typeof(IDsrcRSE651Model),typeof(IPageViewContext)));
        
            // For each resolve, the echo test and the start-up test each get a new web service
            // provider, and through it a new data provider.
            container.RegisterType<IDsrcEchoTest, DsrcEchoTest>(new InjectionConstructor(typeof(IDsrcRSE651WebServiceProvider)));
            container.RegisterType<IDsrcTestStartUp, DsrcTestStartUp>(new InjectionConstructor(typeof(IPingUtility), typeof(IDsrcRSE651WebServiceProvider)));

           
           
            // Three file-name patterns pick the MEF assemblies in the application base directory;
            // a pattern that matches nothing contributes no parts.
            var catalog = new AggregateCatalog(
                new DirectoryCatalog(parentDirectory, @"*Attributes.dll"),
                new DirectoryCatalog(parentDirectory, @"*ApplicationFramework.Plugins.dll"),
                new DirectoryCatalog(parentDirectory, @"*DSRC651.Libraries.PL.WizardDefinitions.dll")
                );

            // Adds the MEF parts from the matching assemblies in the application folder to the
            // Unity container, so the wizard definitions resolve through it.
            container.RegisterCatalog(catalog, false);

            return container;
        }

        /// <summary>
        /// The UI assemblies are loaded by file name from the application folder. A missing
        /// one throws and stops startup.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            // The order is the entry assembly, then the DSRC651 UI assembly, every assembly the
            // entry assembly references, and three framework UI assemblies.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var assemblies = new List<Assembly>
                {
                    Assembly.GetEntryAssembly(),
                    Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.DSRC651.Libraries.UI.dll"))
                };
            var entryAssemblyReferences = assemblies[0].GetReferencedAssemblies();
            // Each reference is loaded by assembly name; one that cannot be found throws and stops
            // startup, just like the file loads.
            assemblies.AddRange(entryAssemblyReferences.Select(Assembly.Load));

            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            // Adding these to AssemblySource is what lets LocateForModelType find views in them;
            // the base result is returned unchanged.
            AssemblySource.Instance.AddRange(assemblies);

            return base.SelectAssemblies();
        }

        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            // A null model type yields a visible error text instead of an exception.
            if (modelType == null)
                return new TextBlock { Text = string.Format("No model type supplied!") };

            // For ...PL.ViewModels.Pages.DetectRSE651ViewModel there is no backtick to cut at.
            // Removing every "Model", including those in the namespace, gives
            // ...PL.Views.Pages.DetectRSE651View. The PL-to-UI swap then gives
            // ...UI.Views.Pages.DetectRSE651View. For a generic type such as FooViewModel`1, the
            // text from the backtick onward is dropped first.
            string viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace(@"Model", string.Empty);
            viewTypeName = viewTypeName.Replace(@".PL.", @".UI.");

            //with a context, drop the last four characters of the name and append .<context> to it
            if (context != null)
            {
                // With context Edit, ...DetectRSE651View becomes ...DetectRSE651.Edit; the four
                // characters dropped are "View" when the name ends that way.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length-4);
                viewTypeName = viewTypeName + "." + context;
            }

            // find view candidate in our view models
            var viewType = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type })
                .Where(@e => @e.type.FullName == viewTypeName).Select(e => e.type).FirstOrDefault();

            // The search above scans the exported types of every assembly in AssemblySource on
            // each call and takes the first exact full-name match.
            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);

            // Without a match, the base class is tried with the same context, so a view model with
            // no view of its own uses its nearest ancestor's view.
            if (modelType.BaseType != null)
                return LocateForModelType(modelType.BaseType, displayLocation, context);

            // Reached only for a type with no base type, normally System.Object at the end of the
            // chain, so the message names the candidate derived from that type and not from the
            // original model.
            return new TextBlock
                {
                    Text = string.Format(@"{0} not found.", viewTypeName)
                };
        }

        protected override void BuildUp(object instance)
        {
            // Uses the instance's runtime type, so injection targets the members of the concrete
            // class.
            unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // A null key requests the default, unnamed registration.
            var instance = unity.Resolve(serviceType, key);

            if (instance == null)
            {
                throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
            }

            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Returns whatever Unity yields for the type; unlike GetInstance, no check is made
            // here for an empty result.
            return unity.ResolveAll(serviceType);
        }
        #endregion
    }
}
