/*
 * Sets up Caliburn.Micro on a Unity container for the downloader host. The constructor creates the
 * container and runs Initialize, during which Caliburn calls SelectAssemblies to fill
 * AssemblySource. It then points the helper IoC's resolve hooks at this class, fills the container
 * from app settings and MEF plugin catalogs, and swaps in a naming-based view lookup that searches
 * AssemblySource. On startup the class loads theme resources, sets the culture and shows the
 * startup wizard as a dialog. Each ThreadingExceptionMessage that reaches it through the event
 * aggregator is unwrapped and republished for display to the user.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Diagnostics;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages;
using Caliburn.Micro;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using EA = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.EA;
using WM = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.WM;
using Unity;
using Unity.Extension;
using Unity.Injection;
using Unity.Lifetime;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.ThemesNet6;
using WindowManager = Caliburn.Micro.WindowManager;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Host
{
    internal sealed class ApplicationBootstrapper : BootstrapperBase,
        IHandle<ThreadingExceptionMessage>
    {
        #region Constructors

        /// <summary>
        /// Passing true ties the bootstrapper to the WPF Application, so the application's startup
        /// event reaches OnStartup.
        /// </summary>
        public ApplicationBootstrapper()
            : base(true)
        {
            // The container is assigned before Initialize so it already exists if an override that
            // uses it runs during initialization.
            _unity = new UnityContainer();
            Initialize();

            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            // These three delegates send the helper IoC's resolve and build-up calls to the
            // Unity-backed overrides below; resolves succeed only for what BuildContainer
            // registers next.
            IoC.GetInstance = GetInstance;
            Trace.WriteLine("[ApplicationBootstrapper] Get all instances ----------------------------------");

            IoC.GetAllInstances = GetAllInstances;

            Trace.WriteLine("[ApplicationBootstrapper] Build up ----------------------------------");

            IoC.BuildUp = BuildUp;

            BuildContainer();

            Trace.WriteLine("[ApplicationBootstrapper] LocateForModelType");

            // Replacing the delegate makes Caliburn's view lookup use the name rewrite in
            // LocateForModelType instead of its default convention.
            ViewLocator.LocateForModelType = LocateForModelType;
            // Registers this instance as the IHandle<ThreadingExceptionMessage> handler, so
            // HandleAsync receives those messages.
            EA.Subscribe(this);
        }

        #endregion

        #region Variables and Properties

        /// <summary>
        /// Holds every registration for the process; GetInstance, GetAllInstances and BuildUp all
        /// resolve through it.
        /// </summary>
        private readonly IUnityContainer _unity;

        private void BuildContainer()
        {
            Trace.WriteLine("[ApplicationBootstrapper] Build Unity Container ---------------------------------");

            // Registering the container in itself lets resolved types take IUnityContainer as a
            // constructor dependency.
            _unity.RegisterInstance<IUnityContainer>(_unity);
            _unity.AddExtension(new Diagnostic());

            // RegisterInstance hands out this same window manager and event aggregator on every
            // resolve, so all consumers share one of each.
            _unity.RegisterInstance<IWindowManager>(new WindowManager());
            _unity.RegisterInstance<IEventAggregator>(new Caliburn.Micro.EventAggregator());

            // AppSettings yields null for a missing key; both values are passed on to several
            // providers below.
            var serverName = System.Configuration.ConfigurationManager.AppSettings["ServerName"];
            var databaseName = System.Configuration.ConfigurationManager.AppSettings["DatabaseName"];

            _unity.RegisterInstance<IAppEnvironmentDataProvider>(
                new AppEnvironmentDataProvider(serverName, databaseName));

            _unity.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

            // Registrations without a lifetime manager are transient in Unity, so each resolve
            // builds a new object.
            _unity.RegisterType<KeyboardShellViewModel>();
            _unity.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            // An absent or empty SerialPort setting falls back to "COM3"; a setting of "COM5"
            // makes InterfaceComms receive ("COM5", false).
            var comPort = (!string.IsNullOrEmpty(System.Configuration.ConfigurationManager.AppSettings["SerialPort"]))
                ? System.Configuration.ConfigurationManager
                    .AppSettings["SerialPort"]
                : "COM3";

            // InjectionConstructor selects the constructor whose parameters match these values and
            // passes them as given.
            _unity.RegisterType<IInterfaceComms, InterfaceComms>(
                new InjectionConstructor(comPort, false));

            _unity.RegisterType<ISettingsDataProvider, SettingsDataProvider>(
                new InjectionConstructor(serverName, databaseName));

            _unity.RegisterType<ICardAndVUDownloaderModel, CardAndVUDownloaderModel>();

            // Type arguments are resolved at construction time; the two providers are asked for by
            // their concrete classes, not by interfaces.
            _unity.RegisterType<ICardDownloadModel, CardDownloadModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider),
                    typeof(CardDownloadProvider), typeof(DownloadFileProvider)));


            _unity.RegisterType<IVUDownloadModel, VUDownloadModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider),
                    typeof(VUDownloadProvider), typeof(DownloadFileProvider)));

            _unity.RegisterType<IFileValidationModel, FileValidationModel>();

            _unity.RegisterType<ICardAndVUDownloaderViewModel, CardAndVUDownloaderViewModel>(
                new InjectionConstructor(typeof(ICardAndVUDownloaderModel)));

            _unity.RegisterType<ICardDownloadResultViewModel, CardDownloadResultViewModel>(
                new InjectionConstructor(typeof(ICardDownloadModel), typeof(IFileValidationModel)));

            // As IVUDownloadModel is transient, the config and result view models each receive
            // their own VUDownloadModel instance.
            _unity.RegisterType<ITachoDownloadConfigViewModel, TachoDownloadConfigViewModel>(
                new InjectionConstructor(typeof(IVUDownloadModel)));

            _unity.RegisterType<ITachoDownloadResultViewModel, TachoDownloadResultViewModel>(
                new InjectionConstructor(typeof(IVUDownloadModel), typeof(IFileValidationModel)));

            _unity.RegisterType<IFileValidationViewModel, FileValidationViewModel>(
                new InjectionConstructor(typeof(IFileValidationModel)));
            // With this lifetime manager the container keeps only a weak reference, returning the
            // same instance while something else holds it and never disposing it.
            _unity.RegisterType<ITachographInformation, TachographInformation>(
                new ExternallyControlledLifetimeManager());
            _unity.RegisterType<ITachoConnectKLineProvider, TachoConnectKLineProvider>(
                        new InjectionConstructor(typeof(IKLineFingerprint)));
            // These registrations form a chain TachoDataProvider, ITachoParametersDataProvider,
            // ITachoParameterHelpers, ITachographInformation; order here does not matter because
            // dependencies are looked up when resolving.
            _unity.RegisterType<ITachoDataProvider, TachoDataProvider>(new InjectionConstructor(
                                   typeof(ITachoParametersDataProvider), serverName, databaseName));

            _unity.RegisterType<ITachoParametersDataProvider, TachoParametersDataProvider>(new InjectionConstructor(
                                                       typeof(ITachoParameterHelpers), serverName, databaseName));
            _unity.RegisterType<ITachoParameterHelpers, TachoParameterHelpers>(new InjectionConstructor(
                        typeof(ITachographInformation)));


            // The counts before and after composition show how many assemblies the MEF catalogs
            // pulled in.
            Trace.WriteLine(String.Format("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));

            // The catalogs scan the application's base directory, so plugins are found whatever
            // the working directory is.
            var directory = AppDomain.CurrentDomain.BaseDirectory;

            // Each DirectoryCatalog loads only the files in that directory whose names match its
            // pattern.
            var catalogList = new ComposablePartCatalog[]
            {
                new DirectoryCatalog(directory, "*Attributes.dll"),
                new DirectoryCatalog(directory, "*CardAndVUDownloader.Libraries.PL.dll"),
                new DirectoryCatalog(directory, "*ApplicationFrameworkNet6.Plugins.dll")
            };

            var catalog = new AggregateCatalog(catalogList);

            var container = new CompositionContainer(catalog);

            // Reading Value creates each exported part; it is registered under its concrete
            // runtime type, so resolving that class returns the MEF-built instance.
            foreach (var result in container.GetExports<IPartImportsSatisfiedNotification>())
            {
                _unity.RegisterInstance(result.Value.GetType(), result.Value);
            }

            Trace.WriteLine(String.Format("ApplicationBootstrapper.BuildContainer() - AFTER MEF {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));
        }

        /// <summary>
        /// Worked example: "A.PL.ViewModels.FooViewModel" becomes "A.UI.Views.FooView"; with
        /// context "Bar" the trailing four characters are cut and ".Bar" appended, giving
        /// "A.UI.Views.Foo.Bar".
        /// </summary>
        private static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation,
            object context)
        {
            if (modelType == null)
            {
                return new TextBlock() { Text = String.Format("No model type supplied!") };
            }

            // The name is cut at the backtick of a generic arity suffix, and every "Model" is
            // removed, including inside namespace segments such as "Models", which becomes "s".
            var viewTypeName = modelType.FullName?
                .Substring(0,
                    modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0
                        ? modelType.FullName.Length
                        : modelType.FullName.IndexOf("`", StringComparison.Ordinal))
                .Replace("Model", String.Empty);

            viewTypeName = viewTypeName?.Replace(".PL.", ".UI.");

            if (Equals(context, null) == false)
            {
                viewTypeName = viewTypeName?.Remove(viewTypeName.Length - 4, 4);

                viewTypeName = viewTypeName + "." + (context != null ? context.ToString() : null);
            }

            // Searches exported types of every AssemblySource assembly for an exact full-name
            // match; the first match wins.
            var viewType = AssemblySource.Instance
                .SelectMany(assembly => assembly.GetExportedTypes())
                .Select(type => new { assembly = type.Assembly, type })
                .Where(e => e.type.FullName == viewTypeName)
                .Select(e => e.type)
                .FirstOrDefault();

            if (viewType != null)
            {
                // Caliburn builds the view instance from the matched type.
                return ViewLocator.GetOrCreateViewType(viewType);
            }

            // Only a lookup with a context retries with the base type; the recursion stops at a
            // type whose BaseType is null, and a lookup without a context falls straight through.
            if (modelType.BaseType != null && Equals(context, null) == false)
                return LocateForModelType(modelType.BaseType, displayLocation, context);


            // The placeholder shows the computed name, which tells what type the convention
            // expected.
            return new TextBlock {Text = String.Format("{0} not found.", viewTypeName)};
        }

        #endregion

        #region Overrides

        /// <summary>
        /// The override is async void because it handles a startup event; it returns to the caller
        /// at the first await.
        /// </summary>
        protected override async void OnStartup(object sender, System.Windows.StartupEventArgs e)
        {
            Trace.WriteLine("[ApplicationBootstrapper] Start of on start up ----------------------------------");

            // Takes the second merged dictionary of the application resources, so App.xaml must
            // merge at least two or the indexer throws.
            SharedResources.
                AddResourceDictionary(Application.Current.Resources
                    .MergedDictionaries[1], "Generic", "Fenmerex.WP.ThemesNet6");

            Trace.WriteLine("Calling Database to Set Culture ----------------------------------");
            var envProvider = _unity.Resolve<IAppEnvironmentDataProvider>();

            // The culture is set before the wizard is created so its views pick up that language.
            Utils.SetCulture(envProvider.GetCurrentLanguage().CultureCode);

            Trace.WriteLine("After Setting Culture Starting to show wizard----------------------------------");

            ScreenLayout.SetScreenOrientation(5);

            // The wizard shell is looked up by this key through the helper IoC, which reaches
            // GetInstance.
            var viewModel = IoC.Get<IWizardShellViewModel>("startupwizard");

            await WM.ShowDialogAsync(viewModel);
        }

        protected override object GetInstance(Type service, string key)
        {
            // A failed resolve raises Unity's own exception; the ApplicationException below covers
            // a null result.
            var instance = _unity.Resolve(service, key);

            if (instance != null)
                return instance;

            throw new ApplicationException($"Could not locate any instances of contract {service}");
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return _unity.ResolveAll(service);
        }

        protected override void BuildUp(object instance)
        {
            // Using the runtime type lets injection reach members of the concrete class, not just
            // of the static type.
            _unity.BuildUp(instance.GetType(), instance);
        }

        /// <summary>
        /// Fills AssemblySource so that LocateForModelType can search the UI assemblies. The
        /// LoadFrom paths are resolved against the application's base directory.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            Debug.WriteLine("In SelectAssemblies");

            var entryAssembly = Assembly.GetEntryAssembly();
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;

            var assemblies = new List<Assembly>();

            if (entryAssembly != null)
            {
                assemblies.Add(entryAssembly);
            }

            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.UI.dll")));

            // Element zero is the entry assembly when there is one, otherwise the UI library
            // loaded above.
            var referenceAssembly = assemblies[0].GetReferencedAssemblies();

            // Each referenced assembly is loaded by name; one that cannot be found makes the whole
            // call throw.
            assemblies.AddRange(referenceAssembly.Select(Assembly.Load));

            assemblies.Add(
                Assembly.LoadFrom(System.IO.Path.Combine(baseDir,
                    "Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.dll")));
            assemblies.Add(
                Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir,
                "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.dll")));

            // The list goes into AssemblySource directly; only the base result is handed back to
            // Caliburn.
            AssemblySource.Instance.AddRange(assemblies);

            return base.SelectAssemblies();
        }

        private static async Task HandleUnhandledException(Exception exp)
        {
            // Reflection wraps invoked-method failures; a TargetInvocationException around another
            // one around an InvalidOperationException is reduced to the InvalidOperationException.
            while (exp is TargetInvocationException && exp.InnerException != null)
                exp = exp.InnerException;

            Trace.TraceInformation($@"CardAndVUDownloader::ApplicationBootstrapper::HandleUnhandledException : {exp.GetType()} : {exp.Message}");

            var eventSource = System.Configuration.ConfigurationManager.AppSettings["EventSourceName"];

            // Publishing hands the unwrapped exception, tagged with this application's code, to
            // whichever subscriber displays it.
            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.CardAndVUDownloader));

            await Task.CompletedTask;
        }

        public async Task HandleAsync(ThreadingExceptionMessage message, CancellationToken cancellationToken)
        {
            // Runs for each ThreadingExceptionMessage because the constructor subscribed this
            // instance.
            await HandleUnhandledException(message.ThreadException);
        }

        #endregion
    }
}
