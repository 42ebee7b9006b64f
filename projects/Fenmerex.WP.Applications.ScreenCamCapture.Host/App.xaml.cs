using System;
using System.Collections.Generic;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;

using Caliburn.Micro;
using Unity;
using Unity.Injection;

using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using WM = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.WM;

using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Services;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Interfaces.Models.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models.Camera;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.Interfaces.ViewModels.Windows;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.ScreenCamCapture.Libraries.Services.MediaFoundation;
using CamScreenViewModel = Fenmerex.WP.Applications.ScreenCamCapture.Libraries.PL.ViewModels.Windows.CameraScreenViewModel;
using CamScreenView = Fenmerex.WP.Applications.ScreenCamCapture.Libraries.UI.Views.Windows.CameraScreenView;


namespace Fenmerex.WP.Applications.ScreenCamCapture.Host
{
    /// <summary>Interaction logic for App.xaml</summary>
    public partial class App : System.Windows.Application { }

    public class ApplicationBootstrapper : BootstrapperBase, IHandle<ThreadingExceptionMessage>
    {
        #region Construction

        /// <summary>
        /// Passing true lets the bootstrapper hook the WPF Application startup, exit and dispatcher
        /// exception events. Without it, OnStartup, OnExit and OnUnhandledException would not be
        /// called.
        /// </summary>
        public ApplicationBootstrapper() : base(true)
        {
            this.Initialize();
            Trace.WriteLine("[ScreenCamCapture][ApplicationBootstrapper][CTOR] entered ----------------------------------");

            // Have to do this here because 
            // => EA and IoC are extension methods without default implementations
            // => Not doing this will make them return null and cause NREs when using callers
            //    using the IoC.Get<T>() and EA.Subscribe().
            //
            IoC.GetInstance = GetInstance;
            // These delegates point at instance methods that use Unity. They only work once the
            // container has been built below.
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;
            ViewLocator.LocateForModelType = LocateForModelType;

            // >>> needed for handling UI exceptions from threads that the UI didn't create 
            // (eg running this app frm Visual Studio IDE);
            // 
            //  Added check for design mode since this exception was being thrown
            //  at design-time where it wasn't being hit at runtime: 
            // 
            //  ERROR:AppBootstrapper.LocateForModelType() No model type supplied!
            //   at <Unknwon function>(Type AppBootstrapper. LocateForModelType : 
            //     modelType = , System.Windows.DependencyObject displayLocation : null,
            //     object context: null)
            // 

            if (!Caliburn.Micro.Execute.InDesignMode)
            {
                // Unity stays null in design mode. GetInstance, GetAllInstances and BuildUp would
                // then fail in the designer.
                Unity = BuildContainer();
                EA.Subscribe(this);
            }
        }

        #endregion

        #region Properties 

        public IUnityContainer Unity { get; }

        #endregion
        #region Functions

        public static IUnityContainer BuildContainer()
        {
            IUnityContainer container = new UnityContainer();

            // Self
            container.RegisterInstance<IUnityContainer>(container);

            // Add all services
            container.RegisterInstance<IWindowManager>(new WindowManager());
            // RegisterInstance yields one shared instance for the life of the container. The
            // RegisterType entries below have no lifetime manager, so each Resolve builds a new
            // object.
            container.RegisterInstance<IEventAggregator>(new EventAggregator());

            // Add all others
            container.RegisterInstance(typeof(ICameraScreenViewService), new CameraScreenViewService());
            container.RegisterType<ICameraScreenDataProvider, CameraScreenDataProvider>();
            container.RegisterType<ICameraScreenModel, CameraScreenModel>();
            container.RegisterType<ICameraScreenViewModel, CameraScreenViewModel>();

            container.RegisterType<IScreenCamCaptureDataProvider, ScreenCamCaptureDataProvider>();
            container.RegisterType<IScreenCamCaptureModel, ScreenCamCaptureModel>();
            container.RegisterType<IScreenCamCaptureViewModel, ScreenCamCaptureViewModel>();

            container.RegisterType<IScreenCamSettingsModel, ScreenCamSettingsModel>();
            container.RegisterType<IScreenCamSettingsViewModel, ScreenCamSettingsViewModel>();

            // App Envaironment specific
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            string dbName = ConfigurationManager.AppSettings["DatabaseName"];
            // Both providers receive the same server and database names. A missing appSettings key
            // passes null to their constructors.
            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(
                new InjectionConstructor(serverName, dbName)
            );
            container.RegisterType<IScreenCamSettingsDataProvider, ScreenCamSettingsDataProvider>(
                new InjectionConstructor(serverName, dbName)
            );

            // + Media Foundation configuration/registration
            MfManager.Startup();
            container.RegisterType<IVideoWriterProvider, MfWriterProvider>();

            return container;
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Being async void, any exception after the await reaches the dispatcher and ends up in
        /// OnUnhandledException.
        /// </summary>
        protected override async void OnStartup(object sender, System.Windows.StartupEventArgs e)
        {
            /**
             * Resource Culture Startup
             * 
             * Once Resource culture is set in this module
             *  it affects all other modules;
             *  realised that this code sets a static property and 
             *  that this module can specify cultures on a per module
             *  basis, possibly even per Thread.
             */
            var envProvider = Unity.Resolve<IAppEnvironmentDataProvider>();
            // The culture is set before any view is created, so the first window already uses the
            // user's language.
            Fenmerex.WP.Resources.Utils.SetCulture(envProvider.GetCurrentLanguage().CultureCode);

            // Register Views for all ViewModels
            // => Used for Views that are shown on demo to associate the 
            //    ViewModel of a View to the corresponding View
            ICameraScreenViewService camScreenService = IoC.Get<ICameraScreenViewService>();
            // The camera view mapping must be registered before the shell dialog opens, since the
            // shell may ask for that view.
            camScreenService.Register<CamScreenViewModel, CamScreenView>();

            // Load the default Shell View on startup
            await WM.ShowDialogAsync(IoC.Get<IScreenCamCaptureViewModel>());
        }

        #endregion

        #region Helpers

        private static string _currentViewLocatorSearch = string.Empty;
        private static System.Windows.UIElement LocateForModelType(System.Type modelType, System.Windows.DependencyObject displayLocation, object context)
        {
            System.Windows.UIElement uiElement = null;
            Type viewType = null;

            /** *
             * Standard Name Composition of a ViewModel's View
             * 
             * A ViewModel's View is found by converting the 'PL' namespace segment
             * to 'UI' and stripping 'Model' from the class name. That is to say
             * 'X.PL.Foo.MyViewModel' is rewritten to 'X.UI.Foo.MyView'.
             */ 
            if (modelType == null)
            {
                var message = $"ERROR: AppBootstrapper.LocateForModelType() No model type supplied!";
                Trace.WriteLine(message);
                throw new SyleliaException(message);
            }

            // The generic arity suffix (from the backtick on) is cut off first. Then every "Model"
            // in the full name is removed, namespace segments included. Example:
            // 'X.PL.Foo.MyViewModel`1' becomes 'X.PL.Foo.MyView' here and 'X.UI.Foo.MyView' on the
            // next line.
            var viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`") < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`")).Replace("Model", string.Empty);
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");

            // With a context, the trailing "View" is dropped and the context is appended as a
            // segment. Example: 'X.UI.Foo.MyView' with context "Detail" becomes
            // 'X.UI.Foo.My.Detail'. This assumes the rewritten name ends in "View".
            if (context != null)
            {
                // Remove the 'View' from the end of viewTypeName string... length of View is 4
                viewTypeName = viewTypeName.Remove((viewTypeName.Length - 4), 4);
                viewTypeName = viewTypeName + "." + context;
            }

            /* *
             * Find the View among the types exported by the loaded assemblies
             * whose full name is the same as viewTypeName
             * */
            viewType =
                       AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type }).Where(e => e.type.FullName == viewTypeName)
                       .Select(e => e.type).FirstOrDefault();

