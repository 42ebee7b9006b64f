/*
 * Configures and starts the GNSS WPF application on top of a Caliburn.Micro-based bootstrapper.
 * The static DoAppContainerRegistrations callback, passed to the base constructor, fills a Unity
 * container in this order: MEF catalogs, data providers, comms services, tacho selection and
 * programmer models, application-specific instances, and the default GnssWizardDefinition. A stub
 * catalog is added when the uidebug setting is true. On startup it merges theme resource
 * dictionaries, sets the UI culture from the registered environment provider and shows the wizard.
 * Unhandled dispatcher exceptions and ThreadingExceptionMessage events both go through one routine
 * that unwraps reflection wrappers and publishes a message for the user.
 */
#region Using Directives

using Caliburn.Micro;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.GNSS.DA;
using Fenmerex.WP.Applications.GNSS.PL.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using CompanyDetailsDataProvider = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders.CompanyDetailsDataProvider;
using ICompanyDetailsDataProvider = Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders.ICompanyDetailsDataProvider;
using Fenmerex.WP.Common.Controls.KeyboardControl;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Diagnostics;
using System.Reflection;
using System.Threading;
using System.Windows;
using System.Windows.Threading;
using Unity;
using Unity.Injection;
using MefContrib.Integration.Unity;

#endregion

namespace Fenmerex.WP.Applications.GNSS
{
    internal sealed class ApplicationBootstrapper : AppBootstrapper, IHandle<ThreadingExceptionMessage>
    {
        /// <summary>
        /// Passes the static registration method to the base class, so container setup cannot
        /// depend on instance state; the constructor body only traces.
        /// </summary>
        public ApplicationBootstrapper()

            : base(DoAppContainerRegistrations)
        {
            Trace.WriteLine("[ApplicationBootstrapper][CTOR] entered ----------------------------------");
            Trace.WriteLine("ApplicationBootstrapper running on thread id = " + Thread.CurrentThread.ManagedThreadId);
            Trace.TraceInformation("[ApplicationBootstrapper][CTOR] - finished");
        }

        /// <summary>
        /// The order matters: dictionaries are merged before the wizard is shown, and the culture
        /// is set before the wizard too. SetUICulture resolves from the container, so the
        /// registrations must already be in place.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            Trace.TraceInformation(
                "[ApplicationBootstrapper][OnStartup]({0}, {1}) - started", sender, e);

            LoadResourceDictionaries();

            SetUICulture();

            ShowWizard(true);

