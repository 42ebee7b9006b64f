/*
 * Starts a Caliburn.Micro WPF application on a Unity container. The container holds
 * configuration-driven data providers, models, page view models and MEF plugin catalogs, and the
 * static IoC helper resolves through it. Views are found by rewriting view-model type names.
 * Startup sets the UI culture, merges theme and image dictionaries, then shows the start-up wizard
 * as a modal dialog. Unhandled dispatcher exceptions are traced and written to the event log. They
 * are then either published for display or, while the initialisation flag is set, end the
 * application.
 */
using System.Diagnostics;
using System.Linq;
using Caliburn.Micro;
using Unity;
using Unity.Injection;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition;
using System.ComponentModel.Composition.Hosting;
using System.ComponentModel.Composition.Primitives;
using System.Configuration;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces.WizardDefinitions;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.WizardDefinitions;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using MefContrib.Integration.Unity;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.XCut.Enum;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.WorkshopSettings.Host
{
    /// <summary>
    /// Supplies the container contents, the service-location overrides and the view lookup rule to
    /// the AppBootstrapper base. It also carries the flag that decides how unhandled exceptions are
    /// treated.
    /// </summary>
    internal sealed class ApplicationBootstrapper : AppBootstrapper
    {
        /// <summary>
        /// True while the bootstrapper is still constructing or starting up.
        /// HandleUnhandledException reads it: when true the application shuts down, and when false
        /// the exception is published for display. It is set in the constructor and OnStartup, and
        /// cleared in ShowWizard once the wizard shell has been resolved.
        /// </summary>
        private bool _initialisationInProgress;

        /// <summary>
        /// The base constructor receives BuildContainer as a callback, so container registration is
        /// handed to AppBootstrapper rather than run directly here.
        /// </summary>
        public ApplicationBootstrapper()
            : base(unity => BuildContainer(unity))
        {
            _initialisationInProgress = false;
            _initialisationInProgress = true;
            Trace.WriteLine("[ApplicationBootstrapper] constructor entered ----------------------------------");
            // Points the static IoC helper at the overrides below, so IoC.Get calls (here and in
            // ShowWizard) reach Unity through GetInstance.
            IoC.GetInstance = GetInstance;
            IoC.GetAllInstances = GetAllInstances;
            IoC.BuildUp = BuildUp;

            // In the designer the container is not queried and no subscription is made.
            if (!Execute.InDesignMode)
            {
                // The resolved sequence is discarded. The call is made only to have the container
                // construct those instances now.
                IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
                EA.Subscribe(this);
            }
            // Replaces Caliburn's default view lookup with the name-rewriting rule in
            // LocateForModelType.
            ViewLocator.LocateForModelType = LocateForModelType;
            // From here until OnStartup sets it again, an unhandled exception is published rather
            // than causing a shutdown.
            _initialisationInProgress = false;
        }

        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            // Set again so that a failure anywhere in startup, before the wizard shell is
            // resolved, shuts the application down instead of trying to show a message.
            _initialisationInProgress = true;
            // Runs first so that the resource dictionaries and views loaded afterwards pick up the
            // configured culture.
            SetUICulture();

            //change Generic theme for your existing theme            
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");

            // The Generic line above and these lines index merged dictionaries 1 to 5 of the
            // application resources. The application's resource list must therefore hold at least
            // six merged dictionaries, or the indexer throws during startup. Index 0 is left
            // untouched.
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T5/T5", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[3], "/Images/T6/T6", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[4], "/Images/T10/T10", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[5], "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape", "Fenmerex.WP.Themes");

            // ShowWizard clears the flag once the wizard shell is resolved, before ShowDialog
            // blocks until the wizard closes.
            ShowWizard();
        }
        
        /// <summary>
        /// Sets landscape orientation, resolves the named wizard shell and shows it modally.
        /// </summary>
        private void ShowWizard()
        {
            //setup screen
            ScreenLayout.SetScreenOrientation(ScreenOrientation.Landscape);
            // The key must match a named registration. A null result makes GetInstance throw, and
            // because the flag is still true at that point the failure leads to shutdown.
            var wizardShell = IoC.Get<IWizardShellViewModel>("startupwizard");
            _initialisationInProgress = false;
            WM.ShowDialog(wizardShell);
        }

        /// <summary>
        /// Maps interfaces to implementations and returns the same container to the base.
        /// Registrations only record how to build objects, so their order does not matter for
        /// dependencies; for example, ICountryModel is referenced before it is registered. A later
        /// registration of the same interface with no name replaces an earlier one. RegisterType
        /// gives a new object on every resolve. RegisterInstance gives one shared object.
        /// </summary>
        private static IUnityContainer BuildContainer(IUnityContainer unity)
        {
            //Unity Container
            // Missing settings come back as null, and that null is passed unchanged to every
            // database provider registered below.
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            // Both values go as literal constructor arguments to every database provider below.
            // All of those providers therefore point at the same server and database.
            string databaseName = ConfigurationManager.AppSettings["DatabaseName"];            
            // Instance registrations: every resolve of these interfaces returns this one object.
            unity.RegisterInstance<IWindowManager>(new WindowManager());
            unity.RegisterInstance<IEventAggregator>(new EventAggregator());            

            //wizard framework - start
            unity.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(serverName, databaseName));

            //comms allocation instance
            unity.RegisterInstance<IAllocationManager>(AllocationManager.Instance);


            //mef MyPlugins
            string myPluginsFolder = AppDomain.CurrentDomain.BaseDirectory;
            // The plugin folders are read from the application folder. Only file names matching
            // these patterns are composed.
            var catalog = new ComposablePartCatalog[]
            {
                new DirectoryCatalog(myPluginsFolder, "*Attributes.dll"),
                new DirectoryCatalog(myPluginsFolder, "*ApplicationFramework.Plugins.dll"),
                new DirectoryCatalog(myPluginsFolder, "*WorkshopSettings.Libraries.PL.WizardDefinitions.dll")
            };

            //unity register pages adn wizards
            unity.RegisterType<IWirelessDetailsUpdateViewModel, WirelessDetailsUpdateViewModel>(new InjectionConstructor(typeof(IWirelessDetailsModel)));

            // With InjectionConstructor given types, Unity picks the constructor whose parameter
            // types match this list in order. It resolves each argument from the container at
            // resolve time.
            unity.RegisterType<IIxladexRollerMaintenanceDetailsUpdateViewModel, IxladexRollerMaintenanceDetailsUpdateViewModel>(new InjectionConstructor(typeof(IIxladexRollerMaintenanceDetailsModel)));

            // Country1 takes an IEulaModel as a fourth argument; Country2 and Country3 do not.
            // Each list must match an existing constructor of its class exactly, or resolution
            // fails.
            unity.RegisterType<ICountry1ViewModel, Country1ViewModel>(new InjectionConstructor(typeof(ICountryModel), typeof(ICountry), typeof(IRestartDialogModel), typeof(IEulaModel)));
            unity.RegisterType<ICountry2ViewModel, Country2ViewModel>(new InjectionConstructor(typeof(ICountryModel), typeof(ICountry), typeof(IRestartDialogModel)));
            unity.RegisterType<ICountry3ViewModel, Country3ViewModel>(new InjectionConstructor(typeof(ICountryModel), typeof(ICountry), typeof(IRestartDialogModel)));

            // ICredentials is supplied by the registration further down, which is made twice with
            // the same values.
            unity.RegisterType<ICountryModel, CountryModel>(
                new InjectionConstructor(typeof(ICountryDataProvider), typeof(ILanguageDataProvider), typeof(ICredentials)));
            // Each resolve of this provider constructs a new CountryDataProvider from the two
            // configuration strings.
            unity.RegisterType<ICountryDataProvider, CountryDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<ILanguageDataProvider, LanguageDataProvider>(new InjectionConstructor(serverName, databaseName));

            // Each page resolve builds its own LanguageModel and other transient models. State
            // held in one page's model is not seen by another page's model.
            unity.RegisterType<ILanguageViewModel, LanguageViewModel>(new InjectionConstructor(typeof(ILanguageModel), typeof(ILanguage), typeof(IRestartDialogModel), typeof(IEulaModel)));
            unity.RegisterType<ILanguageModel, LanguageModel>(
                new InjectionConstructor(typeof(ILanguageDataProvider), typeof(IRegistryDataProvider), typeof(ICredentials), typeof(IShortcutDataProvider)));

            unity.RegisterType<IEulaViewModel, EulaViewModel>(new InjectionConstructor(typeof(IEulaModel), typeof(ILanguageModel)));
            unity.RegisterType<IEulaModel, EulaModel>(
                new InjectionConstructor(typeof(IRegistryDataProvider)));

            // An empty member array adds no construction rules. Unity then chooses the constructor
            // itself, by its usual rule of taking the one with the most parameters.
            unity.RegisterType<IRegistryDataProvider, RegistryDataProvider>(new InjectionMember[0]);
            unity.RegisterType<IShortcutDataProvider, ShortcutDataProvider>(new InjectionMember[0]);

            unity.RegisterType<ICompanyDetailsDataProvider, CompanyDetailsDataProvider>(new InjectionConstructor(serverName, databaseName));

            // Five collaborators, resolved in this order. CompanyDetails, AddressUpdate,
            // TextUpdate and NumberUpdate pages each get separate instances of the shared model
            // interfaces.
            unity.RegisterType<ICompanyDetailsViewModel, CompanyDetailsViewModel>(new InjectionConstructor(typeof(ICompanyDetailsModel), typeof(ICompanyDetailsUpdateModel), typeof(ILanguageModel), typeof(IAddressUpdateModel), typeof(IRestartDialogModel)));
            unity.RegisterType<ICompanyDetailsModel, CompanyDetailsModel>(new InjectionConstructor(typeof(ICompanyDetailsDataProvider)));

            unity.RegisterType<IAddressUpdateViewModel, AddressUpdateViewModel>(new InjectionConstructor(typeof(ICompanyDetailsModel), typeof(IAddressUpdateModel), typeof(ILanguageModel)));
            unity.RegisterType<IAddressUpdateModel, AddressUpdateModel>(new InjectionConstructor(typeof(ICompanyDetailsDataProvider)));

            unity.RegisterType<ITextUpdateViewModel, TextUpdateViewModel>(new InjectionConstructor(typeof(ICompanyDetailsUpdateModel), typeof(ILanguageModel)));
            unity.RegisterType<INumberUpdateViewModel, NumberUpdateViewModel>(new InjectionConstructor(typeof(ICompanyDetailsUpdateModel), typeof(ILanguageModel)));

            // Two of these four providers (calibration and DSRC) are registered further down. This
            // works because resolution happens only when the model is first requested.
            unity.RegisterType<ICompanyDetailsUpdateModel, CompanyDetailsUpdateModel>(new InjectionConstructor(typeof(ICompanyDetailsDataProvider), typeof(ISettingsDataProvider), typeof(ICalibrationSettingsDataProvider), typeof(IDsrcSettingsDataProvider)));

            // Built once, here, with a data provider created directly rather than through the
            // container. WirelessDetailsUpdate, DeviceInformation2 and Settings2 view models all
            // receive this same model object.
            unity.RegisterInstance<IWirelessDetailsModel>(new WirelessDetailsModel(new WirelessDetailsDataProvider()));


            // The RegisterType for the same interface two lines down replaces this instance
            // registration. Resolves of IIxladexRollerMaintenanceDetailsModel then build a new
            // model each time.
            unity.RegisterInstance<IIxladexRollerMaintenanceDetailsModel>(new IxladexRollerMaintenanceDetailsModel(new IxladexRollerMaintenanceDetailsDataProvider()));
            unity.RegisterType<IIxladexRollerMaintenanceDetailsDataProvider, IxladexRollerMaintenanceDetailsDataProvider>(new InjectionMember[0]);
            unity.RegisterType<IIxladexRollerMaintenanceDetailsModel, IxladexRollerMaintenanceDetailsModel>(new InjectionConstructor(typeof(IIxladexRollerMaintenanceDetailsDataProvider)));
            
            // This registration and the next serve other resolves. The shared model below builds
            // its own providers directly from the configuration strings.
            unity.RegisterType<IDeviceInformationDatabaseDataProvider, DeviceInformationDatabaseDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<IDeviceInformationCommsDataProvider, DeviceInformationCommsDataProvider>(new InjectionMember[0]);
            // One DeviceInformationModel is created at container setup. It is shared by
            // DeviceInformation1 and DeviceInformation2 view models, so device data read on one
            // page is visible on the other.
            unity.RegisterInstance<IDeviceInformationModel>(new DeviceInformationModel(new DeviceInformationDatabaseDataProvider(serverName, databaseName), new DeviceInformationCommsDataProvider(), new DeviceInformation()));

            // Both device pages get the single DeviceInformationModel instance plus their own
            // transient language and restart-dialog models.
            unity.RegisterType<IDeviceInformation1ViewModel, DeviceInformation1ViewModel>(new InjectionConstructor(typeof(IDeviceInformationModel), typeof(ILanguageModel), typeof(IRestartDialogModel)));
            unity.RegisterType<IDeviceInformation2ViewModel, DeviceInformation2ViewModel>(new InjectionConstructor(typeof(IDeviceInformationModel), typeof(ILanguageModel), typeof(IRestartDialogModel), typeof(IWirelessDetailsModel)));

            unity.RegisterType<IDsrcSettingsDataProvider, DsrcSettingsDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<IDsrcServerUrl, DsrcServerUrl>(new InjectionMember[0]);
            unity.RegisterType<IDsrcServerPort, DsrcServerPort>(new InjectionMember[0]);
            unity.RegisterType<IDsrcSettings, DsrcSettings>(new InjectionMember[0]);
            // Used when IDsrcSettingsModel is requested. Settings3 below asks for the concrete
            // DsrcSettingsModel, which Unity builds directly without consulting this mapping.
            unity.RegisterType<IDsrcSettingsModel, DsrcSettingsModel>(new InjectionConstructor(typeof (IDsrcSettingsDataProvider)));
            unity.RegisterType<ISettingsDataProvider, SettingsDataProvider>(new InjectionConstructor(serverName, databaseName));
            // Seven constructor arguments. The order here must match the Settings1ViewModel
            // constructor's parameter order.
            unity.RegisterType<ISettings1ViewModel, Settings1ViewModel>(new InjectionConstructor(typeof(ISettingsModel), typeof(ILanguageModel), typeof(ICompanyDetailsUpdateModel), typeof(IRollingRoadSelectModel), typeof(IPinNumberModel), typeof(IRestartDialogModel), typeof(ICountryModel)));
            // Receives the shared CustomBenchTestModel and the shared WirelessDetailsModel, while
            // its other models are new instances.
            unity.RegisterType<ISettings2ViewModel, Settings2ViewModel>(new InjectionConstructor(typeof(ISettingsModel), typeof(ILanguageModel), typeof(ICompanyDetailsUpdateModel), typeof(IRestartDialogModel), typeof(ICustomBenchTestModel),typeof(IWirelessDetailsModel)));
            unity.RegisterType<ISettings3ViewModel, Settings3ViewModel>(new InjectionConstructor(typeof(ISettingsModel), typeof(ILanguageModel), typeof(ICountryModel), typeof(ICompanyDetailsUpdateModel), typeof(IRestartDialogModel), typeof(IIxladexRollerMaintenanceDetailsModel),typeof(DsrcSettingsModel)));
            // IWorkshopSettings is mapped further down to the WorkshopSettings data model.
            unity.RegisterType<ISettingsModel, SettingsModel>(new InjectionConstructor(typeof(ISettingsDataProvider), typeof(IWorkshopSettings)));
            // Constructor values passed literally. The same registration later in this method
            // replaces this one with identical arguments.
            unity.RegisterType<ICredentials, Credentials>(new InjectionConstructor("Fenmerex", "OPTIMO", "<password>"));
            unity.RegisterType<IWirelessBrakeShortcutProvider, WirelessBrakeShortcutProvider>(new InjectionMember[0]);
            unity.RegisterType<IRollingRoadSelectModel, RollingRoadSelectModel>(new InjectionConstructor(typeof(IRollingRoadDataProvider), typeof(IWirelessBrakeShortcutProvider), typeof(ICredentials)));
            unity.RegisterType<IRollingRoadDataProvider, RollingRoadDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<IRollingRoadSelectViewModel, RollingRoadSelectViewModel>(new InjectionConstructor(typeof(ISettingsModel), typeof(IRollingRoadSelectModel), typeof(ILanguageModel)));

            unity.RegisterType<IPinNumberModel, PinNumberModel>(new InjectionConstructor(typeof(IPinNumberDataProvider)));
            unity.RegisterType<IPinNumberDataProvider, PinNumberDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<IPinNumberViewModel, PinNumberViewModel>(new InjectionConstructor(typeof(IPinNumberModel), typeof(IPageViewContext), typeof(ILanguageModel)));
            // A single CustomBenchTestModel built now from providers constructed with the
            // configuration strings. Settings2 and the custom bench test PIN page share it.
            unity.RegisterInstance<ICustomBenchTestModel>(new CustomBenchTestModel(new PinNumberDataProvider(serverName, databaseName), new BenchTestSettingsDataProvider(serverName, databaseName)));
            unity.RegisterType<IBenchTestSettingsDataProvider, BenchTestSettingsDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<ICustomBenchTestSettingsPinNumberViewModel, CustomBenchTestSettingsPinNumberViewModel>(new InjectionConstructor(typeof(ICustomBenchTestModel), typeof(IPageViewContext), typeof(ILanguageModel)));
            
            unity.RegisterType<ICalibrationSettingsModel, CalibrationSettingsModel>(new InjectionConstructor(typeof(ICalibrationSettingsDataProvider)));
            unity.RegisterType<ICalibrationSettingsDataProvider, CalibrationSettingsDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<ICalibrationSettingsViewModel, CalibrationSettingsViewModel>(new InjectionConstructor(typeof(ICalibrationSettingsModel), typeof(ILanguageModel), typeof(ICompanyDetailsUpdateModel)));

            unity.RegisterType<ITextUpdateWizardDefinition, TextUpdateWizardDefinition>(new InjectionConstructor(typeof(ICompanyDetailsUpdateModel)));
            unity.RegisterType<IAddressUpdateWizardDefinition, AddressUpdateWizardDefinition>(new InjectionConstructor(typeof(IAddressUpdateModel)));

            unity.RegisterType<IRestartDialogViewModel, RestartDialogViewModel>(new InjectionConstructor(typeof(ILanguageModel), typeof(IRestartDialogModel)));
            // No injection members, so Unity selects the constructor by its default rule. Each
            // page and the restart dialog get separate RestartDialogModel objects.
            unity.RegisterType<IRestartDialogModel, RestartDialogModel>();

            // Plain data-model mappings with no construction rules. Each resolve creates a fresh
            // object.
            unity.RegisterType<ICompanyName, CompanyName>(new InjectionMember[0]);
            unity.RegisterType<IPostcode, Postcode>(new InjectionMember[0]);
            unity.RegisterType<ITelephoneNumber, TelephoneNumber>(new InjectionMember[0]);
            unity.RegisterType<IFaxNumber, FaxNumber>(new InjectionMember[0]);
            unity.RegisterType<IEMailAddress, EMailAddress>(new InjectionMember[0]);
            unity.RegisterType<ICompanyDetails, CompanyDetails>(new InjectionMember[0]);
            unity.RegisterType<IAddressDetails, AddressDetails>(new InjectionMember[0]);
            unity.RegisterType<ICompanyCountry, CompanyCountry>(new InjectionMember[0]);
            unity.RegisterType<IStationNumber, StationNumber>(new InjectionMember[0]);
            unity.RegisterType<IStationSealNumber, StationSealNumber>(new InjectionMember[0]);

            unity.RegisterType<IManualRollingRoadSpeed, ManualRollingRoadSpeed>(new InjectionMember[0]);
            unity.RegisterType<IApprovalDate, ApprovalDate>(new InjectionMember[0]);
            unity.RegisterType<ITyreCorrectionFactor, TyreCorrectionFactor>(new InjectionMember[0]);
            unity.RegisterType<IFixedDistanceLength, FixedDistanceLength>(new InjectionMember[0]);
            unity.RegisterType<IFixedDistanceRunTolerance, FixedDistanceRunTolerance>(new InjectionMember[0]);
            unity.RegisterType<IFixedDistanceRuns1, FixedDistanceRuns1>(new InjectionMember[0]);
            unity.RegisterType<IFixedDistanceRuns2, FixedDistanceRuns2>(new InjectionMember[0]);
            unity.RegisterType<IWarningCalibrationDue, WarningCalibrationDue>(new InjectionMember[0]);
            unity.RegisterType<IRollingRoadType, RollingRoadType>(new InjectionMember[0]);            
            unity.RegisterType<ICalibrationSetting, CalibrationSetting>(new InjectionMember[0]);
            unity.RegisterType<IDigitalBenchTestType, DigitalBenchTestType>(new InjectionMember[0]);
            unity.RegisterType<IKFactor, KFactor>(new InjectionMember[0]);
            unity.RegisterType<INumberLMeasurements, NumberLMeasurements>(new InjectionMember[0]);
            unity.RegisterType<IMaximumDiscard, MaximumDiscard>(new InjectionMember[0]);
            unity.RegisterType<IMaxLFactorError, MaxLFactorError>(new InjectionMember[0]);

            // Maps the default wizard definition to the main wizard.
            unity.RegisterType<IDefaultWizardDefinition, MainWizardDefinition>();

            unity.RegisterType<ICountry, Libraries.DA.DataModels.Country>(new InjectionMember[0]);
            unity.RegisterType<ILanguage, Language>(new InjectionMember[0]);
            // These two lines re-register ICompanyDetails and IAddressDetails with the same
            // mappings as above, replacing the earlier entries.
            unity.RegisterType<ICompanyDetails, CompanyDetails>();
            unity.RegisterType<IAddressDetails, AddressDetails>();
            unity.RegisterType<IDeviceInformation, DeviceInformation>();
            unity.RegisterType<IDeviceInformationDatabase, DeviceInformationDatabase>();
            unity.RegisterType<IDeviceInformationComms, DeviceInformationComms>();
            // Satisfies the IWorkshopSettings argument of SettingsModel.
            unity.RegisterType<IWorkshopSettings, Libraries.DA.DataModels.WorkshopSettings>();
            unity.RegisterType<ICredentials, Credentials>(new InjectionConstructor("Fenmerex", "OPTIMO", "<password>"));

            // The keyboard shell is registered by concrete type, so it is resolved without an
            // interface.
            unity.RegisterType<KeyboardShellViewModel>();
            unity.RegisterType<IKeypadViewModel, KeyboardViewModel>();

            //wets
            unity.RegisterType<IIxladexCorrectionTableModel, IxladexCorrectionTableModel>(new InjectionConstructor(typeof(IIxladexCorrectionTableDataProvider)));
            unity.RegisterType<IIxladexCorrectionTableDataProvider, IxladexCorrectionTableDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<IIxladexCorrectionTableViewModel, IxladexCorrectionTableViewModel>(new InjectionConstructor(typeof(IIxladexCorrectionTableModel)));

            unity.RegisterType<IPinNumberStorageModel, PinNumberStorageModel>(new InjectionConstructor(typeof(IPinNumberStorageDataProvider)));
            unity.RegisterType<IPinNumberStorageDataProvider, PinNumberStorageDataProvider>(new InjectionConstructor(serverName, databaseName));
            unity.RegisterType<IPinNumberStorageViewModel, PinNumberStorageViewModel>(new InjectionConstructor(typeof(IPinNumberStorageModel), typeof(IPageViewContext), typeof(ILanguageModel)));
            // Gets its own transient PinNumberStorageModel, separate from the one the PIN storage
            // page receives.
            unity.RegisterType<ICardHolderDetailsViewModel, CardHolderDetailsViewModel>(new InjectionConstructor(typeof(IPinNumberStorageModel)));

            unity.RegisterType<IShortcut, Shortcut>(new InjectionMember[0]);
            // Joins the three directory catalogs. RegisterCatalog, from MefContrib's Unity
            // integration, makes their MEF exports resolvable through this container. This happens
            // last, just before the container is returned.
            var catalogs = new AggregateCatalog(catalog);
            unity.RegisterCatalog(catalogs);
            return unity;
        }

        /// <summary>
        /// Builds a new environment provider from the configured server and database and reads the
        /// current language. It applies that language's culture code. A null language or provider
        /// result throws a NullReferenceException here, while the startup flag is set.
        /// </summary>
        private void SetUICulture()
        {
            IAppEnvironmentDataProvider appEnvironmentDataProvider = Unity.Resolve<IAppEnvironmentDataProvider>();
            Utils.SetCulture(appEnvironmentDataProvider.GetCurrentLanguage().CultureCode);
        }

        /// <summary>
        /// The loaded assemblies are added to AssemblySource.Instance, which is the set
        /// LocateForModelType searches. The base implementation's result is then returned.
        /// </summary>
        protected override IEnumerable<Assembly> SelectAssemblies()
        {
            // LoadFrom resolves the file names against the application folder. A missing
            // assembly throws and stops start-up.
            var baseDir = AppDomain.CurrentDomain.BaseDirectory;
            var assemblies = new List<Assembly>
                             {
                                 Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.UI.dll")),
                                 Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Common.Controls.PDFViewerControl.dll")),      //  view for the EULA                                 
                                 Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.dll")),
                                 Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Common.Controls.KeyboardControl.dll")),
                                 Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.dll")),
                                 Assembly.LoadFrom(System.IO.Path.Combine(baseDir, "Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.dll")),
                             };

            AssemblySource.Instance.AddRange(assemblies);
            return base.SelectAssemblies();
        }

        // AppBootstrapper (part 098) asks for the UI assemblies the host does not reference; SelectAssemblies above
        // already loads them by file name.
        protected override IList<string> GetUnreferencedMvvmAssemblies()
        {
            return new List<string>();
        }

        /// <summary>
        /// Derives a view type name from the view model type. Example:
        /// X.PL.ViewModels.Pages.Country1ViewModel becomes X.UI.Views.Pages.Country1View. If that
        /// name is not found, it tries the base type in turn.
        /// </summary>
        static UIElement LocateForModelType(Type modelType, DependencyObject displayLocation, object context)
        {
            // A null model type yields a visible placeholder instead of an exception.
            if (modelType == null)
                return new TextBlock() { Text = string.Format("No model type supplied!") };

            // Cuts the name at the generic arity marker; for example, Foo`1 becomes Foo. It then
            // removes every occurrence of Model, including those in namespaces, so ViewModels
            // becomes Views.
            string viewTypeName = modelType.FullName.Substring(0, modelType.FullName.IndexOf("`", StringComparison.Ordinal) < 0 ? modelType.FullName.Length : modelType.FullName.IndexOf("`", StringComparison.Ordinal)).Replace("Model", string.Empty);
            viewTypeName = viewTypeName.Replace(".PL.", ".UI.");

            if (context != null)
            {
                // With a context, the trailing four characters (View, for the usual name) are
                // dropped and the context text is appended. Example: X.UI.Views.Pages.Country1View
                // with context Landscape becomes X.UI.Views.Pages.Country1.Landscape.
                viewTypeName = viewTypeName.Remove(viewTypeName.Length - 4, 4);
                viewTypeName = viewTypeName + "." + context;
            }

            // Scans every exported type of every registered assembly on each call and takes the
            // first exact full-name match.
            var viewType = AssemblySource.Instance.SelectMany(assembly => assembly.GetExportedTypes(), (assembly, type) => new { assembly, type })
                .Where(@t => @t.type.FullName == viewTypeName)
                .Select(@t => @t.type).FirstOrDefault();

            if (viewType != null)
                return ViewLocator.GetOrCreateViewType(viewType);

            // When recursion reaches System.Object, whose BaseType is null, the placeholder shows
            // the name derived from the last type tried, not from the original model type.
            return modelType.BaseType != null ? LocateForModelType(modelType.BaseType, displayLocation, context) :
                new TextBlock() { Text = string.Format("{0} not found.", viewTypeName) };
        }

        protected override void BuildUp(object instance)
        {
            // Applies the container's property and method injection to an object created
            // elsewhere, using its runtime type.
            Unity.BuildUp(instance.GetType(), instance);
        }

        protected override object GetInstance(Type serviceType, string key)
        {
            // A null key resolves the unnamed registration. A null result becomes an
            // ApplicationException naming the contract.
            object instance = Unity.Resolve(serviceType, key);
            if (instance == null)
                throw new ApplicationException(string.Format("Could not locate any instances of contract {0}", serviceType));
            return instance;
        }

        protected override IEnumerable<object> GetAllInstances(Type serviceType)
        {
            // Unity's ResolveAll returns only named registrations. The unnamed mappings made in
            // BuildContainer are not included.
            return Unity.ResolveAll(serviceType);
        }

        protected override void OnUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            HandleUnhandledException(e.Exception);
            // Marking the exception handled keeps the dispatcher from ending the process. The
            // handler decides between showing the error and shutting down.
            e.Handled = true;
        }

        /// <summary>
        /// Unwraps reflection wrappers, logs the exception, then either publishes it for display or
        /// shuts down.
        /// </summary>
        private void HandleUnhandledException(Exception exp)
        {

            while (exp is TargetInvocationException && exp.InnerException != null) exp = exp.InnerException;

            // Traces the innermost exception. For example, a TargetInvocationException wrapping
            // another that wraps an InvalidOperationException is traced as
            // InvalidOperationException.
            Trace.TraceInformation("WorkshopSettings::ApplicationBootstrapper::HandleUnhandledException : {0} : {1}", exp.GetType(), exp.Message);

            string eventSourceName = ConfigurationManager.AppSettings["EventSourceName"];
            // The event source name is read from configuration. WriteEntry throws if that source
            // is null, empty or cannot be registered; that throw is caught and traced here.
            try
            {
                // ToString includes the message, the stack trace and any inner exceptions of the
                // unwrapped exception.
                EventLog.WriteEntry(eventSourceName, exp.ToString(), EventLogEntryType.Error);
            }
            catch (Exception logExp)
            {
                Trace.TraceWarning("WorkshopSettings::ApplicationBootstrapper::HandleUnhandledException : event log write failed : {0}", logExp.Message);
            }

            // After ShowWizard has cleared the flag the error is published for display. During
            // construction or OnStartup the application shuts down instead.
            if (!_initialisationInProgress)
                EA.Publish(new DisplayExceptionToUserMessage(exp, EnumAppCode.WorkshopSettings));
            else
            {
                //earlier than display message not possible to use
                Trace.WriteLine("[ApplicationBootstrapper][HandleUnhandledException] : Application failed during OnStartUp : Exiting...");
                // Ends the application instead of showing the error, because startup did not
                // finish.
                Application.Shutdown();
            }
        }
    }
}