            // Evaluate if we found the expected View
            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);


            // When no exact match is found, the search repeats on the base type with the same
            // context. Every class chain ends at object, whose base is null. So the recursion
            // always stops, at worst returning a placeholder text block.
            if (modelType.BaseType != null)
            {
                return LocateForModelType(modelType.BaseType, displayLocation, context);
            }
            else
            {
                return new System.Windows.Controls.TextBlock { Text = string.Format("{0} not found.", viewTypeName) };
            }
        }

        private void HandleUnhandledException(Exception exp)
        {
            // Reflection-invoked calls wrap the real error. Unwrapping stops at the innermost
            // exception, or at a wrapper with no inner exception.
            while (exp is TargetInvocationException && exp.InnerException != null)
                exp = exp.InnerException;

            Trace.TraceInformation("ScreenCamCapture::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}",
                exp.GetType(), exp.Message);

            // WriteEntry needs the event source name from configuration. The exception text is
            // logged in full, stack trace included; a missing or unregistered source makes it
            // throw, which is caught and traced here.
            var eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];
            try
            {
                System.Diagnostics.EventLog.WriteEntry(eventSourceName, exp.ToString(),
                    System.Diagnostics.EventLogEntryType.Error);
            }
            catch (Exception logExp)
            {
                Trace.TraceWarning("ScreenCamCapture::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
            }
        }

        #endregion
        #region Caliburn.Micro Overrides

        protected override IEnumerable<System.Reflection.Assembly> SelectAssemblies() 
        {
            var returnValue = new List<Assembly>();

            // Start with the entry assembly
            returnValue.Add(Assembly.GetEntryAssembly());

            // Get all referenced assemblies
            var ar = returnValue[0].GetReferencedAssemblies();
            // Only assemblies referenced directly by the entry assembly are loaded; their own
            // references are not followed.
            returnValue.AddRange(ar.Select(Assembly.Load));

            // Views are searched through AssemblySource, so any assembly holding views must be
            // added here.
            AssemblySource.Instance.AddRange(returnValue);
            return base.SelectAssemblies();
        }

        protected override void BuildUp(object instance)
        {
            Unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            object instance = Unity.Resolve(serviceType, key);
            // A null result is turned into an exception naming the contract, so callers of IoC.Get
            // never receive null from this method.
            if (instance == null)
                throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));

            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Returns only the registrations for the type that Unity enumerates.
            return Unity.ResolveAll(serviceType);
        }

        public Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // Exceptions raised on other threads arrive as event aggregator messages. They are
            // logged the same way as dispatcher exceptions.
            HandleUnhandledException(message.ThreadException);
            return Task.CompletedTask;
        }

        protected override void OnUnhandledException(object sender, System.Windows.Threading.DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            // Media Foundation is shut down before the base exit handling runs, matching the
            // Startup call in BuildContainer.
            MfManager.Shutdown();
            base.OnExit(sender, e);
        }

        #endregion
    }
}
