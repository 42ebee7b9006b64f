/*
 * Sets up the application at startup: the constructor builds a Unity container, points the IoC
 * helper's resolve and build-up delegates at it, and registers configuration-driven services,
 * tacho models and providers, and MEF-discovered parts. It then replaces Caliburn.Micro's view
 * lookup with a naming convention. SelectAssemblies fills the assembly list that
 * LocateForModelType searches for view types. On startup the theme dictionary is shared, the
 * culture is set from the environment provider, and the startup wizard is shown as a dialog. The
 * instance subscribes to the event aggregator and turns each ThreadingExceptionMessage into a
 * DisplayExceptionToUserMessage that carries the static fingerprint.
 */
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
using Caliburn.Micro;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.BL.Models;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA;
using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.FieldFlash.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;
using Fenmerex.WP.Common.Services.Contracts;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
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
using Unity.Extension;
using Unity.Injection;
using Unity.Lifetime;

namespace Fenmerex.WP.Applications.FieldFlash.Host;
// Wizard:App Bootstrapper starts the app by displaying the welcome wizard
// It creates the IoC container and adds services to it
sealed class ApplicationBootstrapper : BootstrapperBase, IHandle<ThreadingExceptionMessage>
{
    /// <summary>
    /// Static so that the static HandleUnhandledException can put it into error messages; it stays
    /// empty until the constructor assigns it.
    /// </summary>
    private static string fingerprint = string.Empty;
    public ApplicationBootstrapper()
        : base(true)
    {
        // The container is created first, because the overridden members used from here on, such
        // as GetInstance and BuildUp, all go through this field.
        unity = new UnityContainer();
        Initialize();

        System.Diagnostics.Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");

        // These delegates must be set before the fingerprint lookup below, which resolves through
        // IoC.GetInstance.
        IoC.GetInstance = GetInstance;
        System.Diagnostics.Trace.WriteLine("[ApplicationBootstrapper] Get all instances ----------------------------------");
        IoC.GetAllInstances = GetAllInstances;
        System.Diagnostics.Trace.WriteLine("[ApplicationBootstrapper] Build up ----------------------------------");

        IoC.BuildUp = BuildUp;
        BuildContainer();

        // The fingerprint is read here, after BuildContainer, so VUUpdateProvider is registered
        // again with the value just read.
        fingerprint = ((IAppEnvironmentDataProvider)IoC.GetInstance(typeof(IAppEnvironmentDataProvider), null)).GetAppFingerprint();
        unity.RegisterType<IVUUpdateProvider, VUUpdateProvider>(new InjectionConstructor(fingerprint));
        System.Diagnostics.Trace.WriteLine("[ApplicationBootstrapper] LocateForModelType");
        // This is a good place to define if the view of the button should be a button or a list.
        ViewLocator.LocateForModelType = LocateForModelType;
        // Subscribing lets HandleAsync receive ThreadingExceptionMessage instances published on
        // IoC.EA.
        IoC.EA.Subscribe(this);

    }

    /// <summary>
    /// This is the single container for the app; it is assigned only in the constructor.
    /// </summary>
    readonly IUnityContainer unity;

