/*
 * Starts the programmer application and fills its Unity container. The constructor hands the
 * static DoAppContainerRegistrations to the base bootstrapper. That method adds MEF catalogs found
 * by file-name pattern, then calls one Register helper per wizard or page; each helper maps
 * interfaces to classes and returns the same container. Most mappings are transient and name their
 * constructor arguments by type, so those arguments are resolved lazily and may point at mappings
 * added later; the one eager resolve, in RegsiterApplicationSpecifics, fixes part of the helper
 * order. OnStartup then loads resource dictionaries, resets the processor through the calibration
 * model, sets the UI culture and shows the wizard, while HandleAsync filters threading exception
 * messages.
 */
#region Namespace Imports

using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using System.Windows;
using Caliburn.Micro;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using MefContrib.Integration.Unity;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.BenchTestDataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.ViewContexts;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Common.Controls.CheckboxListControl.PL.ViewModels;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host.ExceptionHandling;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Themes;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Host
{
    /// <summary>
    /// Bootstrapper for this host. It inherits start-up and container plumbing from AppBootstrapper
    /// and implements IHandle&lt;ThreadingExceptionMessage&gt;, so Caliburn.Micro's event
    /// aggregator can deliver threading exception messages to HandleAsync once this instance is
    /// subscribed.
    /// </summary>
    internal sealed class ApplicationBootstrapper : AppBootstrapper,
                                                  IHandle<ThreadingExceptionMessage>
    {
        /// <summary>
        /// Registration name for the bench-test K-Line message routines and the bench-test speed
        /// simulator model. Every ResolvedParameter that asks for those routines must use this same
        /// string, or the named mapping is not found.
        /// </summary>
        private const string BENCHTEST = "BENCHTEST";
        /// <summary>
        /// Registration name of the standard variant of each wizard model. The other variants are
        /// registered under names such as "2400", "1381", "Portuguese" and "Portuguese2400", so
        /// code that resolves a model picks the variant by passing one of these names.
        /// </summary>
        private const string DEFAULT = "Default";

        /// <summary>
        /// The registration method is static because it is passed to the base constructor as a
        /// delegate, and the base constructor runs before this constructor's body; it can rely only
        /// on its container argument and the configuration file.
        /// </summary>
        public ApplicationBootstrapper() :
            base(DoAppContainerRegistrations)
        {
            Trace.WriteLine("[ApplicationBootstrapper][CTOR] entered ----------------------------------");

            Trace.WriteLine("ApplicationBootstrapper running on thread id = " + Thread.CurrentThread.ManagedThreadId);
            Trace.TraceInformation("[ApplicationBootstrapper][CTOR] - finished");
        }

        /// <summary>
        /// Start-up order matters here. The resource dictionaries are filled before any view is
        /// shown, and the processor reset needs the container registrations to be in place. The
        /// culture is set before ShowWizard so that the first page reads the locale resources.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][OnStartup]({0}, {1}) - started", sender, e);

            LoadResourceDictionaries();

            // Runs once per start-up, before the culture is set and the wizard is shown; any
            // exception thrown by the calibration model here escapes OnStartup.
            ResetRenesasProcessor();

            // override the colloquial resources with locale resources
            SetUICulture();

            // ShowWizard comes from the base bootstrapper and is called last, after resources, the
            // processor reset and the culture are all in place.
            ShowWizard(true);

            Trace.TraceInformation("[ApplicationBootstrapper][OnStartup]({0}, {1}) - finished", sender, e);
        }

        /// <summary>
        /// Returns an already completed task on both paths, so all the work, including the call
        /// into ExceptionHandler, runs synchronously within this call.
        /// </summary>
        public System.Threading.Tasks.Task HandleAsync(ThreadingExceptionMessage message, System.Threading.CancellationToken cancellationToken)
        {
            // The exception is logged here and then cast directly to SyleliaException below. Every
            // message handled here must therefore carry a non-null SyleliaException: a null throws
            // NullReferenceException on this line, and any other exception type throws
            // InvalidCastException before the error code is read.
            Trace.WriteLine("--> Programmer.ApplicationBootstrapper : handling ThreadingExceptionMessage for " + message.ThreadException.Source);

            // NOTE: we can pass an empty SyleliaException if we do not want the program to exit - meaning that
            // we want to log an error or display an error, but not exit, eg. when the TextboxLogging Input, got an
            // incomplete / incorrect string to push via the [ForegroundWriteLine(...)] method
            if (((SyleliaException)message.ThreadException).ErrorCode == EnumErrorCode.NoError)
                return System.Threading.Tasks.Task.CompletedTask;

            // unhandled exception occurred - we are not worried about the sender
            ExceptionHandler.HandleUnhandledException(null, message.ThreadException);
            // Reached only after the exception has been passed to ExceptionHandler with a null
            // sender; a NoError code returns earlier and skips that call.
            return System.Threading.Tasks.Task.CompletedTask;
        }

        /// <summary>
        /// Each call pairs a fixed index into the application's merged dictionaries with a resource
        /// path and the assembly that holds it. MergedDictionaries must therefore hold at least
        /// thirteen entries in this order, or the indexer throws ArgumentOutOfRangeException. Index
        /// 1 is never touched here.
        /// </summary>
        private void LoadResourceDictionaries()
        {
            // Programmer only locale resources
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[0],
                "/UI/Themes/Styles/KeyboardStyles",
                "Fenmerex.WP.Common.Controls.KeyboardControl");


            //T21 images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "Generic;",
                "Fenmerex.WP.Themes");
            // Index 3 receives the Generic resources of the programmer UI library, while index 2
            // takes those of the shared themes assembly; the same path text is resolved against
            // two different assemblies.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "Generic;",
                "Fenmerex.WP.Applications.Programmer.Libraries.UI");
            // From here on each image set gets its own slot, in order from index 4 to 12.
            // Inserting a new set means shifting either these indexes or the dictionaries declared
            // by the application, since a mismatch puts resources into the wrong slot.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], "/Images/T21/T21",
                "Fenmerex.WP.Themes");

            //T5 images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5], "/Images/T5/T5",
                "Fenmerex.WP.Themes");

            //T13 images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[6], "/Images/T13/T13",
                "Fenmerex.WP.Themes");

            //T12 images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[7], "/Images/T12/T12",
                "Fenmerex.WP.Themes");


            //T10 images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[8], "/Images/T10/T10",
                "Fenmerex.WP.Themes");
            // T10 takes two consecutive slots: index 8 for its main images and index 9 for its
            // landscape keypad images.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[9], "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape",
                "Fenmerex.WP.Themes");

            //T6 images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[10], "/Images/T6/T6",
                "Fenmerex.WP.Themes");

            //T15 images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[11], "/Images/T15/T15",
                "Fenmerex.WP.Themes");

            //Bench test images
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[12], "/Images/BenchTest/BenchTest",
                "Fenmerex.WP.Themes");
        }

        /// <summary>
        /// Resolves ICalibrationModel through the Caliburn.Micro IoC helper and casts it to
        /// CalibrationModel, because InitialiseRenesas is called on the concrete class. The cast
        /// holds only while RegisterCalibration maps ICalibrationModel to CalibrationModel; any
        /// other mapping throws InvalidCastException at start-up.
        /// </summary>
        private void ResetRenesasProcessor()
        {
            var model = (CalibrationModel)Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ICalibrationModel>();
            model.InitialiseRenesas();
            // The model is disposed straight after initialisation. The mapping in
            // RegisterCalibration has no lifetime manager, so resolves through the container build
            // a fresh model each time rather than returning this disposed one.
            model.Dispose();

        }

        /// <summary>
        /// Resolves the environment provider that DoAppContainerRegistrations built with the
        /// configured server and database names, asks it for the current language, and applies that
        /// language's culture code to the UI resources.
        /// </summary>
        private void SetUICulture()
        {
            var environment = this.Unity.Resolve<IAppEnvironmentDataProvider>();
            Resources.Utils.SetCulture(environment.GetCurrentLanguage().CultureCode);
        }

        #region Unity Component Resolution

        /// <summary>
        /// Builds the container to be used for all dependency injection requests to satisfy service contracts within this application process
        /// </summary>
        /// <param name="result">Unity container within which all requested mappings will be built</param>
        /// <returns>The final Unity container that is passed in, containing all required dependency mappings</returns>
        public static IUnityContainer DoAppContainerRegistrations(IUnityContainer result)
        {
            // ServerName and DatabaseName are read from appSettings; a missing key gives null here
            // rather than an error, and these two values flow into every provider below that takes
            // server and database names.
            var server = ConfigurationManager.AppSettings["ServerName"];
            var database = ConfigurationManager.AppSettings["DatabaseName"];
            Trace.TraceInformation("[ApplicationBootstrapper][BuildContainer] - Server({0}); Database({1})", server,
                database);

            // The assembly count is logged before and after catalog registration, so the two trace
            // lines show how many assemblies the MEF directory scans loaded.
            Trace.WriteLine(string.Format("[ApplicationBootstrapper][BuildContainer] - BEFORE MEF: {0} assemblies loaded",
                AppDomain.CurrentDomain.GetAssemblies().Length));

            // MEF exports from the aggregate catalog are bridged into this Unity container first,
            // before any of the explicit mappings below are added.
            result.RegisterCatalog(RegisterCatalogs(), false);

            // From here the helpers run in a fixed sequence, each returning the same container.
            // Constructor arguments given as types are resolved only later, so most mappings may
            // point at ones added further down, as TachoConnectModel does with
            // ITachoConnectDataProvider. The exception is RegsiterApplicationSpecifics, which
            // resolves ISettingsDataProvider at once and so must stay after
            // RegisterFixedDistance1, where that provider is mapped.
            Trace.TraceInformation("[ApplicationBootstrapper][BuildContainer] - App Environment Registration...");
            // The environment provider receives the server and database names as literal
            // constructor values, not as container lookups; SetUICulture resolves it later to
            // choose the UI culture.
            result.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(
                new InjectionConstructor(server, database));


            // register resources
            result = RegisterCommsResources(result, database, server);

            // Must register before TachoConnectDataProvider.  Required for DevelopOldFingerprintForTest() method
            result.RegisterType<IFormatDisplayAnnex1bParameters, FormatDisplayAnnex1bParameters>(
                );

            // TachoConnect...
            result.RegisterType<ITachoConnectModel, TachoConnectModel>(
                new InjectionConstructor(typeof(ITachoConnectDataProvider), typeof(ITachoDataProvider)));

            // register Mk III calibration process
            result = RegisterCalibration(result);

            // register Mk III DTC Information Page
            result = RegisterDTC(result);

            // register FixedDistance1 
            result = RegisterFixedDistance1(result, server, database);

            // register FixedDistance2 
            result = RegisterFixedDistance2(result);

            // register ClockTest 
            result = RegisterClockTest(result);

            // register TachoSelect 
            result = RegisterTachoSelect(result);

            // register Programmer 
            result = RegisterProgrammer(result);

            // register data providers
            result = RegsiterApplicationSpecifics(result, server, database);

            // register Pin function
            result = RegisterPinFunction(result);

            // register Reset Tacho
            result = RegisterResetTacho(result);

            // register bench test
            result = RegisterBenchTest(result, BENCHTEST, server, database);

            // register sensor settings
            result = RegisterSensorSettings(result, server, database);

            // register speed simulator
            result = RegisterSpeedSimulator(result, BENCHTEST);

            // register 1000 Meter Test Page
            result = Register1000MeterTest(result);

            // register readmodify
            result = RegisterReadModify(result);

            // register tachograph informaiton
            result = RegisterTachographInformation(result);

            // register rolling roads
            result = RegisterRollingRoad(result);

            // register speed verification
            result = RegisterSpeedVerification(result);

            // register Serial data test
            result = RegisterSerialDataTest(result);

            // register can bus data test
            result = RegisterCanBusDataTest(result);

            // register can dsrc data test
            result = RegisterCanDsrcDataTest(result);

            // register rpm sensor
            result = RegisterRpmSensor(result);

            // register K Factor Page
            result = RegisterKFactor(result);

            // register DIL Calculate
            result = RegisterDilCalculate(result);

            // register ui stubs
            var uiDebugSetting = false;
            // bool.TryParse accepts only "true" or "false", in any case and with surrounding
            // spaces. A missing key, "1" or "yes" fails to parse and leaves the stub catalog out,
            // just as "false" does. GetUnreferencedMvvmAssemblies repeats the same test, so the
            // two must change together.
            if (bool.TryParse(ConfigurationManager.AppSettings["uidebug"], out uiDebugSetting))
            {
                if (uiDebugSetting)
                {
                    // The stub catalog is registered after every explicit mapping and after the
                    // main catalog.
                    result.RegisterCatalog(RegisterStubCatalogs(), false);
                }
            }
            

            // Logged after both catalog steps, so the difference from the earlier count includes
            // assemblies loaded by the main scan and, with uidebug on, by the stub scan.
            Trace.WriteLine(string.Format("[ApplicationBootstrapper][BuildContainer] - AFTER MEF {0} assemblies loaded",
                AppDomain.CurrentDomain.GetAssemblies().Length));

            Trace.Unindent();
            Trace.TraceInformation("[ApplicationBootstrapper][BuildContainer] - end");
            // Returns the same container instance that was passed in, after every helper has added
            // to it.
            return result;
        }

        /// <summary>
        /// Register all the catalogs by directory for the Plugin exports - why Directory catalogs are desireable, is because they allow for auto-discovery
        /// of suitable modules in a directory.
        /// </summary>
        /// <returns>Returns a core aggregate catalog, to be used where access to core shared assemblies is required</returns>
        private static AggregateCatalog RegisterStubCatalogs()
        {
            // BaseDirectory is the folder of the executable, whatever the process working
            // directory is.
            string currentAppPath = System.AppDomain.CurrentDomain.BaseDirectory;

            // The file name is used as a search pattern but has no wildcard, so the catalog
            // matches only that exact file in the executable's folder and contributes no parts if
            // the file is absent.
            var catalogs = new ComposablePartCatalog[]
            {
                // locally-included stub assemblies
                new DirectoryCatalog(currentAppPath, "Fenmerex.WP.Applications.ProgrammerTest.Stubs.dll"),
            };

            // Wrapping the single catalog in an AggregateCatalog gives it the same type that
            // RegisterCatalogs returns, so the caller registers both in the same way.
            return new AggregateCatalog(catalogs);
        }


        /// <summary>
        /// Register all the catalogs by directory for the Plugin exports - why Directory catalogs are desireable, is because they allow for auto-discovery
        /// of suitable modules in a directory.
        /// </summary>
        /// <returns>Returns a core aggregate catalog, to be used where access to core shared assemblies is required</returns>
        private static AggregateCatalog RegisterCatalogs()
        {
            // Each DirectoryCatalog scans the application folder with a file-name pattern. A DLL is
            // composed only if its name matches one of these patterns, so renaming an assembly can
            // silently drop its exports. The executing assembly is added directly so this host's
            // own exports are always included.
            string currentAppPath = System.AppDomain.CurrentDomain.BaseDirectory;

            // The fourth pattern needs a dot straight after Programmer, so
            // Fenmerex.WP.Applications.ProgrammerTest.Stubs.dll does not match it. Stub exports
            // enter only through RegisterStubCatalogs, when uidebug is true.
            var catalogs = new ComposablePartCatalog[]
            {
                // locally-included Fenmerex assemblies
                new DirectoryCatalog(currentAppPath, "*Attributes.dll"),
                new DirectoryCatalog(currentAppPath, "*ApplicationFramework.Plugins.dll"),
                new DirectoryCatalog(currentAppPath, "*Programmer.Libraries.PL.WizardDefinitions.dll"),
                new DirectoryCatalog(currentAppPath, "Fenmerex.WP.Applications.Programmer.*.dll"),
                new AssemblyCatalog(Assembly.GetExecutingAssembly())
            };

            // Returned to DoAppContainerRegistrations, which registers it before any explicit
            // mapping.
            return new AggregateCatalog(catalogs);
        }

        /// <summary>
        /// Registers the Comms Resources for the K Line Protocol
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <param name="db">Fingerprint Database Name</param>
        /// <param name="server">SQL Server Name</param>
        /// <returns></returns>
        private static IUnityContainer RegisterCommsResources(IUnityContainer result, string db, string server)
        {
            // initializes the communications allocation manager
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterCommsResources]");
            // This helper takes the database name before the server name, unlike the other
            // helpers, and DoAppContainerRegistrations passes them in that order. The allocation
            // manager is registered as its existing Instance, so every resolve of
            // IAllocationManager returns that one object.
            result.RegisterInstance<IAllocationManager>(AllocationManager.Instance);

            // register K-Line interface communications
            string serialPort = !string.IsNullOrEmpty(ConfigurationManager.AppSettings["SerialPort"])
                                    ? ConfigurationManager.AppSettings["SerialPort"]
                                    : "COM3";

            // InterfaceComms gets the port name from the SerialPort setting, falling back to COM3
            // when the key is missing or empty, plus a literal false. Each resolve builds a new
            // InterfaceComms for that port.
            result.RegisterType<IInterfaceComms, InterfaceComms>(
                new InjectionConstructor(serialPort, false));

            // allow checksum errors to ensure the run for the card works even if
            // we receive incorrect checksums, then the fingerprints should ensure that all is sound, regardless of whether
            // the checksum came through in error
            result.RegisterType<IKLineFingerprint, FingerprintDataProvider>(
                new InjectionConstructor(server, db));

            // This is the unnamed mapping that every type asking for IKLineMessageRoutines by type
            // receives. RegisterBenchTest adds a separate mapping named BENCHTEST without
            // replacing this one.
            result.RegisterType<IKLineMessageRoutines, KLineMessageRoutines>();

            return result;
        }

        /// <summary>
        /// Registers the Calibration Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterCalibration(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterCalibration]");
            // The calibration comms helper is built from the default K-Line routines, the single
            // shared tacho data provider and the fingerprint provider.
            result.RegisterType<ICalibrationModelCommsHelper, CalibrationModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider),
                    typeof(IKLineFingerprint)));
            // CalibrationModel receives Lazy<ICalibrationModelCommsHelper>, which Unity fills with
            // a deferred resolve. The helper and its K-Line routines are built only when the model
            // first reads Value, so constructing the model does not create them.
            result.RegisterType<ICalibrationModel, CalibrationModel>(
                new InjectionConstructor(typeof(ICalibrationDataProvider), typeof(Lazy<ICalibrationModelCommsHelper>)));

            // The warning model names its helper by interface, and that interface is mapped only
            // on the next line; the order inside the method is free because nothing is resolved
            // until use.
            result.RegisterType<ICalibrationWarningModel, CalibrationWarningModel>(
                new InjectionConstructor(typeof(ICalibrationDataProvider), typeof(ICalibrationWarningModelCommsHelper)));

            result.RegisterType<ICalibrationWarningModelCommsHelper, CalibrationWarningModelCommsHelper>();

            return result;
        }

        /// <summary>
        /// Registers the DTC Information Page
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterDTC(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterDTC]");
            result.RegisterType<IDTCDataProvider, DTCDataProvider>();
            // DTCInformationModel depends on ISettingsDataProvider, which RegisterFixedDistance1
            // maps later in DoAppContainerRegistrations; this works because the lookup happens at
            // resolve time.
            result.RegisterType<IDTCInformationModel, DTCInformationModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IDTCDataProvider)));
            result.RegisterType<IDTCInformationViewModel, DTCInformationViewModel>(
                new InjectionConstructor(typeof(IDTCInformationModel)));

            return result;
        }

        /// <summary>
        /// Registers the FixedDistance1 Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <param name="server">Name of the server on which the database is running</param>
        /// <param name="db">Name of the database</param>
        /// <returns></returns>
        private static IUnityContainer RegisterFixedDistance1(IUnityContainer result, string server, string db)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterFixedDistance1]");
            // ISettingsDataProvider is mapped here rather than with the other data providers.
            // RegsiterApplicationSpecifics resolves it straight away to build TachoModel, so this
            // helper must keep running first. Each resolve gets a new SettingsDataProvider holding
            // the configured names and the shared ITachoDataProvider instance.
            result.RegisterType<ISettingsDataProvider, SettingsDataProvider>(
                new InjectionConstructor(server, db, typeof(ITachoDataProvider)));

            result.RegisterType<IFixedDistanceControllerModel, FixedDistanceControllerModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider)));

            result.RegisterType<IFixedDistance1ModelCommsHelper, FixedDistance1ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            // Both helper classes are mapped to the same interface without a name, and in Unity
            // the later unnamed mapping replaces the earlier one. Resolving
            // IFixedDistance1ModelCommsHelper therefore gives FixedDistance12400ModelCommsHelper.
            // The two models below name their helper by concrete class, which Unity builds
            // directly.
            result.RegisterType<IFixedDistance1ModelCommsHelper, FixedDistance12400ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));


            // The standard and 2400 variants share one interface and are told apart by the names
            // DEFAULT and "2400". For example, resolving IFixedDistance1Model with the name "2400"
            // yields a FixedDistance12400Model wired to a FixedDistance12400ModelCommsHelper.
            result.RegisterType<IFixedDistance1Model, FixedDistance1Model>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FixedDistance1ModelCommsHelper), typeof(IDILHandlerModel)));

            result.RegisterType<IFixedDistance1Model, FixedDistance12400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FixedDistance12400ModelCommsHelper), typeof(IDILHandlerModel)));


            // None of these page mappings has a lifetime manager, so each page view model resolved
            // through the container is built with its own new model instance rather than a shared
            // one.
            result.RegisterType<IFixedDistance1GetWFactorViewModel, FixedDistance1GetWFactorViewModel>(
                new InjectionConstructor(typeof(IFixedDistance1Model)));

            result.RegisterType<IFixedDistance1RunViewModel, FixedDistance1RunViewModel>(
                new InjectionConstructor(typeof(IFixedDistance1Model)));

            result.RegisterType<IFixedDistance1ResultsViewModel, FixedDistance1ResultsViewModel>(
                new InjectionConstructor(typeof(IFixedDistance1Model)));

            // The confirmation view model has no injection members, so Unity chooses its
            // constructor by its own rule, normally the one with the most parameters it can
            // satisfy.
            result.RegisterType<IFixedDistance1ConfirmationViewModel, FixedDistance1ConfirmationViewModel>();

            // The wizard definition is registered under its concrete class, with
            // WizardDefinitionBase and the shared tacho data provider as constructor arguments.
            result.RegisterType<FixedDistance1WizardDefinition>(
                new InjectionConstructor(typeof(WizardDefinitionBase), typeof(ITachoDataProvider)));


            // The standard Dutch model takes its helper by interface, which is mapped two steps
            // down to FixedDistance1DutchModelCommsHelper. The 2400 variant names
            // FixedDistance1Dutch2400ModelCommsHelper directly; that class has no mapping here, so
            // Unity builds it as a concrete type.
            result.RegisterType<IFixedDistance1DutchModel, FixedDistance1DutchModel>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IFixedDistance1DutchModelCommsHelper), typeof(IDILHandlerModel)));

            result.RegisterType<IFixedDistance1DutchModel, FixedDistance1Dutch2400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FixedDistance1Dutch2400ModelCommsHelper), typeof(IDILHandlerModel)));


            result.RegisterType<IFixedDistance1DutchModelCommsHelper, FixedDistance1DutchModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IFixedDistance1DutchRunViewModel, FixedDistance1DutchRunViewModel>(
                new InjectionConstructor(typeof(IFixedDistance1DutchModel)));

            result.RegisterType<IIxladexFixedDistanceModelCommsHelper, IxladexFixedDistanceModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint), typeof(ISettingsDataProvider)));

            // As with the FixedDistance1 helpers, this second unnamed mapping replaces the first,
            // so the Ixladex models below name their concrete helper classes.
            result.RegisterType<IIxladexFixedDistanceModelCommsHelper, IxladexFixedDistance2400ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint), typeof(ISettingsDataProvider)));


            // The Ixladex models take IProgrammerDataProvider in addition to the settings, helper
            // and DIL handler that the other distance models take.
            result.RegisterType<IIxladexFixedDistanceModel, IxladexFixedDistanceModel>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IxladexFixedDistanceModelCommsHelper), typeof(IDILHandlerModel), typeof(IProgrammerDataProvider)));

            result.RegisterType<IIxladexFixedDistanceModel, IxladexFixedDistance2400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IxladexFixedDistance2400ModelCommsHelper), typeof(IDILHandlerModel), typeof(IProgrammerDataProvider)));


            // The automatic and manual calculate pages are separate view models over the same
            // model interface; like the results page, each gets its own model on every resolve.
            result.RegisterType<IIxladexAutomaticFixedDistanceCalculateViewModel, IxladexAutomaticFixedDistanceCalculateViewModel>(
                new InjectionConstructor(typeof(IIxladexFixedDistanceModel)));
            result.RegisterType<IIxladexManualFixedDistanceCalculateViewModel, IxladexManualFixedDistanceCalculateViewModel>(
                new InjectionConstructor(typeof(IIxladexFixedDistanceModel)));
            result.RegisterType<IIxladexFixedDistanceResultsViewModel, IxladexFixedDistanceResultsViewModel>(
                new InjectionConstructor(typeof(IIxladexFixedDistanceModel)));
            result.RegisterType<IIxladexFixedDistanceConfirmationViewModel, IxladexFixedDistanceConfirmationViewModel>();

            return result;
        }

        /// <summary>
        /// Registers the FixedDistance2 Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterFixedDistance2(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterFixedDistance2]");
            result.RegisterType<IFixedDistance2ModelCommsHelper, FixedDistance2ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IFixedDistance2ModelCommsHelper, FixedDistance22400ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));


            // This follows the FixedDistance1 pattern: models named DEFAULT and "2400", each bound
            // to its own concrete helper class, because the two unnamed helper mappings above
            // leave only the 2400 one in place.
            result.RegisterType<IFixedDistance2Model, FixedDistance2Model>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FixedDistance2ModelCommsHelper), typeof(IDILHandlerModel)));

            result.RegisterType<IFixedDistance2Model, FixedDistance22400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FixedDistance22400ModelCommsHelper), typeof(IDILHandlerModel)));


            result.RegisterType<IFixedDistance2GetWFactorViewModel, FixedDistance2GetWFactorViewModel>(
                new InjectionConstructor(typeof(IFixedDistance2Model)));

            result.RegisterType<IFixedDistance2RunViewModel, FixedDistance2RunViewModel>(
                new InjectionConstructor(typeof(IFixedDistance2Model)));

            result.RegisterType<IFixedDistance2ResultsViewModel, FixedDistance2ResultsViewModel>(
                new InjectionConstructor(typeof(IFixedDistance2Model)));

            result.RegisterType<IFixedDistance2ConfirmationViewModel, FixedDistance2ConfirmationViewModel>();

            return result;
        }

        /// <summary>
        /// Registers the ClockTest Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterClockTest(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterClockTest]");
            // Register Data Provider
            result.RegisterType<IClockTestActionDataProvider, ClockTestActionDataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint)));

            // ClockTestModel uses IClockTestDataProvider, which is mapped in
            // RegsiterApplicationSpecifics, while the action model uses
            // IClockTestActionDataProvider, mapped just above; both providers are built around the
            // fingerprint provider.
            result.RegisterType<IClockTestModel, ClockTestModel>(
                new InjectionConstructor(typeof(IClockTestDataProvider), typeof(ITachoDataProvider), typeof(ISettingsDataProvider)));

            result.RegisterType<IClockTestActionModel, ClockTestActionModel>(
                new InjectionConstructor(typeof(IClockTestActionDataProvider), typeof(ITachoDataProvider)));

            // The main clock-test view model takes the single shared ITachoModel instance,
            // together with a fresh clock-test model and a fresh action model.
            result.RegisterType<IClockTestViewModel, ClockTestViewModel>(
                new InjectionConstructor(typeof(IClockTestModel), typeof(ITachoModel), typeof(IClockTestActionModel)));

            result.RegisterType<IClockTestActionViewModel, ClockTestActionViewModel>(
                new InjectionConstructor(typeof(IClockTestActionModel)));

            // The action page and the connection-check page each get their own new
            // IClockTestActionModel, because that mapping builds a new model on every resolve.
            result.RegisterType<IClockTestCheckConnViewModel, ClockTestCheckConnViewModel>(
                new InjectionConstructor(typeof(IClockTestActionModel)));

            result.RegisterType<IClockTestSendToTachoViewModel, ClockTestSendToTachoViewModel>(
                new InjectionConstructor(typeof(IClockTestModel)));

            return result;
        }

        /// <summary>
        /// Registers the TachoSelect Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterTachoSelect(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterTachoSelect]");
            result.RegisterType<ITachoSelectModel, TachoSelectModel>(
                new InjectionConstructor(typeof(ITachoDataProvider), typeof(ISettingsDataProvider)));

            // TachoSelectViewModel combines a new select model, the shared ITachoModel instance
            // and a new ITachoConnectModel as mapped in DoAppContainerRegistrations.
            result.RegisterType<ITachoSelectViewModel, TachoSelectViewModel>(
                new InjectionConstructor(typeof(ITachoSelectModel), typeof(ITachoModel), typeof(ITachoConnectModel)));

            return result;
        }

        /// <summary>
        /// Registers the Programmer Menu
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterProgrammer(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterProgrammer]");
            // The menu view model is mapped before its model; the order is free because
            // ITachoProgrammerMenuModel is looked up only when the view model is resolved.
            result.RegisterType<ITachoProgrammerMenuViewModel, TachoProgrammerMenuViewModel>(
                new InjectionConstructor(typeof(ITachoModel), typeof(ITachoProgrammerMenuModel), typeof(ISettingsDataProvider)));
            result.RegisterType<ITachoProgrammerMenuModel, TachoProgrammerMenuModel>(
                new InjectionConstructor(typeof(ITachoDataProvider)));

            return result;
        }

        /// <summary>
        /// Registers the application specific data providers and models
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <param name="server">SQL Server Name</param>
        /// <param name="db">SQL Server Database Name</param>
        /// <returns></returns>
        private static IUnityContainer RegsiterApplicationSpecifics(IUnityContainer result, string server, string db)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegsiterApplicationSpecifics]");
            // TachoDataProvider is created once, here, from the configured server and database
            // names and registered as an instance, so every type asking for ITachoDataProvider
            // shares this one object. It must be in place before the next line resolves
            // ISettingsDataProvider, which depends on it.
            result.RegisterInstance<ITachoDataProvider>(
                new TachoDataProvider(server, db));

            // Resolves ISettingsDataProvider at once rather than lazily, so RegisterFixedDistance1
            // must already have mapped it or this resolve fails during container set-up. The
            // resulting TachoModel becomes the single ITachoModel handed to every view model that
            // asks for one.
            result.RegisterInstance<ITachoModel>(
               new TachoModel(result.Resolve<ISettingsDataProvider>()));

            // One warning model: the wizard definitions set its Message for the warning page that shows it.
            result.RegisterInstance<IWarningMessagesModel>(new WarningMessagesModel());

            // The remaining data providers are transient, so each resolve builds a new one: the
            // two above from the server and database names, and the two below from the fingerprint
            // provider.
            result.RegisterType<IProgrammerDataProvider, ProgrammerDataProvider>(
                new InjectionConstructor(server, db));

            result.RegisterType<ICalibrationDataProvider, CalibrationDataProvider>(
                new InjectionConstructor(server, db));

            result.RegisterType<ITachoConnectDataProvider, TachoConnectDataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint)));

            result.RegisterType<IClockTestDataProvider, ClockTestDataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint)));

            // These controls are shared across wizards. The checkbox list and keyboard shell view
            // models are mapped by their own class, and IKeypadViewModel resolves to
            // KeyboardViewModel.
            result.RegisterType<CheckboxListViewModel>();

            result.RegisterType<KeyboardShellViewModel>();
            result.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            return result;
        }

        /// <summary>
        /// Registers sensor pin function checks wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterPinFunction(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterPinFunction]");
            result.RegisterType<IPinFunctionDataProvider, PinFunctionDataProvider>();

            // PinFunctionModel uses ITachographInformationModel, which
            // RegisterTachographInformation maps later in the sequence.
            result.RegisterType<IPinFunctionModel, PinFunctionModel>(
                new InjectionConstructor(typeof(ITachoDataProvider), typeof(ITachographInformationModel)));

            // The pin pages take IPageViewContext by type alongside a new pin model.
            // TachoInsertCardInstructionViewModel and TachoCommsProgressViewModel are mapped by
            // class, not by interface, so callers resolve them by those class names.
            result.RegisterType<TachoInsertCardInstructionViewModel>(
                new InjectionConstructor(typeof(IPinFunctionModel), typeof(IPageViewContext)));

            result.RegisterType<IPinFunctionViewModel, PinFunctionViewModel>(
                new InjectionConstructor(typeof(IPinFunctionModel), typeof(IPageViewContext)));

            result.RegisterType<TachoCommsProgressViewModel>(
                new InjectionConstructor(typeof(IPinFunctionModel), typeof(IPageViewContext)));

            result.RegisterType<PinAcceptedViewModel>();

            return result;
        }

        /// <summary>
        /// Registers the Reset Tacho Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterResetTacho(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterResetTacho]");
            // The model's data provider is mapped at the end of this method, and the reset view
            // model also receives a new ITachoConnectModel.
            result.RegisterType<ITachoResetModel, TachoResetModel>(
                new InjectionConstructor(typeof(ITachoResetDataProvider)));

            result.RegisterType<ITachoResetViewModel, TachoResetViewModel>(
                new InjectionConstructor(typeof(ITachoResetModel), typeof(ITachoConnectModel)));

            result.RegisterType<ITachoResetDataProvider, TachoResetDataProvider>();

            return result;
        }

        /// <summary>
        /// Registers the BenchTest Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <param name="benchtest">Name of the KLine Messaging Comms Routine</param>
        /// <param name="server">Name of the server on which the database is running</param>
        /// <param name="db">Name of the database</param>
        /// <returns></returns>
        private static IUnityContainer RegisterBenchTest(IUnityContainer result, string benchtest, string server, string db)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterBenchTest]");
            // The bench-test routines form a named mapping under the BENCHTEST string, with an
            // ExternallyControlledLifetimeManager. Unity hands out the same KLineMessageRoutines
            // object for as long as something else still holds it, and does not dispose it itself.
            // The unnamed mapping from RegisterCommsResources is left as it was.
            result.RegisterType<IKLineMessageRoutines, KLineMessageRoutines>(benchtest, new ExternallyControlledLifetimeManager());

            result.RegisterType<IBenchTestFactory, BenchTestFactory>();

            // ResolvedParameter selects the named BENCHTEST routines for the first argument; the
            // other arguments are matched by type, including a new IClockTestActionModel.
            result.RegisterType<IBenchTestTachoCommands, BenchTestTachoCommands>(
                new InjectionConstructor(new ResolvedParameter<IKLineMessageRoutines>(benchtest), typeof(ITachoDataProvider),
                    typeof(IKLineFingerprint), typeof(IClockTestActionModel)));

            // The standard bench-test model gets its commands through IBenchTestTachoCommands and
            // so receives the BENCHTEST routines. The 2400 model below names
            // BenchTest2400TachoCommands as a concrete class, which has no mapping here and is
            // built directly by Unity.
            result.RegisterType<IBenchTestModel, BenchTestModel>(DEFAULT,
                new InjectionConstructor(typeof(IBenchTestTachoCommands), typeof(ISettingsDataProvider),
                                         typeof(ICustomBenchTestDataProvider), typeof(IProgrammerDataProvider),
                                         typeof(IBenchTestFactory)));

            // This local string equals the "2400" literal used for the other variants, so a
            // resolve by name must use exactly this text.
            var twoFourHundredCalc = "2400";
            result.RegisterType<IBenchTestModel, BenchTest2400Model>(twoFourHundredCalc,
                new InjectionConstructor(typeof(BenchTest2400TachoCommands), typeof(ISettingsDataProvider),
                    typeof(ICustomBenchTestDataProvider), typeof(IProgrammerDataProvider), typeof(IBenchTestFactory)));

            result.RegisterType<IBenchTestViewModel, BenchTestViewModel>(
                new InjectionConstructor(typeof(IBenchTestModel)));

            // The driver and crew chart view models also receive ISettingsDataProvider, with a new
            // provider for each.
            result.RegisterType<IBenchTestDriverChartViewModel, BenchTestDriverChartViewModel>(
                new InjectionConstructor(typeof(IBenchTestModel), typeof(ISettingsDataProvider)));

            result.RegisterType<IBenchTestCrewChartViewModel, BenchTestCrewChartViewModel>(
                new InjectionConstructor(typeof(IBenchTestModel), typeof(ISettingsDataProvider)));

            // The custom bench-test provider is mapped last but is used by both models above; it
            // receives the literal server and database names.
            result.RegisterType<ICustomBenchTestDataProvider, CustomBenchTestDataProvider>(
                new InjectionConstructor(server, db));

            return result;
        }

        /// <summary>
        /// Registers the Sensor Settings Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <param name="server">Name of the server on which the database is running</param>
        /// <param name="db">Name of the database</param>
        /// <returns></returns>
        private static IUnityContainer RegisterSensorSettings(IUnityContainer result, string server, string db)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterSensorSettings]");

            // Delegates to one helper per sensor family, then maps the plain data types they
            // share. The helpers map distinct interfaces, so their order among themselves does not
            // matter.
            result = Register2400SensorSettings(result);
            result = RegisterDigitalSensorSettings(result);

            result = Register1324SensorSettings(result);
            result = Register8300SensorSettings(result, server, db);
            result = RegisterSensorPairing(result);
            result = Register2400SensorPairing(result);
            result = Register1324SensorPairing(result);



            // These plain data types have no injection members, so Unity builds each with its own
            // constructor choice on every resolve.
            result.RegisterType<ITachoType, TachoType>();

            result.RegisterType<ISensorSettings, SensorSettings>();
            result.RegisterType<ISensorSetting, SensorSetting>();
            result.RegisterType<IDigitalSensorSetting, DigitalSensorSetting>();
            result.RegisterType<ISecondSourceOfMotion, SecondSourceOfMotion>();
            return result;
        }


        private static IUnityContainer Register2400SensorSettings(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][Register2400SensorSettings]");
            // Each sensor-settings helper follows one shape: the model reads the shared tacho data
            // provider, the view model wraps a new model, and the data provider is built around
            // the fingerprint provider.
            result.RegisterType<ISensorSettings2400Model, SensorSettings2400Model>(
                new InjectionConstructor(typeof(ITachoDataProvider)));

            result.RegisterType<ISensorSettings2400ViewModel, SensorSettings2400ViewModel>(
                new InjectionConstructor(typeof(ISensorSettings2400Model)));

            result.RegisterType<ISensorSettings2400DataProvider, SensorSettings2400DataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint)));

            return result;
        }

        private static IUnityContainer RegisterDigitalSensorSettings(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterDigitalSensorSettings]");

            result.RegisterType<ISensorSettingsDigitalModel, SensorSettingsDigitalModel>(
                new InjectionConstructor(typeof(ITachoDataProvider)));

            result.RegisterType<ISensorSettingsDigitalViewModel, SensorSettingsDigitalViewModel>(
                new InjectionConstructor(typeof(ISensorSettingsDigitalModel)));

            result.RegisterType<ISensorSettingsDigitalDataProvider, SensorSettingsDigitalDataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint)));

            // Besides the unnamed SensorSettingsDigitalDataProvider, the digital family has a
            // variant named "1381"; resolving ISensorSettingsDigitalDataProvider without a name
            // still gives the unnamed one.
            result.RegisterType<ISensorSettingsDigitalDataProvider, SensorSettings1381DataProvider>("1381",
                new InjectionConstructor(typeof(IKLineFingerprint)));

            return result;
        }

        private static IUnityContainer Register1324SensorSettings(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][Register1324SensorSettings]");
            result.RegisterType<ISensorSettings1324Model, SensorSettings1324Model>(
                new InjectionConstructor(typeof(ITachoDataProvider)));

            result.RegisterType<ISensorSettings1324ViewModel, SensorSettings1324ViewModel>(
                new InjectionConstructor(typeof(ISensorSettings1324Model)));

            result.RegisterType<ISensorSettings1324DataProvider, SensorSettings1324DataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint)));

            return result;
        }

        private static IUnityContainer Register8300SensorSettings(IUnityContainer result, string server, string db)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][Register8300SensorSettings]");

            result.RegisterType<ISensorSettings8300ViewModel, SensorSettings8300ViewModel>(
                new InjectionConstructor(typeof(ISensorSettings8300Model)));

            result.RegisterType<ISensorSettings8300Model, SensorSettings8300Model>(
                new InjectionConstructor(typeof(ISensorSettings8300DataProvider)));

            // Unlike the other sensor families, the 8300 provider takes the server and database
            // names, which is why only this helper receives them.
            result.RegisterType<ISensorSettings8300DataProvider, SensorSettings8300DataProvider>(
                new InjectionConstructor(server, db));

            return result;
        }

        private static IUnityContainer RegisterSensorPairing(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterSensorPairing]");
            result.RegisterType<ISensorPairDigitalModel, SensorPairDigitalModel>(
                new InjectionConstructor(typeof(ISensorPairDigitalDataProvider), typeof(ITachoDataProvider)));

            // The pairing view model names the concrete SensorPairDigitalModel rather than its
            // interface, so Unity builds that class directly.
            result.RegisterType<ISensorPairDigitalViewModel, SensorPairDigitalViewModel>(
                new InjectionConstructor(typeof(SensorPairDigitalModel), typeof(IPageViewContext)));

            // The pairing data providers in this helper and the next two also take
            // IInterfaceComms, so each resolve builds a new InterfaceComms for the configured
            // serial port.
            result.RegisterType<ISensorPairDigitalDataProvider, SensorPairDigitalDataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint), typeof(IInterfaceComms)));

            return result;
        }

        private static IUnityContainer Register2400SensorPairing(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][Register2400SensorPairing]");
            result.RegisterType<ISensorPair2400Model, SensorPair2400Model>(
                new InjectionConstructor(typeof(ISensorPair2400DataProvider)));

            result.RegisterType<ISensorPair2400ViewModel, SensorPair2400ViewModel>(
                new InjectionConstructor(typeof(ISensorPair2400Model), typeof(IPageViewContext)));

            result.RegisterType<ISensorPair2400DataProvider, SensorPair2400DataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint), typeof(IInterfaceComms)));

            return result;
        }

        private static IUnityContainer Register1324SensorPairing(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][Register1324SensorPairing]");
            result.RegisterType<ISensorPair1324Model, SensorPair1324Model>(
                new InjectionConstructor(typeof(ISensorPair1324DataProvider)));

            result.RegisterType<ISensorPair1324ViewModel, SensorPair1324ViewModel>(
                new InjectionConstructor(typeof(ISensorPair1324Model), typeof(IPageViewContext)));

            result.RegisterType<ISensorPair1324DataProvider, SensorPair1324DataProvider>(
                new InjectionConstructor(typeof(IKLineFingerprint), typeof(IInterfaceComms)));

            return result;
        }


        /// <summary>
        /// Registers the SpeedSimulator Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <param name="benchtest">Name of the KLine Messaging Comms Routine</param>
        /// <returns></returns>
        private static IUnityContainer RegisterSpeedSimulator(IUnityContainer result, string benchtest)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterSpeedSimulator]");
            // The two calls are chained because RegisterType returns the container. The unnamed
            // model uses the default routines, while the model named BENCHTEST takes the named
            // routines through ResolvedParameter and so shares them with the bench-test commands
            // while that object is alive.
            result.RegisterType<ISpeedSimulatorModel, SpeedSimulatorModel>(
                    new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IFormatDisplayAnnex1bParameters)))
                    .RegisterType<ISpeedSimulatorModel, SpeedSimulatorModel>(benchtest,
                                                                             new InjectionConstructor(
                                                                                 new ResolvedParameter<
                                                                                 IKLineMessageRoutines>(benchtest),
                                                                                 typeof(ITachoDataProvider), typeof(IFormatDisplayAnnex1bParameters)));

            return result;
        }

        private static IUnityContainer Register1000MeterTest(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][Register1000MeterTest]");
            // The 1000 metre base and track models share the default routines, the shared tacho
            // data provider and the Annex 1B formatter. The rolling-road variant takes settings
            // and programmer data in place of tacho data.
            result.RegisterType<IOneThousandMeterTestModel, OneThousandMeterTestModel>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IFormatDisplayAnnex1bParameters)));

            // The selection model receives a fixed string literal as its second constructor
            // argument, passed as a value rather than looked up.
            result.RegisterType<IOneThousandMeterTestSelectionModel, OneThousandMeterTestFranceItalySelectionModel>(
                new InjectionConstructor(typeof(ITachoSelectModel), "FRANCEITALYTESTSELECTION"));

            result.RegisterType<IOneThousandMeterTestFranceItalyTrackModel, OneThousandMeterTestFranceItalyTrackModel>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IFormatDisplayAnnex1bParameters)));

            result.RegisterType<IOneThousandMeterTestFranceItalyPortugalRollingRoadModel, OneThousandMeterTestFranceItalyPortugalRollingRoadModel>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ISettingsDataProvider), typeof(IFormatDisplayAnnex1bParameters), typeof(IProgrammerDataProvider)));

            return result;
        }

        /// <summary>
        /// Registers the Read Modify Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterReadModify(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterReadModify]");
            result.RegisterType<IReadModifyModel, ReadModifyModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IReadModifyViewModel, ReadModifyViewModel>(
                new InjectionConstructor(typeof(IReadModifyModel), typeof(IPageViewContext), typeof(ITachoDataProvider)));

            // A second unnamed mapping for IReadModifyViewModel replaces the first in Unity, so
            // resolving the interface gives ReadModify2400ViewModel; ReadModifyViewModel is then
            // reached only by resolving that class directly.
            result.RegisterType<IReadModifyViewModel, ReadModify2400ViewModel>(
                new InjectionConstructor(typeof(IReadModifyModel), typeof(IPageViewContext), typeof(ITachoDataProvider)));

            return result;
        }

        /// <summary>
        /// Registers the Tacho Set Information Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterTachographInformation(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterTachographInformation]");
            // The model names the concrete TachographInformationDataProvider, which Unity builds
            // directly; the interface mapping below serves callers that ask for
            // ITachographInformationDataProvider.
            result.RegisterType<ITachographInformationModel, TachographInformationModel>(
                new InjectionConstructor(typeof(TachographInformationDataProvider), typeof(IProgrammerDataProvider)));

            result.RegisterType<ITachographInformationViewModel, TachographInformationViewModel>(
                new InjectionConstructor(typeof(ITachographInformationModel), typeof(IPageViewContext)));

            result.RegisterType<ITachographInformationDataProvider, TachographInformationDataProvider>(
                new InjectionConstructor(typeof(ITachoDataProvider)));

            return result;
        }


        /// <summary>
        /// Registers the Rolling Road Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterRollingRoad(IUnityContainer result)
        {
            // The controller pair comes first, then one helper per rolling-road make. Those
            // helpers map separate interfaces and may run in any order.
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterRollingRoad]");
            // General Controller
            result.RegisterType<IRollingRoadControllerModel, RollingRoadControllerModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider)));

            result.RegisterType<IRollingRoadControllerViewModel, RollingRoadControllerViewModel>(
                new InjectionConstructor(typeof(IRollingRoadControllerModel)));

            // Hartrigde
            result = RegisterHartRidgeRollingRoad(result);

            // FENMEREX
            result = RegisterFenmeRexRollingRoad(result);

            // FRENCH
            result = RegisterFrenchRollingRoad(result);

            result = RegisterIxladexRollingRoad(result);

            return result;
        }

        private static IUnityContainer RegisterHartRidgeRollingRoad(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterHartRidgeRollingRoad]");
            result.RegisterType<IRollingRoadHartridgeModelCommsHelper, RollingRoadHartridgeModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IRollingRoadHartridgeModelCommsHelper, RollingRoadHartridge2400ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));


            // As in the fixed-distance wizards, the DEFAULT and "2400" models each name their
            // concrete helper class, because the second unnamed helper mapping replaces the first.
            result.RegisterType<IRollingRoadHartridgeModel, RollingRoadHartridgeModel>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(RollingRoadHartridgeModelCommsHelper), typeof(IDILHandlerModel)));

            result.RegisterType<IRollingRoadHartridgeModel, RollingRoadHartridge2400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(RollingRoadHartridge2400ModelCommsHelper), typeof(IDILHandlerModel)));


            result.RegisterType<IRollingRoadHartridgeRunViewModel, RollingRoadHartridgeRunViewModel>(
                new InjectionConstructor(typeof(IRollingRoadHartridgeModel)));

            result.RegisterType<IRollingRoadHartridgeConfirmationViewModel, RollingRoadHartridgeConfirmationViewModel>(
                new InjectionConstructor(typeof(IRollingRoadHartridgeModel)));

            result.RegisterType<IRollingRoadHartridgeResultsViewModel, RollingRoadHartridgeResultsViewModel>(
                new InjectionConstructor(typeof(IRollingRoadHartridgeModel)));
            return result;
        }

        private static IUnityContainer RegisterFenmeRexRollingRoad(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterFenmeRexRollingRoad]");
            // CorrectionFactorModel has no injection members, so Unity builds it with its own
            // constructor choice.
            result.RegisterType<ICorrectionFactorModel, CorrectionFactorModel>();

            result.RegisterType<IFenmerexRollingRoadModelCommsHelper, FenmerexRollingRoadModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IFenmerexRollingRoadModelCommsHelper, FenmerexRollingRoad2400ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));


            // The four Fenmerex models are told apart by the names DEFAULT, "2400", "Portuguese"
            // and "Portuguese2400". Each takes its matching concrete helper class and a double as
            // the fourth constructor argument, matched by type. The Portuguese helper classes have
            // no mapping and are built directly.
            result.RegisterType<IFenmerexRollingRoadModel, FenmerexRollingRoadModel>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FenmerexRollingRoadModelCommsHelper), typeof(IDILHandlerModel), typeof(double)));

            result.RegisterType<IFenmerexRollingRoadModel, FenmerexRollingRoad2400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FenmerexRollingRoad2400ModelCommsHelper), typeof(IDILHandlerModel), typeof(double)));


            result.RegisterType<IFenmerexRollingRoadModel, FenmerexRollingRoadPortugueseModel>("Portuguese",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FenmerexRollingRoadPortugueseModelCommsHelper), typeof(IDILHandlerModel), typeof(double)));

            result.RegisterType<IFenmerexRollingRoadModel, FenmerexRollingRoadPortuguese2400Model>("Portuguese2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(FenmerexRollingRoadPortuguese2400ModelCommsHelper), typeof(IDILHandlerModel), typeof(double)));



            // The calculate view model also takes a page view context,
            // IFenmerexRollingRoadCalculatePageViewContext, by type.
            result.RegisterType<IFenmerexRollingRoadCalculateViewModel, FenmerexRollingRoadCalculateViewModel>(
                new InjectionConstructor(typeof(IFenmerexRollingRoadModel),
                                         typeof(IFenmerexRollingRoadCalculatePageViewContext)));

            // This view model is resolved with IFenmerexRollingRoadPortugueseModel, a separate
            // interface from the named IFenmerexRollingRoadModel registrations above.
            result.RegisterType<IFenmerexRollingRoadCalculatePortugueseViewModel, FenmerexRollingRoadCalculatePortugueseViewModel>(
                new InjectionConstructor(typeof(IFenmerexRollingRoadPortugueseModel),
                                         typeof(IFenmerexRollingRoadCalculatePageViewContext)));


            result.RegisterType<IFenmerexRollingRoadResultsViewModel, FenmerexRollingRoadResultsViewModel>(
                new InjectionConstructor(typeof(IFenmerexRollingRoadModel)));

            result.RegisterType<IFenmerexRollingRoadConfirmationViewModel, FenmerexRollingRoadConfirmationViewModel>(
                new InjectionConstructor(typeof(IFenmerexRollingRoadModel)));

            result.RegisterType<IFenmerexRollingRoadPrintDetailsViewModel, FenmerexRollingRoadPrintDetailsViewModel>(
                new InjectionConstructor(typeof(IFenmerexRollingRoadModel)));

            // The taximeter choice has its own small model over the settings provider, and the
            // dual-axle view model below is mapped with no injection members.
            result.RegisterType<IFenmerexRollingRoadTaximeterChoiceModel, FenmerexRollingRoadTaximeterChoiceModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider)));

            result.RegisterType<IFenmerexRollingRoadTaximeterChoiceViewModel, FenmerexRollingRoadTaximeterChoiceViewModel>(
                new InjectionConstructor(typeof(IFenmerexRollingRoadTaximeterChoiceModel)));

            result.RegisterType<IFenmerexRollingRoadDualAxleVehicleViewModel, FenmerexRollingRoadDualAxleViewModel>();

            return result;
        }

        private static IUnityContainer RegisterFrenchRollingRoad(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterFrenchRollingRoad]");
            // FRENCH
            result.RegisterType<IRollingRoadFrenchModelCommsHelper, RollingRoadFrenchModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint), typeof(ISettingsDataProvider)));

            result.RegisterType<IRollingRoadFrenchModelCommsHelper, RollingRoadFrench2400ModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint), typeof(ISettingsDataProvider)));


            // The French models add IProgrammerDataProvider as a fourth argument. Both helper
            // mappings above are unnamed, so each model names its helper class directly.
            result.RegisterType<IRollingRoadFrenchModel, RollingRoadFrenchModel>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(RollingRoadFrenchModelCommsHelper), typeof(IDILHandlerModel), typeof(IProgrammerDataProvider)));

            result.RegisterType<IRollingRoadFrenchModel, RollingRoadFrench2400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(RollingRoadFrench2400ModelCommsHelper), typeof(IDILHandlerModel), typeof(IProgrammerDataProvider)));

            // RollingRoadFrenchViewModel has no injection members, unlike the calculate and
            // results view models below.
            result.RegisterType<IRollingRoadFrenchViewModel, RollingRoadFrenchViewModel>();

            result.RegisterType<IRollingRoadFrenchCalculateViewModel, RollingRoadFrenchCalculateViewModel>(
                new InjectionConstructor(typeof(IRollingRoadFrenchModel)));

            result.RegisterType<IRollingRoadFrenchResultsViewModel, RollingRoadFrenchResultsViewModel>(
                new InjectionConstructor(typeof(IRollingRoadFrenchModel)));

            return result;
        }

        private static IUnityContainer RegisterIxladexRollingRoad(IUnityContainer result)
        {
            // Here the two helpers are given names, so neither mapping replaces the other. The
            // models still name the concrete helper classes, which Unity builds without using
            // these names.
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterIxladexRollingRoad]");
            // IXLADEX
            result.RegisterType<IRollingRoadIxladexModelCommsHelper, RollingRoadIxladexModelCommsHelper>(
                DEFAULT,
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint), typeof(ISettingsDataProvider)));

            result.RegisterType<IRollingRoadIxladexModelCommsHelper, RollingRoadIxladex2400ModelCommsHelper>("2400",
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint), typeof(ISettingsDataProvider)));


            result.RegisterType<IRollingRoadIxladexModel, RollingRoadIxladexModel>(DEFAULT,
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(RollingRoadIxladexModelCommsHelper), typeof(IDILHandlerModel), typeof(IProgrammerDataProvider)));

            result.RegisterType<IRollingRoadIxladexModel, RollingRoadIxladex2400Model>("2400",
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(RollingRoadIxladex2400ModelCommsHelper), typeof(IDILHandlerModel), typeof(IProgrammerDataProvider)));

            // Each Ixladex page view model, from the sub-menu through axle, weight, tyre size,
            // calculate, results and confirmation, takes IRollingRoadIxladexModel by type and gets
            // a new model per resolve.
            result.RegisterType<IRollingRoadIxladexSubMenuViewModel, RollingRoadIxladexSubMenuViewModel>(
                new InjectionConstructor(typeof(IRollingRoadIxladexModel)));

            result.RegisterType<IRollingRoadIxladexAxleConfigurationViewModel, RollingRoadIxladexAxleConfigurationViewModel>(
                new InjectionConstructor(typeof(IRollingRoadIxladexModel)));

            result.RegisterType<IRollingRoadIxladexVehicleWeightViewModel, RollingRoadIxladexVehicleWeightViewModel>(
                new InjectionConstructor(typeof(IRollingRoadIxladexModel)));

            result.RegisterType<IRollingRoadIxladexTyreSizeViewModel, RollingRoadIxladexTyreSizeViewModel>(
                new InjectionConstructor(typeof(IRollingRoadIxladexModel)));

            result.RegisterType<IRollingRoadIxladexCalculateViewModel, RollingRoadIxladexCalculateViewModel>(
                new InjectionConstructor(typeof(IRollingRoadIxladexModel)));



            result.RegisterType<IRollingRoadIxladexResultsViewModel, RollingRoadIxladexResultsViewModel>(
                new InjectionConstructor(typeof(IRollingRoadIxladexModel)));

            result.RegisterType<IRollingRoadIxladexConfirmationViewModel, RollingRoadIxladexConfirmationViewModel>(
                new InjectionConstructor(typeof(IRollingRoadIxladexModel)));

            return result;
        }

        /// <summary>
        /// Registers the Speed Verification Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterSpeedVerification(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterSpeedVerification]");
            // The model is mapped before its comms helper. The French speed-verification pages
            // reuse IRollingRoadFrenchModel from the French rolling-road registrations.
            result.RegisterType<ISpeedVerificationModel, SpeedVerificationModel>(
                new InjectionConstructor(typeof(ISpeedVerificationModelCommsHelper)));

            // These view models are mapped by class, so callers resolve them by their class names.
            result.RegisterType<SpeedVerificationViewModel>(
                new InjectionConstructor(typeof(ISpeedVerificationModel)));

            result.RegisterType<SpeedVerificationFrEntryViewModel>(
                new InjectionConstructor(typeof(IRollingRoadFrenchModel)));

            result.RegisterType<SpeedVerificationFrViewModel>(
                new InjectionConstructor(typeof(IRollingRoadFrenchModel), typeof(ISpeedVerificationModel)));

            result.RegisterType<ISpeedVerificationModelCommsHelper, SpeedVerificationModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint),
                typeof(ISettingsDataProvider)));

            return result;
        }

        /// <summary>
        /// Registers the Serial Data Test Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterSerialDataTest(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterSerialDataTest]");
            // The serial test provider has no injection members; the model pairs it with the
            // shared tacho data provider.
            result.RegisterType<ISerialTestDataProvider, SerialTestDataProvider>();

            result.RegisterType<ISerialDataTestModel, SerialDataTestModel>(
                new InjectionConstructor(typeof(ITachoDataProvider), typeof(ISerialTestDataProvider)));

            return result;
        }

        /// <summary>
        /// Registers the Can Bus Data Test Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterCanBusDataTest(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterCanBusDataTest]");
            result.RegisterType<ICanBusTestDataProvider, CanBusTestDataProvider>();

            result.RegisterType<ICanBusDataTestModel, CanBusDataTestModel>(
                new InjectionConstructor(typeof(ITachoDataProvider), typeof(ICanBusTestDataProvider)));

            // The CAN logging wizard chained from this test builds its CanLoggingModel by type.
            result.RegisterType<ICanLoggingProvider, CanLoggingProvider>();

            return result;
        }

        /// <summary>
        /// Registers the Can Dsrc Data Test Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterCanDsrcDataTest(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterCanDsrcDataTest]");
            result.RegisterType<ICanDsrcTestDataProvider, CanDsrcTestDataProvider>();

            // Unlike the serial and CAN bus tests, the DSRC test model takes the settings provider
            // rather than the tacho data provider.
            result.RegisterType<ICanDsrcDataTestModel, CanDsrcDataTestModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(ICanDsrcTestDataProvider)));

            return result;
        }

        /// <summary>
        /// Registers the RPM Sensor Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterRpmSensor(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterRpmSensor]");
            // The RPM sensor chain runs from helper to model to run view model, each taking the
            // previous one by interface.
            result.RegisterType<IRpmSensorModelCommsHelper, RpmSensorModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IRpmSensorModel, RpmSensorModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IRpmSensorModelCommsHelper)));

            result.RegisterType<IRpmSensorRunViewModel, RpmSensorRunViewModel>(
                new InjectionConstructor(typeof(IRpmSensorModel)));

            result.RegisterType<IRpmSensorConfirmationViewModel, RpmSensorConfirmationViewModel>();

            return result;
        }

        /// <summary>
        /// Registers the KFactor Wizard
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterKFactor(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterKFactor]");
            result.RegisterType<IKFactorModelCommsHelper, KFactorModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));

            result.RegisterType<IKFactorModel, KFactorModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IKFactorModelCommsHelper), typeof(IDILHandlerModel)));

            result.RegisterType<IKFactorViewModel, KFactorViewModel>(
                new InjectionConstructor(typeof(IKFactorModel)));

            // The K factor wizard definition is mapped to its interface, with WizardDefinitionBase
            // as its only constructor argument.
            result.RegisterType<IKFactorWizardDefinition, KFactorWizardDefinition>(
                new InjectionConstructor(typeof(WizardDefinitionBase)));

            return result;
        }

        /// <summary>
        /// Registers the DilHandler
        /// </summary>
        /// <param name="result">Unity Container in which to register mappings</param>
        /// <returns></returns>
        private static IUnityContainer RegisterDilCalculate(IUnityContainer result)
        {
            Trace.TraceInformation("[ApplicationBootstrapper][RegisterDilCalculate]");
            // IDILHandlerModel is mapped last, yet many distance and rolling-road models above
            // take it by type. This works because those arguments are resolved only when a model
            // is built.
            result.RegisterType<IDILHandlerModel, DilHandlerModel>();

            // The DIL calculate model gets a new settings provider and a new DIL handler on each
            // resolve.
            result.RegisterType<IDILCalculateModel, DILCalculateModel>(
                new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IDILHandlerModel)));

            return result;
        }




        #endregion Unity Component Resolution

        /// <summary>
        /// Retrieve any MVVM-only assemblies, which are not referenced in code
        /// </summary>
        /// <returns>
        /// Returns a list of the assembly file names of what is specified to be required for the proper operation of the MVVM pattern
        /// </returns>
        protected override IList<string> GetUnreferencedMvvmAssemblies()
        {

            var result = new List<string>();
            // The UI library is always listed. The stub assembly is added under the same uidebug
            // test as in DoAppContainerRegistrations, so stub views and the stub catalog appear
            // together.
            result.Add("Fenmerex.WP.Applications.Programmer.Libraries.UI.dll");

            var uiDebugSetting = false;
            if (bool.TryParse(ConfigurationManager.AppSettings["uidebug"], out uiDebugSetting))
            {
                if (uiDebugSetting)
                {
                    // Only a value that parses as true adds the stub assembly; a missing or
                    // unparsable uidebug setting leaves the list with just the UI library.
                    result.Add("Fenmerex.WP.Applications.ProgrammerTest.Stubs.dll");
                }
            }

            return result;
        }
    
    }
}
