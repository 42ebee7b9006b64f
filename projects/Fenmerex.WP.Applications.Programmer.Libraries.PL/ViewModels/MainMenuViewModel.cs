using System;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Windows.Input;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Common.Attributes;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels
{
    /// <summary>
    /// The view-model for the public main menu view.
    /// </summary>
    public sealed partial class MainMenuViewModel : Screen, IMainWindowPanelViewModel
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="MainMenuViewModel" /> class.
        /// </summary>
        public MainMenuViewModel()
        {
            // Constructing the menu immediately opens the Chassis wizard as a dialog, so every new
            // instance shows that wizard before any module is chosen.
            LaunchWizard(WizardGroup.Chassis);
        }

        /// <summary>
        /// Gets or sets the imported modules.
        /// </summary>
        /// <value>
        /// The modules.
        /// </value>
        [ImportMany(AllowRecomposition = true)]
        public ObservableCollection<Lazy<EmptyBase, IQueryMetadata>> Modules { get; set; }

        /// <summary>
        /// Gets or sets the selected module.
        /// </summary>
        /// <value>
        /// The selected module.
        /// </value>
        public Lazy<EmptyBase, IQueryMetadata> SelectedModule { get; set; }

        /// <summary>
        /// Runs the specified wizard.
        /// </summary>
        public void RunWizard()
        {
            // SelectedModule must be set before this runs; with no selection its Metadata access
            // throws.
            LaunchWizard(SelectedModule.Metadata.WizardType);
        }

        /// <summary>
        /// The wizard shell is resolved by key, with the parameter name "wizardGroup" as the key
        /// and the group as the value, so renaming the parameter changes the lookup key.
        /// </summary>
        private static void LaunchWizard(WizardGroup wizardGroup)
        {
            CaliburnMicroExtensions.WM.ShowDialogAsync(
                CaliburnMicroExtensions.IoC.Get<IWizardShellViewModel>(nameof(wizardGroup),
                    wizardGroup));
        }

        /// <summary>
        /// Gets the action button text.
        /// </summary>
        /// <value>
        /// The action button text.
        /// </value>
        public string ActionButtonText => WPResources.NoResource;

        /// <summary>
        /// Does the action with the key from the keyboard.
        /// </summary>
        /// <param name="context">The context.</param>
        /// <returns></returns>
        public IMainWindowPanelViewModel DoKeyboardAction(ActionExecutionContext context)
        {
            // retrieve the key being pressed
            var eventArgs = (KeyEventArgs)context.EventArgs;
            // The key event is read but not used; the menu always stays the active panel.
            return this;
        }
    }
}