    /// <summary>
    /// The order of the RegisterType calls does not matter, since Unity looks up constructor
    /// dependencies such as ITachoDataProvider when a type is resolved, not when it is registered.
    /// The COM port check and the Renesas initialisation, by contrast, run at once during this
    /// call.
    /// </summary>
    void BuildContainer()
    {
        System.Diagnostics.Trace.WriteLine(
            "[ApplicationBootstrapper] Build Unity Container ---------------------------------");
        // Registering the container in itself lets resolved types take IUnityContainer as a
        // dependency.
        unity.RegisterInstance(unity);
        // Adds Unity's Diagnostic extension, which gives more detail when a resolution fails.
        unity.AddExtension(new Diagnostic());

        // Registered as instances, so every resolve returns the same window manager and event
        // aggregator.
        unity.RegisterInstance<IWindowManager>(new WindowManager());
        unity.RegisterInstance<IEventAggregator>(new EventAggregator());

        // Either setting is null when it is absent from the config; both are passed as they are to
        // each database-backed provider below.
        var serverName = ConfigurationManager.AppSettings["ServerName"];
        var database = ConfigurationManager.AppSettings["DatabaseName"];
        unity.RegisterInstance(typeof(IAppEnvironmentDataProvider), new AppEnvironmentDataProvider(serverName, database));
        // Registered as a type with fixed string arguments, so each resolve builds a new
        // FingerprintDataProvider.
        unity.RegisterType<IKLineFingerprint, FingerprintDataProvider>(new InjectionConstructor(serverName, database));

        // Uses the process-wide AllocationManager singleton instead of an instance built by the
        // container.
        unity.RegisterInstance<IAllocationManager>(AllocationManager.Instance);
        // A missing or empty SerialPort setting falls back to COM3.
        var serialPort = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"])
            ? ConfigurationManager.AppSettings["SerialPort"]
            : "COM3";

        unity.RegisterType<IInterfaceComms, InterfaceComms>(new InjectionConstructor(serialPort, false));
        // Resolved immediately so that the port is freed, with FieldFlash as the reason, before
        // RenesasCommsProcessor.InitialiseRenesas runs.
        unity.Resolve<IAllocationManager>().EnsureComPortIsFree(GetType(), ComPortForceReleaseReason.FieldFlash);
        RenesasCommsProcessor.InitialiseRenesas();


        // An InjectionConstructor given types selects the constructor with that parameter list,
        // and each argument is resolved from the container when the model is built.
        unity.RegisterType<ITachoSelectModel, TachoSelectModel>(new InjectionConstructor(typeof(ITachoDataProvider)));
        unity.RegisterType<ITachoConnectModel, TachoConnectModel>(new InjectionConstructor(typeof(IVUDataProvider), typeof(ITachoDataProvider)));
        unity.RegisterType<IVUUpdateModel, VUUpdateModel>(new InjectionConstructor(typeof(IVUUpdateProvider), typeof(IUpgradeDataProvider)));

        unity.RegisterType<IFieldFlashViewModel, FieldFlashViewModel>(
            new InjectionConstructor(typeof(ITachoConnectModel), typeof(IVUUpdateModel)));
        unity.RegisterType<ITachoSelectViewModel, TachoSelectViewModel>(new InjectionConstructor(typeof(ITachoConnectModel)));

        // ExternallyControlledLifetimeManager keeps only a weak reference: the same
        // TachographInformation comes back while something else holds it, and a new one is built
        // after it is collected.
        unity.RegisterType<ITachographInformation, TachographInformation>(new ExternallyControlledLifetimeManager());
        unity.RegisterType<ITachoConnectKLineProvider, TachoConnectKLineProvider>(new InjectionConstructor(typeof(IKLineFingerprint)));
        // The arguments mix one resolved dependency with the two config strings.
        unity.RegisterType<ITachoDataProvider, TachoDataProvider>(new InjectionConstructor(typeof(ITachoParametersDataProvider),
            serverName, database));
        unity.RegisterType<ITachoParametersDataProvider, TachoParametersDataProvider>(new InjectionConstructor(
            typeof(ITachoParameterHelpers),
            serverName, database));
        unity.RegisterType<ITachoParameterHelpers, TachoParameterHelpers>(
            new InjectionConstructor(typeof(ITachographInformation)));
        unity.RegisterType<IVUUpdateProvider, VUUpdateProvider>(
            new InjectionConstructor(fingerprint));
        // With no InjectionConstructor given, Unity chooses the constructor itself.
        unity.RegisterType<IUpgradeDataProvider, UpgradeDataProvider>();
        unity.RegisterType<IVUDataProvider, VUDataProvider>(new InjectionConstructor(typeof(ITachoConnectKLineProvider)));


        Trace.WriteLine(string.Format("ApplicationBootstrapper.BuildContainer() - BEFORE MEF: {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));
        var path = AppDomain.CurrentDomain.BaseDirectory;
        // Only DLLs in the application folder whose names match these patterns are scanned,
        // whatever the working directory is.
        var catalogs = new ComposablePartCatalog[]
        {
            new DirectoryCatalog(path, "*Attributes.dll"),
            new DirectoryCatalog(path, "*FieldFlash.Libraries.PL.dll"),
            new DirectoryCatalog(path, "*ApplicationFrameworkNet6.Plugins.dll")
        };
        // DirectoryCatalog scans only the top level of the folder; AggregateCatalog merges the
        // three so that one container sees them all.
        var catalog = new AggregateCatalog(catalogs);
        var container = new CompositionContainer(catalog);
        // Only parts exported under the IPartImportsSatisfiedNotification contract are returned;
        // reading Value creates each part and satisfies its imports from the catalogs.
        var exports = container.GetExports<IPartImportsSatisfiedNotification>();

        foreach (var export in exports)
        {
            // Each part is registered under its concrete type, so later resolves of that class
            // return this MEF-built instance.
            unity.RegisterInstance(export.Value.GetType(), export.Value);
        }
        Trace.WriteLine(string.Format("ApplicationBootstrapper.BuildContainer() - AFTER MEF {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));
    }

    /// <summary>
    /// Maps a view model's type name to a view type name by convention and searches the exported
    /// types of AssemblySource.Instance. If nothing matches, it returns a TextBlock placeholder
    /// instead of throwing.
    /// </summary>
    static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
    {

        if (modelType == null)
            return new TextBlock { Text = string.Format("No model type supplied!") };
        // Cuts any generic arity suffix at the backtick, then removes every occurrence of Model.
        // For example, X.PL.ViewModels.TachoSelectViewModel becomes X.PL.Views.TachoSelectView,
        // and the next line turns .PL. into .UI.
        var viewTypeName = modelType.FullName?.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);
        viewTypeName = viewTypeName?.Replace(".PL.", ".UI.");

        if (context != null)
        {
            // With a context, the last four characters, normally View, are dropped and the context
            // is appended: X.UI.Views.TachoSelectView with context Button becomes
            // X.UI.Views.TachoSelect.Button.
            viewTypeName = viewTypeName?.Remove(viewTypeName.Length - 4, 4);
            viewTypeName = string.Concat( viewTypeName, ".", context);
        }

        // The match is on the exact full name, and the first hit in assembly order wins.
        // GetExportedTypes limits the search to public types.
        var viewType = AssemblySource.Instance
            .SelectMany(assembly =>assembly.GetExportedTypes(),(assembly, type) => new { assembly, type })
            .Where(e => e.type.FullName == viewTypeName)
            .Select(e => e.type)
            .FirstOrDefault();

        if (viewType != null)
        {
            return ViewLocator.GetOrCreateViewType(viewType);
        }

        // Only with a context does the search move up to the base type, so a derived view model
        // without its own contextual view reuses its base class's. Without a context, a miss goes
        // straight to the placeholder.
        if (modelType.BaseType != null && context != null)
            return LocateForModelType(modelType.BaseType, displayLocation, context);

        // The placeholder shows the name that was looked for, which makes a naming mismatch
        // visible on screen.
        var view = new TextBlock();
        view.Text = string.Format("{0} not found.", viewTypeName);
        return view;
    }

    /// <summary>
    /// This is async void to match the base signature. The await keeps the method suspended until
    /// the wizard dialog closes.
    /// </summary>
    protected override async void OnStartup(object sender, StartupEventArgs e)
    {
        Trace.WriteLine("[ApplicationBootstrapper] Start of on start up ----------------------------------");

        // Index 1 relies on App.xaml merging at least two dictionaries; the second is shared under
        // the key Generic.
        var generic = Application.Current.Resources.MergedDictionaries[1];
        SharedResources.AddResourceDictionary(generic, "Generic", "Fenmerex.WP.ThemesNet6");

        Trace.WriteLine("Calling Database to Set Culture ----------------------------------");
        var envProvider = unity.Resolve<IAppEnvironmentDataProvider>();
        // The culture is set before the wizard below is resolved and shown, so it is built under
        // the stored language.
        Utils.SetCulture(envProvider.GetCurrentLanguage().CultureCode);

        Trace.WriteLine(
            "After Setting Culture Starting to show wizard----------------------------------");

        ScreenLayout.SetScreenOrientation(ScreenOrientation.ScreenLayoutLandscape);

        // The wizard shell is resolved by the key startupwizard.
        var viewModel = IoC.Get<IWizardShellViewModel>("startupwizard");
        await IoC.WM.ShowDialogAsync(viewModel);
    }

    /// <summary>
    /// Unity resolves by type and optional name; a null result is turned into an
    /// ApplicationException that names the contract.
    /// </summary>
    protected override object GetInstance(Type service, string key)
    {
        var instance = unity.Resolve(service, key);
        if (instance != null)
            return instance;

        throw new ApplicationException(
            string.Format($"Could not locate any instances of contract {service}"));
    }

    protected override IEnumerable<object> GetAllInstances(Type service)
    {
        return unity.ResolveAll(service);
    }

    /// <summary>
    /// Injects dependencies into an object that already exists, keyed by its runtime type, instead
    /// of constructing a new one.
    /// </summary>
    protected override void BuildUp(object instance)
    {
        unity.BuildUp(instance.GetType(), instance);
    }

    /// <summary>
    /// Builds the assembly list from the entry assembly, the UI library, everything the first of
    /// these references, and three framework UI assemblies loaded from the application folder.
    /// </summary>
    protected override IEnumerable<Assembly> SelectAssemblies()
    {
        Debug.WriteLine("In SelectAssemblies");
        Assembly[] assemblies;

        var mainAssembly = Assembly.GetEntryAssembly();
        var baseDir = AppDomain.CurrentDomain.BaseDirectory;
        // Force loading of the UI project
        var uiAssembly = Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.FieldFlash.Libraries.UI.dll"));


        // When there is no entry assembly, the UI assembly ends up first, so its references are
        // the ones loaded below.
        var assembly = new List<Assembly>();
        if (mainAssembly != null)
        {
            assembly.Add(mainAssembly);
        }

        assembly.Add(uiAssembly);
        // Add in all assemblies referenced in the main assembly

        var references = assembly[0].GetReferencedAssemblies();
        // Each reference is loaded by name; a reference that cannot be found throws here, during
        // startup.
        assembly.AddRange(references.Select(Assembly.Load));

        // Add Frameworks
        assembly.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFrameworkNet6.Libraries.UI.dll")));
        assembly.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.dll")));

        // Wizard:App Add in assembly which contains base view model classes - Fenmerex.WP.Frameworks
        assembly.Add(Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.dll")));

        assemblies = assembly.ToArray();
        // The list is added to AssemblySource.Instance here; the method returns whatever the base
        // implementation selects, not this list.
        AssemblySource.Instance.AddRange(assemblies);
        return base.SelectAssemblies();

    }

    /// <summary>
    /// Receives exceptions from ThreadingExceptionMessage and unwraps reflection wrappers, so the
    /// published message carries the underlying error.
    /// </summary>
    private static async Task HandleUnhandledException(Exception exp)
    {
        var spareExp = exp;
        try
        {
            // Strips nested TargetInvocationException layers until one has no inner exception or
            // is of another type.
            while (exp is System.Reflection.TargetInvocationException && exp.InnerException != null)
            {
                exp = exp.InnerException;
            }

            Trace.TraceInformation(
                $"FieldFlash::ApplicationBootstrapper::HandleUnhandledException : {exp.GetType()} : {exp.Message}");
            // Publishes the unwrapped exception together with the app code, the fingerprint and a
            // log folder, for a subscriber to display.
            IoC.EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.FieldFlash,
                fingerprint, "C:\\Your Documents\\OptimoErrorLogs\\"));
        }
        catch
        {
            // If tracing or publishing fails, the message is published again with the original,
            // still-wrapped exception.
            Trace.TraceInformation(
                $"FieldFlash::ApplicationBootstrapper::HandleUnhandledException : {exp.GetType()} : {spareExp.Message}");
            IoC.EA.Publish(new DisplayExceptionToUserMessage(spareExp, EnumAppCode.FieldFlash,
                fingerprint, "C:\\Your Documents\\OptimoErrorLogs\\"));
        }

        // There is no real asynchronous work here; this await only satisfies the async signature.
        await Task.CompletedTask;
    }
    /// <summary>
    /// Passes the exception from the message on to the static handler; the cancellation token is
    /// not used.
    /// </summary>
    public async Task HandleAsync(ThreadingExceptionMessage message, CancellationToken cancellationToken)
    {
        await HandleUnhandledException(message.ThreadException);
    }

}
