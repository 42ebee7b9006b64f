using System;
using System.ComponentModel.Composition;
using System.Linq.Expressions;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Caliburn.Micro;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels
{
    /// <summary>
    /// The ViewModel for the private main window view.
    /// </summary>
    public sealed class MainWindowViewModel : Conductor<IMainWindowPanelViewModel>,
        IHandle<WizardStatusMessage>, IHandle<DisplayExceptionToUserMessage>, IHandle<CultureChangedMessage>
    {
        /// <summary>
        /// Holds the currently shown panel; DoAction and DoKeyboardAction replace it with whatever
        /// panel the current one returns.
        /// </summary>
        private IMainWindowPanelViewModel panelView;
        /// <summary>
        /// Set only from WizardStatusMessage and used to decide whether exception messages are
        /// ignored.
        /// </summary>
        private bool wizardActive;
        private Window _attachedView;

        /// <summary>
        /// Initializes a new instance of the <see cref="MainWindowViewModel" /> class.
        /// </summary>
        /// <param name="panelView">The panel view.</param>
        public MainWindowViewModel(IMainWindowPanelViewModel panelView)
        {
            this.panelView = panelView;
            // Subscribing here means the instance receives wizard, exception and culture messages
            // until Exit unsubscribes it.
            CaliburnMicroExtensions.EA.Subscribe(this);
        }

        /// <summary>
        /// Gets the action button text.
        /// </summary>
        /// <value>
        /// The action button text.
        /// </value>
        public string ActionButtonText => panelView.ActionButtonText;

        /// <summary>
        /// Raises the view loaded event.
        /// </summary>
        /// <param name="view">The view.</param>
        protected override void OnViewLoaded(object view)
        {
            // Only Window views are kept; any other view type leaves the stored reference
            // unchanged.
            if (view is Window) _attachedView = (Window) view;
        }

        /// <summary>
        /// Exits this instance.
        /// </summary>
        public void Exit()
        {
            // Unsubscribing before closing stops messages published during or after closing from
            // reaching this instance.
            CaliburnMicroExtensions.EA.Unsubscribe(this);
            TryCloseAsync();
        }

        /// <summary>
        /// Actions the button.
        /// </summary>
        public void DoAction()
        {
            // The panel decides the next panel, which may be itself or a different one.
            panelView = panelView.DoAction();

            // The button text comes from the panel, so it must be re-raised after the panel
            // changes.
            NotifyOfPropertyChange(() => ActionButtonText);
            ActiveItem = panelView;
        }

        /// <summary>
        /// Keyboards the input.
        /// </summary>
        /// <param name="context">The context.</param>
        public void DoKeyboardAction(ActionExecutionContext context)
        {
            panelView = panelView.DoKeyboardAction(context);

            NotifyOfPropertyChange(() => ActionButtonText);
            // The conductor shows the replaced panel only once ActiveItem is reassigned.
            ActiveItem = panelView;
        }

        /// <summary>
        ///   Called when initializing.
        /// </summary>
        protected override Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            // The panel passed to the constructor becomes the first shown item.
            ActiveItem = panelView;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the WizardStatus message and updates the active status accordingly.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="cancellationToken"></param>
        public Task HandleAsync(WizardStatusMessage message, CancellationToken cancellationToken)
        {
            wizardActive = message.WizardActive;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the DisplayExceptionToUserMessage.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="cancellationToken"></param>
        public Task HandleAsync(DisplayExceptionToUserMessage message, CancellationToken cancellationToken)
        {
            if (wizardActive || message.Handled)
                return Task.CompletedTask; // ignore exceptions when a wizard is already in progress or if the exception has already been handled.
            return Task.CompletedTask;
        }

        /// <summary>
        /// Handles the culture changed messages to update the main menu
        /// </summary>
        /// <param name="message"></param>
        /// <param name="cancellationToken"></param>
        public Task HandleAsync(CultureChangedMessage message, CancellationToken cancellationToken)
        {
            // A culture change reads the main menu's resource-based text again in the new culture.
            // The menu already shown is kept, as building a new one launches the Chassis wizard
            // again; any other panel is replaced by a menu resolved from the container.
            panelView = panelView as MainMenuViewModel ?? IoC.Get<MainMenuViewModel>();
            NotifyOfPropertyChange(() => ActionButtonText);
            ActiveItem = panelView;
            return Task.CompletedTask;
        }
    }
}
