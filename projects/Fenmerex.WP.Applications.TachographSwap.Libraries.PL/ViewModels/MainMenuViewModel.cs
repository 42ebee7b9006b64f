/*
 * Shows the tachograph swap wizard as soon as the menu panel is constructed, and can show another
 * wizard picked from the imported modules. Both paths go through LaunchWizard. LaunchWizard
 * resolves a wizard shell view model from the container with the wizard group as a named argument,
 * then shows it as a dialog. As a main-window panel it has no action of its own.
 */
using System.ComponentModel.Composition;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels
{
    using System;
    using System.Collections.ObjectModel;
    using System.Windows;
    using System.Windows.Input;
    using Caliburn.Micro;
    using Common.Attributes;
    using Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
    using Frameworks.WizardFramework.Contracts.PL;
    using Frameworks.WizardFramework.Libraries.PL.Enums;
    using Resources.Properties;
    using Common.Helpers.CaliburnMicroExtensions;

    public sealed class MainMenuViewModel : Screen, IMainWindowPanelViewModel
    {
        public MainMenuViewModel()
        {
            // Every new instance opens the swap wizard, so resolving a fresh menu panel also
            // relaunches the wizard.
            LaunchWizard(WizardGroup.TachoSwapWizard);
        }

        [ImportMany(AllowRecomposition = true)]
        public ObservableCollection<Lazy<EmptyBase, IQueryMetadata>> Modules { get; set; }

        public Lazy<EmptyBase, IQueryMetadata> SelectedModule { get; set; }

        public void RunWizard()
        {
            // SelectedModule must be set before RunWizard is called; a null selection throws
            // NullReferenceException here.
            LaunchWizard(SelectedModule.Metadata.WizardType);
        }

        private static void LaunchWizard(WizardGroup wizardGroup)
        {
            // ShowDialogAsync is not awaited, so LaunchWizard returns before the dialog closes.
            WM.ShowDialogAsync(Common.Helpers.CaliburnMicroExtensions.IoC.Get<IWizardShellViewModel>(nameof(wizardGroup), wizardGroup));
        }

        public string ActionButtonText => WPResources.NoResource;

        public IMainWindowPanelViewModel DoAction()
        {
            throw new System.NotSupportedException();
        }

        public IMainWindowPanelViewModel DoKeyboardAction(ActionExecutionContext context)
        {
            var e = (KeyEventArgs)context.EventArgs;

            // The keyboard action keeps this panel as the current one.
            return this;
        }
    }
}
