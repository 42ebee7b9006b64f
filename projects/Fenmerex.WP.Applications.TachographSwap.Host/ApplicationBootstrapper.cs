using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Reflection;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using MefContrib.Integration.Unity;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using Fenmerex.WP.Themes;


namespace Fenmerex.WP.Applications.TachographSwap.Host
{
    /// <summary>
    /// Represents the WIF application bootstrapper. Any environmental (container, dispatcher, shell view) type things go in here
    /// Also handle any infrastructure (i.e. WIF framework wide) setup and start up the framework itself by
    /// calling base.Initialize
    /// </summary>
    internal sealed class ApplicationBootstrapper : AppBootstrapper,
        ICommsDisposableObject,
        IHandle<ThreadingExceptionMessage>

    {
        #region Constructor
        /// <summary>
        /// DoAppContainerRegistrations is handed to the base so it runs after the framework's own
        /// registrations.
        /// </summary>
        public ApplicationBootstrapper()
            : base(DoAppContainerRegistrations)
        {
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            // Must be set before any view is resolved, or Caliburn's default locator would ignore
            // the PL-to-UI and context rules below.
            ViewLocator.LocateForModelType = LocateForModelType; // replace default VL, wire up our own implementation
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
           
            // Indexes 1 to 6 match the six empty dictionaries in App.xaml; index 0 holds the
            // bootstrapper and must not be overwritten. Adding or reordering dictionaries there
            // shifts these targets.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], 
                "Generic", 
                "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], 
                "Application_Icons", 
                "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], 
            "widgets", 
            "Fenmerex.WP.Themes");

            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], 
                "/Images/T4/T4", 
                "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5], 
                "/Images/T21/T21", 
                "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[6], 
                "/Images/T6/T6", 
                "Fenmerex.WP.Themes");   

            //Initialise the adaptor - i.e. if C Code provided then look for the lib (dll) provided
            RenesasCommsProcessor.InitialiseRenesas();

            // Must come before anything resolves IInterfaceComms, such as the connect model
            // registered with it as a constructor argument.
            RegisterInterfaceComms();

            // The culture is set before the wizard is shown so its views load in the user's
            // language.
            var appEnvProvider = Unity.Resolve<IAppEnvironmentDataProvider>();
            Resources.Utils.SetCulture(appEnvProvider.GetCurrentLanguage().CultureCode);
            ShowWizard(true); 
        }

        #endregion Constructor

        #region Interface Comms

        #region Register Interface Comms  used for interrupt threads to save logging in parent process
        /// <summary>
        /// Method: RegisterInterfaceComms
        /// Constructs an interface comms object and registers reference with Unity container
        /// </summary>
        private void RegisterInterfaceComms()
        {
            // The allocation manager gets this bootstrapper as the owner of the port, which is why
            // the class implements ICommsDisposableObject.
            var allocationManager = IoC.Get<IAllocationManager>();
            Unity.RegisterInstance<IInterfaceComms>(allocationManager.RequestComPort(this));    
        }

        #endregion
        #endregion

        #region IHandle<ThreadingExceptionMessage>

        /// <summary>
        /// Method: Handle(ThreadingExceptionMessage message)
        /// Handles ThreadingExceptions
        /// </summary>
        /// <param name="message"></param>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            Trace.WriteLine("--> TachoSwap.ApplicationBootstrapper : handling ThreadingExceptionMessage for " + message.ThreadException.Source);

            // The cast assumes every threading exception is an SyleliaException; errors with the EMPTY
            // code are ignored without being shown.
            if (((Fenmerex.WP.Common.XCut.SyleliaExceptions.SyleliaException)message.ThreadException).ErrorCode == Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.EMPTY)
                return System.Threading.Tasks.Task.CompletedTask;
            
            // A null sender is passed because the exception did not arrive through a UI event.
            ExceptionHandler.HandleUnhandledException(null, (Exception) message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }
        #endregion

       #region Container registrations
            /// <summary>
        /// Method: DoAppContainerRegistrations
        /// Chainable unity container registration method for the application that it automatically wired up into Bootstrapper
        /// and then gets executed after the Framework's container registrations (if any).
        /// </summary>
        /// <param name="result">unity container injected by AppBootstrapper.BuildContainer()</param>
        /// <returns>unity container (passed back to Framework to pick-up and add it's own registrations)</returns>
        public static IUnityContainer DoAppContainerRegistrations(IUnityContainer result)
    {
        #region Common IoC container registrations

        // Both settings are read once and passed as fixed constructor values to every data
        // provider below; a missing key yields null.
        var dbServerName = ConfigurationManager.AppSettings["ServerName"];
        var dbDatabaseName = ConfigurationManager.AppSettings["DatabaseName"];

        #region Common services

            // placed here as window manager is required by the AppBootStrapper to start.
            result.RegisterInstance<IWindowManager>(new WindowManager());

            //Register events aggregator with Unity as Instance
            result.RegisterInstance<IEventAggregator>(new EventAggregator());

            //Register AllocationManager
            result.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

        #endregion

    #region Data Providers
            // Data providers are registered without a lifetime manager, so every resolve builds a
            // fresh instance with its own database settings.
            result.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(dbServerName, dbDatabaseName));
            result.RegisterType<ITachoSwapProvider, TachoSwapProvider>(new InjectionConstructor(typeof(ITachoProviderBase), typeof(ITachoSwapDataProvider)));
            result.RegisterType<ITachoSwapDataProvider, TachoSwapDataProvider>(
                new InjectionConstructor(typeof(ITachoSwapParametersDataProvider), dbServerName, dbDatabaseName));
            result.RegisterType<ITachoSwapParametersDataProvider, TachoSwapParametersDataProvider>(
                new InjectionConstructor(typeof(ITachoParameterHelpers), dbServerName, dbDatabaseName));

        #endregion

    #region Services and Providers
        // The swap model has an externally controlled lifetime, so Unity hands back the same
        // instance only while another object still holds it.
        result.RegisterType<ITachoSwapModel, TachoSwapModel>(new ExternallyControlledLifetimeManager(), new InjectionConstructor(typeof(ITachoSwapProvider)));
        result.RegisterType<ITachoSelectModel, TachoSelectModel>(new InjectionConstructor(typeof(ITachoDataProvider)));
        result.RegisterType<ITachoConnectModel, TachoConnectModel>(new InjectionConstructor(typeof(IInterfaceComms), typeof(ITachoConnectKLineProvider), typeof(ITachoDataProvider)));
        #endregion
        #endregion

        #region Container registrations

        #region View models

            // When non-singleton Views are resolved ViewModels will be resolved automatically via Unity (since we're using the Registered Naming Convention).
            // Singleton views must manually register their View models
            result.RegisterType<IDefaultWizardDefinition, TachoSwapRootWizardDefinition>();
            // update the wizard definitions: InvokeChainedWizard resolves the concrete types and hands them the
            // definition they were chained from, so both are built through the constructor that takes it.
            result.RegisterType<TachoSwapViewStoredDataWizardDefinition>(new InjectionConstructor(typeof(WizardDefinitionBase)));
            result.RegisterType<TachoSwapWriteStoredDataToTachoWizardDefinition>(new InjectionConstructor(typeof(WizardDefinitionBase)));
           
        #endregion
             
        #endregion

        // The counts before and after show which assemblies the catalog loads, but
        // DirectoryCatalog reads the files when it is created.
        Trace.WriteLine(String.Format("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {0} assemblies loaded",
                                                                                AppDomain.CurrentDomain.GetAssemblies().Length));


        // get the main path for our features and config files etc.
        var mainPath = AppDomain.CurrentDomain.BaseDirectory;

        // the aggregate catalog of all parts that are available
        var catalog = new AggregateCatalog(
                                            // command port decryption (key)  and configuration of devices
                                            new DirectoryCatalog(mainPath, "*Attributes.dll"),

                                            //Application Framework Plugins
                                            new DirectoryCatalog(mainPath, "*ApplicationFramework.Plugins.dll"),

                                          //KLine tacho provider library
                                         new DirectoryCatalog(mainPath, "*Common.Services.Libraries.KLine.TachoProvider.dll")
                                        );
        

        Trace.WriteLine(String.Format("ApplicationBootstrapper.BuildContainer() - AFTER MEF {0} assemblies loaded",
                                                                                AppDomain.CurrentDomain.GetAssemblies().Length));
        // The false argument passes MefContrib's registration flag for the catalog; MEF parts
        // become resolvable through Unity after this.
        result.RegisterCatalog(catalog, false);

        // The returned container is taken up by the framework, which adds its own registrations.
        return result;
    }

        #endregion
        #region Dynamic view & viewModel location for known app plugins
        

        /// <summary>
        /// Overrides the base assembly selector.
        /// Selects the current entry assembly as well as the plugins Views & VMs
        /// </summary>
        /// <returns></returns>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            // Files are loaded from the application base directory, like the MEF catalog.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var assemblyNames = new List<Assembly>()
                {
                        Assembly.GetEntryAssembly(),
                        Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.TachographSwap.Libraries.UI.dll"))
                    };
            // Index 0 is the entry assembly; all of its references are loaded so that their views
            // and view models can be found.
            var referencedAssemblies = assemblyNames[0].GetReferencedAssemblies();
            
             assemblyNames.AddRange( referencedAssemblies.Select(Assembly.Load));

            assemblyNames.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            assemblyNames.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
            assemblyNames.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            // Views are only found in assemblies added here, since LocateForModelType searches
            // AssemblySource.Instance alone.
            AssemblySource.Instance.AddRange(assemblyNames);

            return base.SelectAssemblies();
        }

        protected override IList<string> GetUnreferencedMvvmAssemblies()
        {
            // The UI library is not referenced by the host, so it must be named here for the
            // framework to pick it up.
            var assemblyNames = new List<string>()
                {
                    "Fenmerex.WP.Applications.TachographSwap.Libraries.UI.dll"
                };
          
            return assemblyNames;
        }
        /// <summary>
        /// Gets the view for each ViewModel using the naming convention
        /// For example InboundInvoiceSelectViewModel will map to InboundInvoiceSelectView
        /// Additionally we look in each assembly for dynamic Views
        /// Example TX10ClockAll has a ModelType of TachoSwapModel and a Context of "TX10ClockAll"
        /// </summary>
        /// <returns>View type or textblock representing missing view</returns>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            // A null model type also ends the base-type recursion below once object has been
            // passed.
            if (modelType == null)
                return new TextBlock
                           {
                               Text = string.Format("No model type supplied!")
                           };

            // Create view name for non-dynamic views
            var viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`") < 0
                                                                   ? modelType.FullName.Length
                                                                   : modelType.FullName.IndexOf("`")).Replace("Model",
                                                                                                              string.
                                                                                                                  Empty);

            // Example: X.PL.ViewModels.FooViewModel becomes X.UI.ViewModels.FooView after "Model"
            // is removed and the namespace swapped.
            viewTypeName = viewTypeName.Replace(".PL.", ".UI."); // Replace the PL namespace with UI namespace  
            
            if (context != null)
            {   // this trims the type name and appends the context to get the dynamic view type
                // This assumes the name ends in "View". For example TachoSwapView with context
                // TX10ClockAll becomes TachoSwap.TX10ClockAll, so a context view must live in a
                // namespace named after the model.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4); // remove the last four characters
                viewTypeName = viewTypeName + "." + context; // concatenates the context
            }
            //We locate the view (which we need to show) anywhere in our assemblies first
            var viewType = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(),
                                                     (assembly, type) => new { assembly, type })
                                         .Where(e => e.type.FullName == viewTypeName)
                                         .Select(e => e.type)
                                         .FirstOrDefault();

            //If we've found it just show it
            if (viewType != null)
                return ViewLocator.GetOrCreateViewType.Invoke(viewType);

            //Now we assume the viewmodel.base is the viewmodel we actually want (if there are dynamic views)
            //So we drill down until
            if (modelType.BaseType != null)
            {
                // Walks up to the base view model until a matching view is found; when none
                // matches, the text shows the name built for the last type tried.
                return LocateForModelType(modelType.BaseType, displayLocation, context);
            }

            // No View located by Resolve or through the IoC or as a dynamic "view", return just a simple textblock
            return new TextBlock
                       {
                           Text = string.Format("{0} not found.", viewTypeName)
                       };
        }


        
        #endregion




        /// <summary>
        /// Nothing to release.
        /// </summary>
        public void Dispose()
        {

        }
    }
}
