/*
 * Registers the wizard framework's view models and wizard types with a Unity container once MEF
 * has composed this plugin. MEF finds the class through its export, calls OnImportsSatisfied after
 * its imports are set, and that call runs BuildContainer. BuildContainer fetches the container
 * from IoC and adds interface-to-class mappings, concrete page view model types, and one named
 * startup-wizard mapping. These registrations must be in place before code resolves any of the
 * mapped interfaces from that container.
 */
using System.ComponentModel.Composition;

using Unity;
using Unity.Injection;
using Unity.Lifetime;

using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Dialogs;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.MkIII;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Plugins;

/// <summary>
/// Exported under the notification interface rather than its own type, so MEF composition is what
/// creates it and triggers the callback.
/// </summary>
[Export(typeof(IPartImportsSatisfiedNotification))]
public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
{
    #region IPartImportsSatisfiedNotification members

    public void OnImportsSatisfied()
    {
        // Each time MEF satisfies imports on an instance, the registrations are repeated; Unity
        // replaces an existing mapping that has the same type and name.
        BuildContainer();
    }

    #endregion

    private static void BuildContainer()
    {
        // No container is created here; every registration below goes into whichever container IoC
        // returns.
        IUnityContainer container = IoC.Get<IUnityContainer>();

        #region External plugin modules specific to use in Wizard Framework Plugins

        #region Unnamed mappings

        // Each InjectionConstructor makes Unity use the constructor whose parameter types match
        // the listed types, resolving each argument by that type. Because no lifetime manager is
        // given, every resolve builds a new instance.
        container.RegisterType<IMenuWizard, AvailableWizards>(new InjectionConstructor(typeof(WizardGroup)));
        container.RegisterType<IWizardDefinition, WizardDefinitionBase>();
        container.RegisterType<IWizardShellViewModel, WizardShellViewModel>(new InjectionConstructor(typeof(WizardGroup)));

        #region Page Context View Model's

        container.RegisterType<IPageViewContext, PageViewContext>(new InjectionConstructor(typeof(string)));

        #endregion Page Context View Model's

        #region Predefined page view models types

        // Page view models are bound to a specific constructor so their data source, such as the
        // date range here, is injected instead of Unity picking a constructor itself.
        container.RegisterType<IPageDateRangeViewModel, PageDateRangeViewModel>(new InjectionConstructor(typeof(IDateRange)));

        // The concrete type is registered here and again behind its interface below, so both paths
        // use the IReportNotes constructor.
        container.RegisterType<PageReportNotesViewModel>(new InjectionConstructor(typeof(IReportNotes)));

        container.RegisterType<PageAutoAdvanceViewModel>(new InjectionConstructor(typeof(IPerformAction), typeof(IPageViewContext)));

        container.RegisterType<IPageWizardsMenuViewModel, PageWizardsMenuViewModel>(new InjectionConstructor(typeof(IAvailableWizards)));

        container.RegisterType<IPageFinishedOKViewModel, PageFinishedOKViewModel>(new InjectionConstructor(typeof(IPageViewContext), typeof(bool)));

        container.RegisterType<IPageRadioArrayViewModel, PageRadioArrayViewModel>(new InjectionConstructor(typeof(IOptions)));

        container.RegisterType<IPagePrintPreviewViewModel, PagePrintPreviewViewModel>(new InjectionConstructor(typeof(IHandlesReports), typeof(IPageViewContext)));

        container.RegisterType<IPageReportNotesViewModel, PageReportNotesViewModel>(new InjectionConstructor(typeof(IReportNotes)));

        container.RegisterType<IPageSimpleRadioArrayViewModel, PageSimpleRadioArrayViewModel>(new InjectionConstructor(typeof(ISimpleOptions), typeof(IOptionPageViewContext)));

        container.RegisterType<IPageEmbeddedDialogViewModel, PageEmbeddedDialogViewModel>(new InjectionConstructor(typeof(IPageViewModel)));

        container.RegisterType<IPageDialogLauncherViewModel, PageDialogLauncherViewModel>(new InjectionConstructor(typeof(IDialogPageViewModel), typeof(bool)));

        // These concrete types have no InjectionConstructor, so Unity picks a constructor using
        // its default rules and creates a new instance on each resolve.
        container.RegisterType<TachographInformationViewModel>();

        container.RegisterType<LanguageViewModel>();

        container.RegisterType<DTCCodesViewModel>();

        container.RegisterType<RollingRoadViewModel>();

        container.RegisterType<PinViewModel>();

        container.RegisterType<DataTestViewModel>();

        container.RegisterType<SEFiveThousandViewModel>();

        container.RegisterType<CrossReferenceSheetViewModel>();

        container.RegisterType<KFactorAndDilViewModel>();

        container.RegisterType<MeterViewModel>();

        container.RegisterType<OsciloscopeViewModel>();

        container.RegisterType<BatteryViewModel>();

        container.RegisterType<CalculatorViewModel>();

        container.RegisterType<ClockViewModel>();

        container.RegisterType<SettingsViewModel>();

        container.RegisterType<OBDTwoViewModel>();

        container.RegisterType<CITOViewModel>();

        container.RegisterType<ERSLViewModel>();
        container.RegisterType<PageThousandMeterViewModel>();
        #endregion Predefined page view models types

        #endregion Unnamed mappings

        #region Named mappings

        // The named mapping sits alongside the unnamed one at the WizardShellViewModel
        // registration above: resolving with "startupwizard" uses IDefaultWizardDefinition, while
        // resolving without a name uses WizardGroup. The container keeps only a weak reference to
        // the instance it creates, so the same shell is returned while someone else holds it, and
        // a new one is built after it has been collected.
        container.RegisterType<IWizardShellViewModel, WizardShellViewModel>("startupwizard", new ExternallyControlledLifetimeManager(),
                                                                            new InjectionConstructor(typeof(IDefaultWizardDefinition)));
        #endregion Named mappings

        #endregion External plugin modules specific to use in Wizard Framework Plugins
    }
}
