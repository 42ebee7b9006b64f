/*
 * Sets up the running application. The constructor builds a Unity container of services, data
 * providers and view models, adds each MEF export of IPartImportsSatisfiedNotification found in
 * matching plug-in files, and points the IoC helper's three delegates at that container. It also
 * replaces Caliburn.Micro view lookup, so a view model type is mapped to a view type by name in
 * the assemblies that SelectAssemblies puts into AssemblySource. OnStartup sets culture and screen
 * orientation, then shows the start-up wizard as a dialog. A ThreadingExceptionMessage is
 * unwrapped and passed on for display with the app fingerprint.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.DSRCConfigStation.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Resources;
using Fenmerex.WP.ThemesNet6;
using Unity;
using Unity.Injection;
using Trace=System.Diagnostics.Trace;
using IoC=Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.DSRCConfigStation.Host
{
    // ReSharper disable once ClassNeverInstantiated.Global
    internal sealed class ApplicationBootstrapper : BootstrapperBase, IHandle<ThreadingExceptionMessage>
    {
        /// <summary>
        /// Order matters here. The container exists before Initialize runs. The fingerprint lookup
        /// goes through the IoC delegates, so it works only after they are assigned and after
        /// BuildContainer has registered IAppEnvironmentDataProvider.
        /// </summary>
        public ApplicationBootstrapper()
            : base(true)
        {
            unity = new UnityContainer();
            Initialize();

            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

            IoC.GetInstance     = GetInstance;
            Trace.WriteLine("[ApplicationBootstrapper] Get all instances ----------------------------------");
            IoC.GetAllInstances = GetAllInstances;
            Trace.WriteLine("[ApplicationBootstrapper] Build up ----------------------------------");
            IoC.BuildUp         = BuildUp;

            BuildContainer();

            fingerprint = IoC.Get<IAppEnvironmentDataProvider>(null).GetAppFingerprint();

            Trace.WriteLine("[ApplicationBootstrapper] LocateForModelType");

            ViewLocator.LocateForModelType = LocateForModelType;

            EA.Subscribe(this);
        }

        /// <summary>
        /// The single container for the app; the IoC delegates, BuildContainer and OnStartup all
        /// use it.
        /// </summary>
        private readonly IUnityContainer unity;

        /// <summary>
        /// Static so the static exception handler can attach it; it stays empty until the
        /// constructor reads it from the environment provider.
        /// </summary>
        private static string fingerprint = string.Empty;

        private void BuildContainer()
        {
            Trace.WriteLine("[ApplicationBootstrapper] Build Unity Container ---------------------------------");

            // Registering the container in itself lets registered types take IUnityContainer as a
            // dependency.
            unity.RegisterInstance(unity);
            unity.AddExtension(new Diagnostic());

            // These are registered instances, so every resolve of IWindowManager or
            // IEventAggregator returns the same object.
            unity.RegisterInstance<IWindowManager>(new WindowManager());
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());

            // A missing setting comes back as null and is passed unchanged to both providers that
            // take these names.
            var serverName = ConfigurationManager.AppSettings["ServerName"];
            var dbName     = ConfigurationManager.AppSettings["DatabaseName"];

            unity.RegisterInstance(typeof(IAppEnvironmentDataProvider), new AppEnvironmentDataProvider(serverName, dbName));

            unity.RegisterInstance(typeof(IAllocationManager), AllocationManager.Instance);
            RenesasCommsProcessor.InitialiseRenesas();

            unity.RegisterType<KeyboardShellViewModel>();
            unity.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            // An empty or missing SerialPort setting falls back to COM3; a setting of COM5 would
            // instead be passed to the InterfaceComms constructor, together with false.
            var serialPort = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"])  
                ? ConfigurationManager.AppSettings["SerialPort"] : "COM3";

            unity.RegisterType<IInterfaceComms, InterfaceComms>( new InjectionConstructor(serialPort, false));

            // An InjectionConstructor given types selects the four-parameter constructor and
            // resolves each argument when the model itself is resolved, so the providers
            // registered below are still found.
            unity.RegisterType<IDSRCConfigStationModel, DSRCConfigStationModel>( new InjectionConstructor(
                                typeof(IDSRCDataProvider), typeof(IDSRCUpdateProvider),
                                typeof(IDSRCDatabaseProvider), typeof(IDSRCCloudDataProvider)));

            // These are type registrations with no lifetime given, so each resolve builds a new
            // provider.
            unity.RegisterType<IDSRCDataProvider, DSRCDataProvider>();
            unity.RegisterType<IDSRCUpdateProvider, DSRCUpdateProvider>();
            unity.RegisterType<IDSRCDatabaseProvider, DSRCDatabaseProvider>( new InjectionConstructor(serverName,dbName));
            unity.RegisterType<IDSRCCloudDataProvider, DSRCCloudDataProvider>();
            unity.RegisterType<DSRCConfigStationViewModel>( new InjectionConstructor(typeof(IDSRCConfigStationModel)));
            unity.RegisterType<DSRCConfigsViewModel>( new InjectionConstructor(typeof(IDSRCConfigStationModel)));

            Trace.WriteLine(
                $@"ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {AppDomain.CurrentDomain.GetAssemblies().Length} assemblies loaded");

            // Plug-in DLLs are searched in the executable folder, not the current working
            // directory, so the start directory does not matter.
            var path = AppDomain.CurrentDomain.BaseDirectory;
            // Each catalog scans the executable folder for file names matching its pattern; for
            // example, a file ending in Attributes.dll matches the first catalog.
            ComposablePartCatalog[] catalogs =
            {
                new DirectoryCatalog(path, "*Attributes.dll"),
                new DirectoryCatalog(path, "*DSRCConfigStation.Libraries.PL.dll"),
                new DirectoryCatalog(path, "*ApplicationFrameworkNet6.Plugins.dll")
            };
 
            var aggregateCatalog = new AggregateCatalog(catalogs);
            var compositionContainer = new CompositionContainer(aggregateCatalog);

            // Each MEF export of IPartImportsSatisfiedNotification is created here and registered
            // under its own type as a single shared instance in Unity.
            foreach (var export in compositionContainer.GetExports<IPartImportsSatisfiedNotification>())
            {
                // The registration uses the concrete type and no name, so a later export of the
                // same type replaces the earlier one.
                unity.RegisterInstance(export.Value.GetType(), export.Value);
            }

            Trace.WriteLine(
                $@"ApplicationBootstrapper.BuildContainer() - AFTER MEF {AppDomain.CurrentDomain.GetAssemblies().Length} assemblies loaded");
        }

        /// <summary>
        /// Because this is async void, an exception after the await does not reach a caller. Merged
        /// dictionary index 1 must exist in the application resources, or the theme registration
        /// throws.
        /// </summary>
        protected override async void OnStartup(object sender, System.Windows.StartupEventArgs e)
        {
            Trace.WriteLine("[ApplicationBootstrapper] Start of on start up ----------------------------------");

            SharedResources.AddResourceDictionary(
                System.Windows.Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.ThemesNet6");

            //Instead of translating the current
            //machine language, it will be set to that in the database.
            Trace.WriteLine("Calling Database to Set Culture ----------------------------------");
            
            // The culture is set before the wizard is resolved, so its views are created under the
            // stored language.
            var envProvider = unity.Resolve<IAppEnvironmentDataProvider>();
            Resources.Utils.SetCulture(envProvider.GetCurrentLanguage().CultureCode);
            
            Trace.WriteLine(
                "After Setting Culture Starting to show wizard----------------------------------");

            ScreenLayout.SetScreenOrientation(ScreenLayout.Orientation.LandscapeFlipped);

            var viewModel = IoC.Get<IWizardShellViewModel>("startupwizard");
            await WM.ShowDialogAsync(viewModel);
        }

        #region IoC interactions

        /// <summary>
        /// Resolves by type and an optional registration name; a null result becomes an
        /// ApplicationException that names the contract.
        /// </summary>
        protected override object GetInstance(Type service, string key)
        {
            var instance = unity.Resolve(service, key);
            if (instance != null)
                return instance;

            throw new ApplicationException(string.Format($"Could not locate any instances of contract {service}"));
        }

        protected override IEnumerable<object> GetAllInstances(Type service)
        {
            return unity.ResolveAll(service);
        }

        /// <summary>
        /// Uses the runtime type, so injection targets the members of the concrete object rather
        /// than those of a declared base.
        /// </summary>
        protected override void BuildUp(object instance)
        {
            unity.BuildUp(instance.GetType(), instance);
        }

        #endregion

        #region Assemblies

        /// <summary>
        /// Fills AssemblySource directly with the entry assembly, the UI library, everything the
        /// first list entry references, and three framework UI libraries. LocateForModelType
        /// searches AssemblySource, so views must live in one of these. The return value is the
        /// base class selection, not this list.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            System.Diagnostics.Debug.WriteLine("In SelectAssemblies");

            var assemblies = new List<Assembly>();

            var enteredAssembly = Assembly.GetEntryAssembly();

            if (enteredAssembly != null)
            {
                assemblies.Add(enteredAssembly);
            }

            // LoadFrom resolves these file names against the application folder.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.DSRCConfigStation.Libraries.UI.dll")));
            // assemblies[0] is the entry assembly when one was found; otherwise it is the UI
            // library just added. Its references are loaded by name.
            var refAss = assemblies[0].GetReferencedAssemblies();
            assemblies.AddRange(refAss.Select(Assembly.Load));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.dll")));
            assemblies.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.dll")));

            AssemblySource.Instance.AddRange(assemblies);

            return base.SelectAssemblies();
        }

        #endregion

        #region View Locator/Unhandled exception pages

        /// <summary>
        /// Derives a view type name from the model type name and looks it up in AssemblySource.
        /// Example: X.PL.ViewModels.Pages.DSRCConfigsViewModel loses every Model substring and
        /// becomes X.PL.Views.Pages.DSRCConfigsView, then X.UI.Views.Pages.DSRCConfigsView. With
        /// context Edit, the last four characters are dropped, giving
        /// X.UI.Views.Pages.DSRCConfigs.Edit.
        /// </summary>
        private static UIElement LocateForModelType(Type modelType,
            System.Windows.DependencyObject displayLocation,
            object context)
        {
           

            if (modelType is null)
                return new TextBlock { Text = $"No model type supplied!" };

                // A generic name is cut at the backtick first, so Ns.Foo`1[...] is matched as
                // Ns.Foo.
                var viewTypeName = modelType.FullName?[..(modelType.FullName.IndexOf(
                    "`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal))].
                Replace("Model", string.Empty);

                viewTypeName = viewTypeName?.Replace(".PL.", ".UI.");

                if (context != null)
                {
                    // Drops the last four characters, the View suffix in the example above, before
                    // the context is appended.
                    viewTypeName =viewTypeName?.Remove(viewTypeName.Length - 4, 4);
                    viewTypeName = $"{viewTypeName}.{context}";
                }

                // The first exported type whose full name matches wins, so an assembly listed
                // twice does not change the result.
                var viewType = AssemblySource.Instance.SelectMany(assembly =>
                    assembly.GetExportedTypes(), (assembly, type) =>
                    new { assembly, type}).Where(e =>
                    e.type.FullName == viewTypeName).Select(e =>e.type).FirstOrDefault();

                // With no match and a non-null context, it retries with the base model type,
                // walking up until a view is found or no base type remains. Without a context, a
                // TextBlock naming the missing view is returned.
                return viewType != null 
                    ? ViewLocator.GetOrCreateViewType(viewType) 
                    : modelType.BaseType != null && context != null 
                        ? LocateForModelType(modelType.BaseType, displayLocation, context) 
                        : new TextBlock { Text = $"{viewTypeName} not found."} ;
        }

        /// <summary>
        /// Peels off nested TargetInvocationException layers; a wrapper around a wrapper around an
        /// IOException reports the IOException. It then traces it and sends it in a
        /// DisplayExceptionToUserMessage with the static fingerprint.
        /// </summary>
        private static async Task HandleUnhandledException(Exception exp)
        {
            while (exp is TargetInvocationException && exp.InnerException != null) exp = exp.InnerException;

            Trace.TraceInformation($"DSRCConfigStation::ApplicationBootstrapper::HandleUnhandledException : {exp.GetType()} : {exp.Message}");

            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.DSRCConfigStation, fingerprint, $"C:\\Your Documents\\{"Optimo"}ErrorLogs\\"));
            await Task.CompletedTask;
        }

        #endregion

        /// <summary>
        /// Forwards only the ThreadException carried by the message to the shared handler.
        /// </summary>
        public async Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken) => await HandleUnhandledException(message.ThreadException);
    }
}
