/*
 * Hosts one panel at a time in the main window. It forwards each button or keyboard action to the
 * current panel, which returns the panel to show next. That panel is stored, ActionButtonText is
 * re-announced and the panel becomes the active item. The view model subscribes to the event
 * aggregator when constructed and unsubscribes in Exit. Through it, it tracks whether a wizard is
 * running and swaps back to the menu panel after a culture change.
 */
namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels
{
    using System;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using Frameworks.ApplicationFramework.Contracts.PL.ViewModels;
    using Common.XCut;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Caliburn.Micro;
    using Common.Attributes;
    using Common.XCut.Messages;
    using Common.Helpers.CaliburnMicroExtensions;

    public sealed class MainWindowViewModel : Conductor<IMainWindowPanelViewModel>,
        IHandle<WizardStatusMessage>,
        IHandle<DisplayExceptionToUserMessage>,
        IHandle<CultureChangedMessage>
    {
        /// <summary>
        /// The panel currently shown. ActionButtonText reads from it, and each action replaces it
        /// with the panel the old one returns.
        /// </summary>
        private IMainWindowPanelViewModel panelView;
        private bool wizardActive;
        private Window _attachedView;

        public MainWindowViewModel(IMainWindowPanelViewModel panelView)
        {
            this.panelView = panelView;

            // Subscribing in the constructor lets messages arrive before the view loads. Exit must
            // unsubscribe before closing so a closed window stops receiving them.
            EA.Subscribe(this);
        }

        public string ActionButtonText => panelView.ActionButtonText;

        protected override void OnViewLoaded(object view)
        {
            if (view is Window wdw)
                _attachedView = wdw;
        }

        public void Exit()
        {
            EA.Unsubscribe(this);
            TryCloseAsync();
        }

        public void DoAction()
        {
            // The order matters: the panel is replaced first, because the ActionButtonText
            // notification reads panelView, and only then is the new panel activated.
            panelView = panelView.DoAction();
            NotifyOfPropertyChange(() => ActionButtonText);
            ActiveItem = panelView;
        }

        public void DoKeyboardAction(ActionExecutionContext context)
        {
            panelView = panelView.DoKeyboardAction(context);
            NotifyOfPropertyChange(() => ActionButtonText);
            ActiveItem = panelView;
        }

        protected override Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            // The panel passed to the constructor becomes the first active item once the conductor
            // initializes.
            ActiveItem = panelView;
            return Task.CompletedTask;
        }

        public Task HandleAsync(WizardStatusMessage message, CancellationToken cancellationToken)
        {
            // The flag is updated from every WizardStatusMessage.
            wizardActive = message.WizardActive;
            return Task.CompletedTask;
        }

        public Task HandleAsync(DisplayExceptionToUserMessage message, CancellationToken cancellationToken)
        {
            if (wizardActive || message.Handled)
                return Task.CompletedTask;

            return Task.CompletedTask;
        }

        public Task HandleAsync(CultureChangedMessage message, CancellationToken cancellationToken)
        {
            // After a culture change the menu panel's texts are read again in the new culture. The
            // menu already shown is kept, as building a new one launches the swap wizard again;
            // another panel is replaced by a menu resolved from the container.
            panelView = panelView as MainMenuViewModel ?? Caliburn.Micro.IoC.Get<MainMenuViewModel>();
            NotifyOfPropertyChange(() => ActionButtonText);
            ActiveItem = panelView;

            return Task.CompletedTask;
        }
    }
}
