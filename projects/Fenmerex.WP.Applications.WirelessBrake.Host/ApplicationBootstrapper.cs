// No part holds the WirelessBrake host: WorkshopSettings' shortcut provider (137) starts
// Fenmerex.WP.Applications.WirelessBrake.Host.exe. Written as the sibling hosts start (117 on AppBootstrapper, 141 for
// the registrations): the interface box, the Programmer's calibration model (the brake page resets the box through it),
// the brake's model and page and its wizard; the BL plug-in (049) catalogs the DA, whose plug-in (099) registers the
// data providers. The "startupwizard" shell then shows the brake page.
using System;
using System.Collections.Generic;
using System.ComponentModel.Composition.Hosting;
using System.Configuration;
using System.Windows;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WirelessBrake.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.BL.Models;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.PL.Interfaces.ViewModel;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.PL.ViewModels.Pages;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ComAllocationManager;
using Fenmerex.WP.Common.Services.Libraries.KLine.Fingerprint;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.DA.DataProviders;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Themes;
using MefContrib.Integration.Unity;
using Unity;
using Unity.Injection;

namespace Fenmerex.WP.Applications.WirelessBrake.Host
{
    /// <summary>
    /// Registrations are handed to the base class as a delegate, and OnStartup resolves from its
    /// Unity container.
    /// </summary>
    internal sealed class ApplicationBootstrapper : AppBootstrapper
    {
        public ApplicationBootstrapper()
            : base(DoAppContainerRegistrations)
        {
        }

        /// <summary>
        /// The two merged dictionaries are picked by their position in the application's resources.
        /// Index 0 is skipped here, and reordering those dictionaries changes which one each call
        /// gets.
        /// </summary>
        protected override void OnStartup(object sender, StartupEventArgs e)
        {
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[1], "Generic", "Fenmerex.WP.Themes");
            SharedResources.AddResourceDictionary(Application.Current.Resources.MergedDictionaries[2], "/Images/T10/T10", "Fenmerex.WP.Themes");
            // The culture is set before the wizard is shown, so its views load in the configured
            // language.
            Resources.Utils.SetCulture(Unity.Resolve<IAppEnvironmentDataProvider>().GetCurrentLanguage().CultureCode);
            ShowWizard(true);
        }

        /// <summary>
        /// The server and database names come from app settings and are passed as constructor
        /// arguments to each data provider. A missing key gives null, which is then what the
        /// providers receive.
        /// </summary>
        public static IUnityContainer DoAppContainerRegistrations(IUnityContainer container)
        {
            string serverName = ConfigurationManager.AppSettings["ServerName"];
            string databaseName = ConfigurationManager.AppSettings["DatabaseName"];

            container.RegisterType<IAppEnvironmentDataProvider, AppEnvironmentDataProvider>(new InjectionConstructor(serverName, databaseName));
            container.RegisterInstance<IAllocationManager>(AllocationManager.Instance);
            container.RegisterType<ICalibrationDataProvider, CalibrationDataProvider>(new InjectionConstructor(serverName, databaseName));
            container.RegisterType<IKLineMessageRoutines, KLineMessageRoutines>();
            container.RegisterType<IKLineFingerprint, FingerprintDataProvider>(new InjectionConstructor(serverName, databaseName));
            // This provider is built once, here, so every resolve shares that one object. The
            // RegisterType entries have no lifetime manager, so Unity creates a new object on each
            // resolve.
            container.RegisterInstance<ITachoDataProvider>(new TachoDataProvider(serverName, databaseName));
            // The InjectionConstructor selects the helper's constructor by these three parameter
            // types. Each of those types is registered just above, so the helper can be resolved.
            container.RegisterType<ICalibrationModelCommsHelper, CalibrationModelCommsHelper>(
                new InjectionConstructor(typeof(IKLineMessageRoutines), typeof(ITachoDataProvider), typeof(IKLineFingerprint)));
            // Because the helper is injected as a Lazy, Unity only creates the comms helper when
            // the model first reads Value.
            container.RegisterType<ICalibrationModel, CalibrationModel>(
                new InjectionConstructor(typeof(ICalibrationDataProvider), typeof(Lazy<ICalibrationModelCommsHelper>)));
            // The wizard definition at the end of this file asks for this model type, so the
            // registration must stay.
            container.RegisterType<IWirelessBrakeItemsModel, WirelessBrakeItemsModel>();
            container.RegisterType<IWirelessBrakeModel, WirelessBrakeModel>();
            container.RegisterType<IWirelessBrakeViewModel, WirelessBrakeViewModel>();
            container.RegisterType<IDefaultWizardDefinition, WirelessBrakeWizardDefinition>();

            string directory = AppDomain.CurrentDomain.BaseDirectory;
            // Only files in the application folder that match these patterns become MEF parts. The
            // brake BL assembly's exported PluginBootstrapper then catalogs its data-access
            // assembly into the same container.
            container.RegisterCatalog(new AggregateCatalog(
                new DirectoryCatalog(directory, "*Attributes.dll"),
                new DirectoryCatalog(directory, "*ApplicationFramework.Plugins.dll"),
                new DirectoryCatalog(directory, "Fenmerex.WP.Applications.WirelessBrake.Libraries.BL.dll")));

            return container;
        }

        /// <summary>
        /// The brake UI assembly is named here by file name only.
        /// </summary>
        protected override IList<string> GetUnreferencedMvvmAssemblies()
        {
            return new List<string> { "Fenmerex.WP.Applications.WirelessBrake.Libraries.UI.dll" };
        }
    }

    /// <summary>The brake wizard: the brake page alone, on the (empty) brake wizard model.</summary>
    public sealed class WirelessBrakeWizardDefinition : WizardDefinitionBase, IDefaultWizardDefinition
    {
        /// <summary>
        /// The wizard has a single page, the brake view model. Its model is resolved as
        /// IWirelessBrakeItemsModel, and its caption comes from the shared resources.
        /// </summary>
        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
                .WithModelOfType<IWirelessBrakeItemsModel>()
                .EndsWithPageOfType<WirelessBrakeViewModel>().WithDescription(WP.Resources.Properties.WPResources.WPRollingRoadBrake);
        }
    }
}
