/*
 * Starts the taximeter wizard and connects the framework's IoC hooks, view lookup and error
 * handling to a Unity container. The constructor assigns the IoC delegates, builds the container
 * (at run time only) and passes itself to EA.Subscribe. OnStartup then needs that container to
 * read the current language before it shows the startup wizard. The container holds the data
 * providers, the taximeter model and view models, and MEF parts from matching assemblies in the
 * base directory. SelectAssemblies fills AssemblySource.Instance, which LocateForModelType
 * searches to map a view model type to a view by renaming it, while dispatcher exceptions and
 * ThreadingExceptionMessage both end in HandleUnhandledException.
 */
using Caliburn.Micro;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA;
using Fenmerex.WP.Applications.Taximeter.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.Taximeter.Libraries.BL.Models;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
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
using System.Configuration;
using System.ComponentModel.Composition.Hosting;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.Taximeter.Host
{
    internal sealed class ApplicationBootstrapper : Bootstrapper, IHandle<ThreadingExceptionMessage>
    {
        private readonly IUnityContainer unity;

        public ApplicationBootstrapper()
            : base(true)
		{
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            Trace.WriteLine("ApplicationBootsrapper.Constructor - setting IoC.GetInstance to : GetInstance");
            // These delegates read the unity field, so an IoC lookup made before the container is
            // built below would fail.
            IoC.GetInstance = GetInstance;
            Trace.WriteLine("ApplicationBootsrapper.Constructor - setting IoC.GetAllInstances to : GetAllInstances");
            IoC.GetAllInstances = GetAllInstances;

            Trace.WriteLine("ApplicationBootsrapper.Constructor - setting IoC.BuildUp to:  BuildUp");
            IoC.BuildUp = BuildUp;

            if (!Execute.InDesignMode)
            {

                // Built only outside design mode; in design mode unity stays null, and OnStartup,
                // BuildUp and GetInstance would throw NullReferenceException there.
                unity = BuildContainer();

                Trace.WriteLine("ApplicationBootsrapper.Constructor - calling IoC.GetAll<IPartImportsSatisfiedNotification>");
                // The returned instances are discarded, so the call is made only for the side
                // effect of resolving them, which needs the container built just above.
                IoC.GetAll<IPartImportsSatisfiedNotification>();

                Trace.WriteLine("ApplicationBootsrapper.Constructor - calling EA.Subscribe( this ) ....");

                EA.Subscribe( this);
            }

            Trace.WriteLine("ApplicationBootstrapper.Constructor - setting ViewLocator.LocateForModelType : LocateForModelType");
            // Set in design mode as well, because LocateForModelType only searches loaded
            // assemblies and does not use the container.
            ViewLocator.LocateForModelType = LocateForModelType;

            Trace.WriteLine("ApplicationBootstrapper.Constructor - base Bootstrapper<IWizardShellViewModel>");
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // The six calls index MergedDictionaries by position, so App.xaml must declare at
            // least six merged dictionaries in this order; with fewer, the indexer throws
            // ArgumentOutOfRangeException.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[0],//MergedDictionaries[0] is KeyboardControl.xaml
                                                  "/UI/Themes/Styles/KeyboardStyles",
                                                  "Fenmerex.WP.Common.Controls.KeyboardControl");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1],//MergedDictionaries[1] is Theme.xaml
                                                  "Generic",
                                                  "Fenmerex.WP.Themes");            
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2],//MergedDictionaries[2] is Styles.xaml
                                                  "Generic;",
                                                  "Fenmerex.WP.Applications.Taximeter.Libraries.UI");//to pickup custom controls - TextBoxPlaceholder, CRC
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3],
                                                  "/Images/T10/T10",
                                                  "Fenmerex.WP.Themes");//MergedDictionaries[3] is images.xaml
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4],
                                                  "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape",
                                                  "Fenmerex.WP.Themes");//MergedDictionaries[4] is Keypadimages.xaml
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5],
                                                  "/Images/T6/T6",
                                                  "Fenmerex.WP.Themes");//MergedDictionaries[5] is images.xaml

            // The provider is registered without a lifetime manager, so this Resolve builds a new
            // instance from the ServerName and DatabaseName settings.
            var appEnvironmentDataProvider = unity.Resolve<IAppEnvironmentDataProvider>();

            Utils.SetCulture(appEnvironmentDataProvider.GetCurrentLanguage().CultureCode);

           // Comes after the culture call, so the wizard and its views are created only once the
           // current language's culture has been applied.
           ShowWizard();

        }
        /// <summary>
        /// Handles exceptions that reached the dispatcher or were sent via a ThreadingExceptionMessage.
        /// If the exception is of type TargetInvocationException and an InnerException exists,
        /// the source exception is used instead.
        /// 
        /// The exception is written to the event log and displayed to the user.
        /// </summary>
        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            // Marking the event handled stops WPF from shutting the application down, so it keeps
            // running after the error has been reported.
            e.Handled = true;
        }

        /// <summary>
        /// Exceptions sent as a ThreadingExceptionMessage get the same handling; the work is
        /// synchronous, so a completed task is returned and the token is not used.
        /// </summary>
        public Task HandleAsync(ThreadingExceptionMessage message, CancellationToken cancellationToken)
        {
            HandleUnhandledException(message.ThreadException);
            return Task.CompletedTask;
        }


        private void HandleUnhandledException(Exception exp)
        {
            // Unwraps nested wrappers: a TargetInvocationException wrapping another that wraps an
            // InvalidOperationException yields the InvalidOperationException, while one with no
            // inner exception is kept.
            while (exp is TargetInvocationException && exp.InnerException != null)
            {
                exp = exp.InnerException;
            }

           Trace.TraceInformation ("Taximeter::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message );
            
        
            // EventLog.WriteEntry throws on a null or empty source name or a source that is not
            // registered; that throw is caught and traced, so the error is still shown.
            var eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];
            try
            {
                EventLog.WriteEntry(eventSourceName, exp.ToString(), EventLogEntryType.Error);
            }
            catch (Exception logExp)
            {
                Trace.TraceWarning("Taximeter::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
            }

            // Published whether or not the event log write succeeded; EnumAppCode.Taximeter marks
            // the message as coming from this application.
            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.Taximeter));
        }

        private void ShowWizard()
        {
            ScreenLayout.SetScreenOrientation(5);
            WM.ShowDialog(IoC.Get<IWizardShellViewModel>("startupwizard"));
        }

        private static IUnityContainer BuildContainer()
        {
            IUnityContainer container = new UnityContainer();

            // A missing ServerName or DatabaseName setting gives null, which is passed unchanged
            // into the data provider constructors.
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            string databaseName = ConfigurationManager.AppSettings["DatabaseName"];
            
            // Registers the container under IUnityContainer so that resolved types can take it as
            // a dependency.
            container.RegisterInstance(container);
            container.RegisterInstance<IWindowManager>(new WindowManager());
            container.RegisterInstance<IEventAggregator>(new EventAggregator());
            // The two strings select the provider constructor that takes two strings and are
            // passed as its arguments, so the settings are fixed once the registration is made.
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(serverName, databaseName));
            container.RegisterInstance<IAllocationManager>(AllocationManager.Instance);
            
            var executablePath = AppDomain.CurrentDomain.BaseDirectory;


            // typeof(ITaximeterDataProvider) names a parameter to resolve from the container, not
            // a value; this works although that interface is registered afterwards, because Unity
            // resolves dependencies at Resolve time.
            container
                .RegisterType<ITaximeterModel, TaximeterModel>(new InjectionConstructor(typeof(ITaximeterDataProvider)));

            Trace.TraceInformation("ApplicationBootstrapper.BuildContainer() - TaximeterModel...");


            container
                .RegisterType<ITaximeterDataProvider, TaximeterDataProvider>(new InjectionConstructor(serverName, databaseName));
			
            //Viewmodels
            container.RegisterType<ITaximeterEnterLFactorViewModel, TaximeterEnterLFactorViewModel>(new InjectionConstructor(typeof(ITaximeterModel)));
            // Each view model takes ITaximeterModel, and that registration has no lifetime
            // manager, so each view model resolved here gets its own TaximeterModel and data
            // provider.
            container.RegisterType<ITaximeterEnterVinVrnViewModel, TaximeterEnterVinVrnViewModel>(new InjectionConstructor(typeof(ITaximeterModel)));
            container.RegisterType<ITaximeterCorrectingLFactorViewModel, TaximeterCorrectingLFactorViewModel>(new InjectionConstructor(typeof(ITaximeterModel)));
            container.RegisterType<ITaximeterSelectTariffsViewModel, TaximeterSelectTariffsViewModel>(new InjectionConstructor(typeof(ITaximeterModel)));
            container.RegisterType<ITaximeterMeasurementsViewModel, TaximeterMeasurementsViewModel>(new InjectionConstructor(typeof(ITaximeterModel)));
            container.RegisterType<ITaximeterViewModel, TaximeterViewModel>(new InjectionConstructor(typeof(ITaximeterModel)));
            
            // Registered as concrete types with no constructor arguments given, so Unity picks
            // their constructors itself, by default the one with the most parameters.
            container
                .RegisterType<KeyboardShellViewModel>();
            container
               .RegisterType<IKeypadViewModel, KeyboardViewModel>();
            

            // Only assemblies in the application's base directory whose file names match these
            // patterns become MEF parts.
            var catalog = new AggregateCatalog
                (
                    new DirectoryCatalog(executablePath, "*Attributes.dll"),
                    new DirectoryCatalog(executablePath, "*ApplicationFramework.Plugins.dll"),
                    new DirectoryCatalog(executablePath, "*WizardDefinitions.dll")
                );
            // RegisterCatalog, from MefContrib's Unity integration, makes the MEF parts in the
            // catalog resolvable through this container.
            container.RegisterCatalog(catalog);

            return container;
        }

        /// <summary>
        /// Fills AssemblySource.Instance, the list LocateForModelType scans for view types, with
        /// the entry assembly, its references and the named UI libraries.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            //To find views in different assemblies
            var assemblies = new List<Assembly>() 
            { 
                Assembly.GetEntryAssembly(), 
                Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Applications.Taximeter.Libraries.UI.dll"))
            };

            // Only the entry assembly's direct references are loaded, by name; Assembly.Load
            // throws if one cannot be found, and LoadFrom throws for a missing file.
            var referencedAssemblies = assemblies[0].GetReferencedAssemblies();
            assemblies.AddRange(referencedAssemblies.Select(Assembly.Load));

            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")));
            
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")));
           
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")));

            AssemblySource.Instance.AddRange(assemblies);

            // The list built above is not returned; callers get only what the base class selects.
            return base.SelectAssemblies();

        }


        /// <summary>
        /// Gets the UI element (view) for a view model type.
        /// </summary>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            // A null type yields a placeholder TextBlock instead of an exception.
            if (modelType == null)
                return new TextBlock { Text = string.Format("No model type supplied!") };

            // Cuts the generic arity marker and removes every "Model":
            // Fenmerex.WP.Applications.Taximeter.Libraries.PL.ViewModels.Pages.TaximeterViewModel
            // becomes ...PL.Views.Pages.TaximeterView, and Foo.BarViewModel`1[...] becomes
            // Foo.BarView.
            var viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0
                    ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);

            // Continuing the example, the name becomes
            // Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages.TaximeterView.
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");//Respective XAML View will in the namespace Presenation(Layer)Lirbary's namespace.UI.

            if (context != null)
            {
                // With context "Edit", the last four characters are dropped and the context
                // appended: ...Pages.TaximeterView becomes ...Pages.Taximeter.Edit. A name shorter
                // than four characters would make Remove throw.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName += "." + context;
            }

            //Display a view from a different project (for eg, Infrastructure)
            var viewType = AssemblySource.Instance
                .SelectMany(assembly => assembly.GetExportedTypes(),
                           (assembly, type) => new { assembly, type })//To project a 2d sequence into a single sequence
                .Where(e => e.type.FullName == viewTypeName)
                .Select(e => e.type)
                .FirstOrDefault();

            // GetExportedTypes lists only public types, and the first exact full-name match in
            // AssemblySource order is the one used.
            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);
            
            // Falls back to the base class, so a view model without its own view shows its
            // parent's view; the recursion stops at System.Object, whose BaseType is null.
            if (modelType.BaseType != null)
                return LocateForModelType(modelType.BaseType, displayLocation, context);
            

            // When the whole chain fails, the text shows the name computed for the last type
            // tried, the one derived from System.Object.
            return new TextBlock { Text = string.Format("{0} not found.", viewTypeName) };

        }

        protected override void BuildUp(object instance)
        {
            // Passes the runtime type, so Unity injects into the members of the actual class
            // rather than those of a static base type.
            unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            var instance = unity.Resolve(serviceType, key);
            // A null result becomes an ApplicationException naming the contract; failures thrown
            // by Unity's Resolve propagate unchanged.
            if (instance == null)
                throw new ApplicationException(
                    String.Format("Could not locate any instances of contract {0}", serviceType));
            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            return unity.ResolveAll(serviceType);
        }

    }
}
