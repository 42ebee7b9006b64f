/*
 * Registers the wizard framework's view models and view contexts with the shared Unity container
 * once MEF has satisfied this exported part's imports. OnImportsSatisfied calls BuildContainer,
 * which fetches the IUnityContainer from the IoC locator and adds type mappings. Most mappings
 * carry an InjectionConstructor that fixes which constructor signature Unity must call. Nothing
 * here creates a view model; the mappings only shape later resolves, so the container must be
 * reachable through IoC before this part is composed.
 */
using System.Collections.Generic;
using System.ComponentModel.Composition;
using Unity;
using Unity.Injection;
using Unity.Lifetime;
using Unity.Resolution;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Dialogs;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.MkIII;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Plugins
{
    /// <summary>
    /// This class is a plugin class for the wizard framework and it will ensure all views/viewmodels are registered into IoC correctly.
    /// </summary>
    [Export(typeof(IPartImportsSatisfiedNotification))]
    public sealed class PluginBootstrapper : IPartImportsSatisfiedNotification
    {
        #region IPartImportsSatisfiedNotification Members

        /// <summary>
        /// MEF calls this after setting the part's imports, which makes it the point where the
        /// registrations enter the container.
        /// </summary>
        public void OnImportsSatisfied()
        {
            #region inject each view and viewmodel

            // Registration runs first so that anything resolved afterwards through the container
            // already sees these mappings.
            BuildContainer();

            var shellPresenter = IoC.Get<IEnumerable<IPartImportsSatisfiedNotification>>();
            #endregion
        }

        /// <summary>
        /// Builds the container this is where all the views and view models are registered with IUnityContainer.
        /// </summary>
        private static void BuildContainer()
        {
            // The container comes from the shared locator, so every mapping below applies to the
            // whole application and not just to this plugin.
            var container = IoC.Get<IUnityContainer>();

            #region View Model XAML Mappings

            // The InjectionConstructor picks the constructor taking a single WizardGroup; Unity
            // resolves that argument from the container each time IMenuWizard is resolved.
            container.RegisterType<IMenuWizard, AvailableWizards>(new InjectionConstructor(typeof (WizardGroup)));

            // An empty InjectionMember array adds no configuration, so Unity chooses
            // WizardDefinitionBase's constructor by its own rules.
            container.RegisterType<IWizardDefinition, WizardDefinitionBase>(new InjectionMember[0]);

            // This is the unnamed mapping. A plain Resolve of IWizardShellViewModel uses it,
            // builds the shell from a WizardGroup, and gives a new instance each time.
            container.RegisterType<IWizardShellViewModel, WizardShellViewModel>(
                new InjectionConstructor(typeof(WizardGroup)));

            // The named "startupwizard" mapping is used only when that name is passed. The
            // externally controlled lifetime hands back the same instance while something else
            // keeps it alive, and the container does not dispose it.
            container.RegisterType<IWizardShellViewModel, WizardShellViewModel>("startupwizard",
                new ExternallyControlledLifetimeManager(),
                new InjectionConstructor(typeof(IDefaultWizardDefinition)));

            // The string parameter has no mapping in this method. Its value comes from the
            // container's own resolution of string unless a resolver override supplies it at
            // resolve time.
            container.RegisterType<IPageViewContext, PageViewContext>(
                new InjectionConstructor(typeof(string)));

            container.RegisterType<IPageDateRangeViewModel, PageDateRangeViewModel>(
                new InjectionConstructor(typeof(IDateRange)));

            // This maps the concrete class itself. It is separate from the interface mapping
            // further down, and both select the same IReportNotes constructor.
            container.RegisterType<PageReportNotesViewModel>(
                    new InjectionConstructor(typeof(IReportNotes)));

            container.RegisterType<PageAutoAdvanceViewModel>(
                new InjectionConstructor(typeof(IPerformAction), typeof(IPageViewContext)));

            container.RegisterType<IPageWizardsMenuViewModel, PageWizardsMenuViewModel>(
                new InjectionConstructor(typeof(IAvailableWizards)));

            // As with the string above, nothing here supplies the bool, so callers resolving this
            // type decide how it is provided.
            container.RegisterType<IPageFinishedOKViewModel, PageFinishedOKViewModel>(
                new InjectionConstructor(typeof(IPageViewContext), typeof(bool)));

            container.RegisterType<IPageRadioArrayViewModel, PageRadioArrayViewModel>(
                new InjectionConstructor(typeof(IOptions)));

            container.RegisterType<IPagePrintPreviewViewModel, PagePrintPreviewViewModel>(
                    new InjectionConstructor(typeof(IHandlesReports), typeof(IPageViewContext)));

            container.RegisterType<IPageReportNotesViewModel, PageReportNotesViewModel>(
                new InjectionConstructor(typeof(IReportNotes)));

            container.RegisterType<IPageSimpleRadioArrayViewModel, PageSimpleRadioArrayViewModel>(
                new InjectionConstructor(typeof(ISimpleOptions), typeof(IOptionPageViewContext)));

            container.RegisterType<IPageEmbeddedDialogViewModel, PageEmbeddedDialogViewModel>(
                new InjectionConstructor(typeof(IPageViewModel)));

            container.RegisterType<IPageDialogLauncherViewModel, PageDialogLauncherViewModel>(
                new InjectionConstructor(typeof(IDialogPageViewModel), typeof(bool)));

            //MkIII
            container.RegisterType<TachographInformationViewModel>();
            // These MkIII mappings, like the one above, give no injection members. Unity therefore
            // picks each class's constructor itself, resolves its parameters from the container,
            // and builds a new instance per resolve.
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
            #endregion

        }

        #endregion
    }
}