            Trace.TraceInformation(
                "[ApplicationBootstrapper][OnStartup]({0}, {1}) - finished", sender, e);
        }

        protected override void OnExit(object sender, EventArgs e)
        {
            Trace.WriteLine(GetType().Name + " application exit in progress...");
        }

        /// <summary>
        /// Setting Handled stops WPF from terminating the application after a dispatcher exception;
        /// the error is reported through HandleUnhandledException instead.
        /// </summary>
        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);

            e.Handled = true;
        }

        /// <summary>
        /// Caliburn.Micro event handler; the work is synchronous, so it returns an already
        /// completed task.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("--> Gnss.ApplicationBootstrapper : handling ThreadingExceptionMessage for " +
                            message.ThreadException.Source);
            HandleUnhandledException(message.ThreadException);
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Walks down nested TargetInvocationException wrappers to the first exception that is not
        /// one, stopping early if a wrapper has no inner exception. For example,
        /// TargetInvocationException(TargetInvocationException(IOException)) yields the
        /// IOException. The result is traced and published on the event aggregator, tagged with the
        /// GNSS application code.
        /// </summary>
        private void HandleUnhandledException(Exception exp)
        {
            while (exp is TargetInvocationException && exp.InnerException != null)
            {
                exp = exp.InnerException;
            }

            Trace.TraceInformation("GNSS::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}",
                exp.GetType(), exp.Message);

            string s = ConfigurationManager.AppSettings["EventSourceName"];

            EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.StsApplication_GNSS));
        }

        /// <summary>
        /// Each call targets a fixed slot of the application's merged dictionaries (0 and 2 to 12;
        /// slot 1 is left alone). The App resources must therefore declare at least 13 merged
        /// dictionaries in that order, or the indexer throws ArgumentOutOfRangeException. The
        /// second argument is a path within the assembly named by the third.
        /// </summary>
        private void LoadResourceDictionaries()
        {
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[0], "/UI/Themes/Styles/KeyboardStyles", "Fenmerex.WP.Common.Controls.KeyboardControl");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "Generic;", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "/Images/T21/T21", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], "/Images/T5/T5", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5], "/Images/T13/T13", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[6], "/Images/T12/T12", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[7], "/Images/T10/T10", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[8], "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[9], "/Images/T6/T6", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[10], "/Images/T15/T15", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[11], "/Images/BenchTest/BenchTest", "Fenmerex.WP.Themes");
            Themes.SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[12], "/Images/T9/T9", "Fenmerex.WP.Themes");
        }

        /// <summary>
        /// Reads the current language from the environment data provider, which
        /// DoAppContainerRegistrations registers with the configured server and database, and
        /// applies its culture code.
        /// </summary>
        private void SetUICulture()
        {
            var env = Unity.Resolve<IAppEnvironmentDataProvider>();
            Resources.Utils.SetCulture(env.GetCurrentLanguage().CultureCode);
        }

        /// <summary>
        /// Dependencies given as typeof in an InjectionConstructor are resolved only when the
        /// dependent type is resolved, so they may name interfaces registered later. The exception
        /// is RegsiterApplicationSpecifics, which resolves ISettingsDataProvider immediately and
        /// therefore must run after that registration. Server and database come from the ServerName
        /// and DatabaseName settings and are handed unchanged to each provider that takes them.
        /// </summary>
        public static IUnityContainer DoAppContainerRegistrations(IUnityContainer result)
        {
            string server = ConfigurationManager.AppSettings["ServerName"];
            string db = ConfigurationManager.AppSettings["DatabaseName"];

            Trace.TraceInformation(
                "[ApplicationBootstrapper][BuildContainer] - Server({0}); Database({1})", server, db);

            Trace.WriteLine(
                "[ApplicationBootstrapper][BuildContainer] - BEFORE MEF: " + AppDomain.CurrentDomain.GetAssemblies().Length +
                " assemblies loaded");

            //data catalog first.. data interfaces needed in BL and UI controller
            result.RegisterCatalog(RegisterCatalogs());

            Trace.TraceInformation("[ApplicationBootstrapper][BuildContainer] - App Environment Registration...");
            // Registered as a type, so Unity builds a new provider on each resolve, with the
            // configured server and database as constructor arguments.
            result.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(
                new InjectionConstructor(server, db));

            // This helper takes db before server, the reverse of RegsiterApplicationSpecifics, so
            // each call site must keep its own argument order.
            result = RegisterCommsResources(result, db, server);

            result.RegisterType<ITachoConnectModel, TachoConnectModel>(
                new InjectionConstructor(
                    typeof(ITachoConnectDataProvider),
                    typeof(ITachoDataProvider)));

            // Must be registered before RegsiterApplicationSpecifics runs, because that method
            // resolves ISettingsDataProvider at once to build the shared TachoModel.
            result.RegisterType<ISettingsDataProvider, SettingsDataProvider>(
            new InjectionConstructor(
                server,
                db,
                typeof(ITachoDataProvider)));

            result.RegisterType<GnssSettingsDataProvider>(new InjectionConstructor(server, db));


            result = RegisterTachoSelect(result);
            result = RegisterProgrammer(result);

            result = RegsiterApplicationSpecifics(result, server, db);

            result.RegisterType<IDefaultWizardDefinition, GnssWizardDefinition>();

            result.RegisterType<ICompanyDetailsDataProvider, CompanyDetailsDataProvider>(
                new InjectionConstructor(server, db));

            //additional UI-only catalogs:

            bool uidebug = false;

            // TryParse leaves uidebug false when the setting is missing or not a boolean, so stubs
            // load only for an explicit true value, with case ignored.
            if (bool.TryParse(ConfigurationManager.AppSettings["uidebug"], out uidebug) && uidebug == true)
            {
                // Added after every live registration.
                result.RegisterCatalog(RegisterStubCatalogs());
            }

            Trace.WriteLine(
                    String.Format("[ApplicationBootstrapper][BuildContainer] - AFTER MEF {0} assemblies loaded", AppDomain.CurrentDomain.GetAssemblies().Length));

            Trace.Unindent();

            Trace.TraceInformation("[ApplicationBootstrapper][BuildContainer] - end");
            return result;
        }

        /// <summary>
        ///     Register Stub Catalogs - Register assemblies containing stub classes for override of live classes. 
        /// </summary>
        private static AggregateCatalog RegisterStubCatalogs()
        {
            // Catalog folders come from the application's base directory, not the working
            // directory.
            string folder = AppDomain.CurrentDomain.BaseDirectory;

            // The exact file name acts as the search pattern; if the DLL is absent, the catalog is
            // simply empty.
            ComposablePartCatalog[] catalogs = {
                new DirectoryCatalog (folder, "Fenmerex.WP.Applications.ProgrammerTest.Stubs.dll")
            };

            return new AggregateCatalog(catalogs);
        }

        /// <summary>
        ///     Register Catalogs - Register Assemblies that make up application.
        /// </summary>
        private static AggregateCatalog RegisterCatalogs()
        {
            string folder = AppDomain.CurrentDomain.BaseDirectory;

            // The wildcard patterns pick up every matching DLL in the base directory, and the
            // executing assembly is added so this application's own exports are included too.
            ComposablePartCatalog[] catalogs = {
                new DirectoryCatalog (folder, "*Attributes.dll"),
                new DirectoryCatalog (folder, "*ApplicationFramework.Plugins.dll"),
                new AssemblyCatalog (Assembly.GetExecutingAssembly())
            };

            return new AggregateCatalog(catalogs);
        }

        /// <summary>
        ///     Register Common Comms resources (COM port allocation, interface board, K-Line fingerprint and messaging).
        /// </summary>
        private static IUnityContainer RegisterCommsResources(IUnityContainer result, string db, string server)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterCommsResources]");

            // Registers the process-wide AllocationManager instance, so every resolve of
            // IAllocationManager returns that same object.
            result.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

            // Uses the SerialPort setting when it is present and non-empty, otherwise falls back
            // to COM3.
            string comPortName = !String.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"])
                    ? ConfigurationManager.AppSettings["SerialPort"]
                    : "COM3";

            result.RegisterType<IInterfaceComms, InterfaceComms>(
                new InjectionConstructor(comPortName, false));

            result.RegisterType<IKLineFingerprint, FingerprintDataProvider>(
                new InjectionConstructor(server, db));

            // No constructor is specified, so Unity picks one and resolves its parameters from the
            // container.
            result.RegisterType<IKLineMessageRoutines, KLineMessageRoutines>();

            return result;
        }


        private static IUnityContainer RegisterTachoSelect(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterTachoSelect]");

            // The typeof arguments are resolved only when the model or view model itself is
            // resolved. That is why ITachoModel, registered later in RegsiterApplicationSpecifics,
            // can be used here.
            result.RegisterType<ITachoSelectModel, TachoSelectModel>(
                new InjectionConstructor(
                    typeof(ITachoDataProvider),
                    typeof(ISettingsDataProvider)));

            result.RegisterType<ITachoSelectViewModel, TachoSelectViewModel>(
                new InjectionConstructor(
                    typeof(ITachoSelectModel),
                    typeof(ITachoModel),
                    typeof(ITachoConnectModel)));

            return result;
        }

        private static IUnityContainer RegisterProgrammer(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterProgrammer]");

            // The view model is registered before the menu model it needs; this works because
            // Unity resolves ITachoProgrammerMenuModel only when the view model is requested.
            result.RegisterType<ITachoProgrammerMenuViewModel, TachoProgrammerMenuViewModel>(
                new InjectionConstructor(
                    typeof(ITachoModel),
                    typeof(ITachoProgrammerMenuModel),
                    typeof(ISettingsDataProvider)));

            result.RegisterType<ITachoProgrammerMenuModel, TachoProgrammerMenuModel>(
                new InjectionConstructor(typeof(ITachoDataProvider)));

            return result;
        }

        private static IUnityContainer RegsiterApplicationSpecifics(IUnityContainer result, string server, string db)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegsiterApplicationSpecifics]");

            // Both are single instances shared by all consumers. The TachoDataProvider instance
            // must be registered first, because resolving ISettingsDataProvider in the next
            // statement needs ITachoDataProvider. The settings provider created then stays inside
            // TachoModel for the life of the container.
            result.RegisterInstance<ITachoDataProvider>(new TachoDataProvider(server, db));
            result.RegisterInstance<ITachoModel>(
                new TachoModel(
                    result.Resolve<ISettingsDataProvider>()));

            result.RegisterType<IProgrammerDataProvider, ProgrammerDataProvider>(
                new InjectionConstructor(server, db));

            // IKLineFingerprint is supplied by the registration made in RegisterCommsResources.
            result.RegisterType<ITachoConnectDataProvider, TachoConnectDataProvider>(
                new InjectionConstructor(
                    typeof(IKLineFingerprint)));

            result.RegisterType<KeyboardShellViewModel>();

            result.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            return result;
        }

        /// <summary>
        /// Returns assembly file names handed to the base bootstrapper. The uidebug check mirrors
        /// the one in DoAppContainerRegistrations, so the stub assembly is listed here exactly when
        /// its MEF catalog is registered.
        /// </summary>
        protected override IList<string> GetUnreferencedMvvmAssemblies()
        {
            IList<string> assemblies = new List<string>()
            {
                "Fenmerex.WP.Applications.Programmer.Libraries.UI.dll"
            };

            bool uidebug = false;

            if (bool.TryParse(ConfigurationManager.AppSettings["uidebug"], out uidebug) && uidebug == true)
            {
                assemblies.Add("Fenmerex.WP.Applications.ProgrammerTest.Stubs.dll");
            }

            return assemblies;
        }
    }
}
