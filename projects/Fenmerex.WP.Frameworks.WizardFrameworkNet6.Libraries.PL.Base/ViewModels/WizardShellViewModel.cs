/*
 * Hosts a wizard as a Caliburn.Micro conductor with one active page, moving between pages through
 * an IWizardDefinition and reacting to messages from the event aggregator. The constructor
 * subscribes to the aggregator, announces the wizard as open and hooks the display and power
 * events. Initialization resolves the definition and shows its first page through ChangePage,
 * which every navigation command and navigation message also goes through. Cancelling or finishing
 * runs the caller's callback, then TidyUp releases every subscription, then the shell closes.
 * Defining TRACE keeps the Trace.WriteLine calls compiled in whatever the build settings are.
 */
#define TRACE

using System;
using System.Configuration;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Shell;
using Caliburn.Micro;
using Microsoft.Win32;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener.Messages;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.ThreadManager;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Enums;
using Fenmerex.WP.Framework.WizardFrameworkNet6.Libraries.UI.CustomControls;
using Fenmerex.WP.ThemesNet6;
using Fenmerex.WP.Resources.Properties;
using IScreen = Caliburn.Micro.IScreen;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels
{
    /// <summary>
    /// Implements many IHandle&lt;T&gt; interfaces, so once EA.Subscribe(this) runs, each of those
    /// message types is delivered to the matching HandleAsync below until TidyUp unsubscribes.
    /// </summary>
    public class WizardShellViewModel : Conductor<IScreen>, 
                                        IWizardShellViewModel,
                                        IHasCompletionActions,
                                        IHandle<CloseWizardMessage>,
                                        IHandle<AutoAdvanceWizardMessage>,
                                        IHandle<AutoCancelWizardMessage>,
                                        IHandle<AutoPreviousWizardMessage>,
                                        IHandle<IDisplayExceptionToUserMessage>,
                                        IHandle<TaskBarMessage>,
                                        IHandle<SkipToEndMessage>,
                                        IHandle<WizardFinishedMessage>,
                                        IHandle<WizardInvokedMessage>,
                                        IHandle<WizardContentBusyIndicatorMessage>,
                                        IHandle<WizardContentBusyIndicatorUpdateMessage>,
                                        IHandle<ScreenOrientationChangedMessage>,
                                        IHandle<ApplicationShutDownMessage>,
                                        IHandle<IForceRenesasResetMessage>,
                                        IHandle<IShrinkDescriptionMessage>,
                                        IHandle<DigiPrintEnableMessage>,
                                        ICanForceComPortRelease
    {
        /// <summary>
        /// Used only when startupWizard is null; it is passed to IoC as the named argument
        /// "wizardGroup" to resolve an IMenuWizard.
        /// </summary>
        private readonly WizardGroup wizardGroup;
        /// <summary>
        /// Set only by the IWizardDefinition constructor and takes precedence over wizardGroup in
        /// OnInitializeAsync.
        /// </summary>
        private readonly IWizardDefinition startupWizard;
        /// <summary>
        /// Captured on the constructing thread and exposed through UiThreadDispatcher.
        /// </summary>
        private readonly System.Windows.Threading.Dispatcher _dispatcher;
      
        /// <summary>
        /// Invoked through DoCompletionActionCore and set to null in TidyUp, so handlers are
        /// released when the shell closes.
        /// </summary>
        public event Action OnFinish;
        public event Action OnCancel;
        /// <summary>
        /// Replaced on every accepted ChangePage, so a WizardInvokedMessage can swap in a different
        /// definition mid-run.
        /// </summary>
        private IWizardDefinition wizardDefinition;
        /// <summary>
        /// The Can* and Description properties dereference this, so it must be set before bindings
        /// read them.
        /// </summary>
        private IPageViewModel currentPage;
        /// <summary>
        /// While false, ChangePage ignores its context and only sets this back to true, so a false
        /// value swallows exactly one page change.
        /// </summary>
        private bool userConfirmedWizardStart;
        /// <summary>
        /// Holds the view only when it is a Window.
        /// </summary>
        private Window attachedView;
        private double taskbarValue;
        /// <summary>
        /// True after the shell swaps a page in by itself (exception page, skip to end); Next then
        /// does not ask the definition for a new page. Cancel sets it back to false.
        /// </summary>
        private bool currentPageChangedInternally;
        private double _iHeight = ScreenSize.CurrentScreenHeight();
        private double _iWidth = ScreenSize.CurrentScreenWidth();
        /// <summary>
        /// Scales a base size of 17 for the current screen; IShrinkDescriptionMessage can replace
        /// it.
        /// </summary>
        private double _descriptionFontSize = ScreenSize.ScaleFontSize(17);
        private TaskbarItemProgressState taskbarProgressState = TaskbarItemProgressState.None;
        private Visibility myWizardPageBusyIndicatorVisibility = Visibility.Hidden;
        private Visibility wholeWindowMaskVisibility = Visibility.Hidden;
        private Visibility contentMaskVisibility = Visibility.Hidden;

        private Visibility digiPrintVisibility = Visibility.Hidden;
        private string myWizardPageBusyIndicatorContent;
        /// <summary>
        /// Restored whenever a busy message is not busy or carries no text, and by
        /// DisableWizardPageBusyIndicator.
        /// </summary>
        private string myWizardPageBusyIndicatorContentDefault = String.Format("{0}...",WPResources.PleaseWait);
        private bool myBusyIndicatorIsBusy;
        private NavigationBar _navBarNavigationBar;
        private int _activeItemZIndex;

        protected WizardShellViewModel()
        {
            // CurrentDispatcher belongs to the constructing thread, so the shell has to be built
            // on the UI thread for this to be the UI dispatcher.
            _dispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            myWizardPageBusyIndicatorContent = myWizardPageBusyIndicatorContentDefault;
            // SystemEvents events are static and hold a reference to this instance until TidyUp
            // removes the handler.
            SystemEvents.DisplaySettingsChanged += displaySettingsChanged;
            EA.Subscribe(this);
            userConfirmedWizardStart = true;
            // Paired with WizardStatusMessage(false) in TidyUp, so listeners can track whether a
            // wizard is open.
            EA.Publish(new WizardStatusMessage(true));
            // On suspend the handler restarts the application.
            SystemEvents.PowerModeChanged += PowerModeChanged;
        }

        /// <summary>
        /// Chains to the protected constructor first, so subscriptions are in place before
        /// startupWizard is stored.
        /// </summary>
        public WizardShellViewModel(IWizardDefinition wizard) : this()
        {
            startupWizard = wizard;

            Trace.WriteLine ( "WizardShellViewModel constructor entered." + wizard );
            Trace.WriteLine ( "---> WizardShellViewModel : Running on thread id = " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString () );
        }

        public WizardShellViewModel(WizardGroup wizardGroup) : this()
        {
            this.wizardGroup = wizardGroup;
        }

        #region Properties

        /// <summary>
        /// This and the other Can* properties forward to the current page and throw
        /// NullReferenceException if read before a page has been set; Refresh after a page change
        /// makes bindings read them again.
        /// </summary>
        public bool CanNext
        {
            get { return currentPage.CanNext; }
        }

        public bool CanPrevious
        {
            get { return currentPage.CanPrevious; }
        }

        public bool CanFinish
        {
            get { return currentPage.CanFinish; }
        }

        public bool CanCancel
        {
            get { return currentPage.CanCancel; }
        }

        public bool CanHelp
        {
            get { return currentPage.CanHelp; }
        }

        public bool CanDigiPrint
        {
            get { return currentPage.CanDigiPrint; }
        }

        public bool CanNavigate
        {
            get { return currentPage.CanNavigate; }
        }

        /// <summary>
        /// Read from the current page, so it changes only when Refresh or a page change notifies
        /// bindings.
        /// </summary>
        public string Description
        {
            get { return currentPage.Description; }
        }

        /// <summary>
        /// Set together with TaskbarProgressState from TaskBarMessage.
        /// </summary>
        public double TaskbarValue
        {
            get { return taskbarValue; }
            set
            {
                taskbarValue = value;
                NotifyOfPropertyChange(() => TaskbarValue);
            }
        }

        public TaskbarItemProgressState TaskbarProgressState
        {
            get { return taskbarProgressState; }
            set
            {
                taskbarProgressState = value;
                NotifyOfPropertyChange(() => TaskbarProgressState);
            }
        }

        /// <summary>
        /// Set from WizardContentBusyIndicatorMessage and reset to 0 when the busy indicator is
        /// cleared.
        /// </summary>
        public int ActiveItemZIndex
        {
            get { return _activeItemZIndex; }
            set
            {
                _activeItemZIndex = value;
                NotifyOfPropertyChange(() => ActiveItemZIndex);
            }
        }

        public Visibility WizardPageBusyIndicatorVisibility
        {
            get { return myWizardPageBusyIndicatorVisibility; }
            set
            {
                myWizardPageBusyIndicatorVisibility = value;
                NotifyOfPropertyChange(() => WizardPageBusyIndicatorVisibility);
            }
        }

        /// <summary>
        /// Shown only for a busy message that is not whole-window; it never shows together with
        /// WholeWindowMaskVisibility through the busy handler.
        /// </summary>
        public Visibility ContentMaskVisibility
        {
            get { return contentMaskVisibility; }
            set
            {
                contentMaskVisibility = value;
                NotifyOfPropertyChange(() => ContentMaskVisibility);
            }
        }

        public Visibility WholeWindowMaskVisibility
        {
            get { return wholeWindowMaskVisibility; }
            set
            {
                wholeWindowMaskVisibility = value;
                NotifyOfPropertyChange(() => WholeWindowMaskVisibility);
            }
        }

        public Visibility DigiPrintVisibility
        {
            get { return digiPrintVisibility; }
            set
            {
                digiPrintVisibility = value;
                NotifyOfPropertyChange(() => DigiPrintVisibility);
            }
        }

        public string WizardPageBusyIndicatorContent
        {
            get { return myWizardPageBusyIndicatorContent; }
            set
            {
                myWizardPageBusyIndicatorContent = value;
                NotifyOfPropertyChange(() => WizardPageBusyIndicatorContent);
            }
        }

        public bool BusyIndicatorIsBusy
        {
            get
            {
                return myBusyIndicatorIsBusy;
            }
            set
            {
                myBusyIndicatorIsBusy = value;
                NotifyOfPropertyChange(() => BusyIndicatorIsBusy);
            }
        }

        /// <summary>
        /// Starts at CurrentScreenHeight but is refreshed to the working-area height by
        /// ScreenSizeRefresh.
        /// </summary>
        public double VMHeight
        {
            get { return _iHeight; }
            set
            {
                _iHeight = value;
                NotifyOfPropertyChange(() => VMHeight);
            }
        }

        public double VMWidth
        {
            get { return _iWidth; }
            set
            {
                _iWidth = value;
                NotifyOfPropertyChange(() => VMWidth);
            }
        }

        /// <summary>
        /// Lets callers marshal work onto the thread that built the shell.
        /// </summary>
        public System.Windows.Threading.Dispatcher UiThreadDispatcher { get { return _dispatcher; } }

        #endregion

        #region Page Navigation

        /// <summary>
        /// A null context means the definition has nowhere to go, and it is handled as a cancel:
        /// WizardCancelledMessage is published, OnCancel runs, the shell tidies up and closes.
        /// </summary>
        private void ChangePage(Tuple<IWizardDefinition, IPageViewModel> context)
        {
            if (context == null)
            {
                EA.Publish(new WizardCancelledMessage());
                DoCompletionAction(OnCancel);
                return;
            }
            // The lambda stores the definition and page only when the start is confirmed, matching
            // the branch below.
            context.Do((definition, page) =>
                {
                    if (!userConfirmedWizardStart) return;
                    wizardDefinition = definition;
                    currentPage = page;
                });

            if (userConfirmedWizardStart == false)
            {
                userConfirmedWizardStart = true;
            }
            else
            {
                /*allows view to be initialised*/
                currentPage.Parent = this; //hack so that renamed viewmodel can change shell properties (current hack)
                // Populate is called before activation, so the page is filled before it becomes
                // the conductor's active item.
                currentPage.Populate();

                // The returned task is not awaited, so ChangePage stays synchronous for its
                // callers.
                this.ActivateItemAsync(currentPage);
                this.ScreenSizeRefresh();
                // Refresh raises change notification for every property, which makes the Can* and
                // Description bindings read from the new page.
                this.Refresh();
            }
        }

        /// <summary>
        /// Width comes from the full screen but height from the working area, leaving room for the
        /// taskbar.
        /// </summary>
        protected void ScreenSizeRefresh()
        {
            this.VMWidth = ScreenSize.CurrentScreenWidth() ;
            this.VMHeight = ScreenSize.GetScreenWorkingAreaHeight();
        }



        #endregion

        #region Conductor Overrides
        /// <summary>
        /// Uses the injected definition if there is one, otherwise resolves one for the group; its
        /// first Next() supplies the opening page, and a null result cancels the wizard at once.
        /// </summary>
        protected override Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            wizardDefinition = startupWizard ?? Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<IMenuWizard>("wizardGroup", wizardGroup);
            ChangePage(wizardDefinition.Next());
            return base.OnInitializeAsync(cancellationToken);
        }

        /// <summary>
        /// Keeps the view only if it is a Window; other view types leave attachedView null.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            if (view is Window) attachedView = (Window) view;
        }
        #endregion

        #region Tidy Up


        /// <summary>
        /// Clears the callbacks, resets the taskbar, unhooks the static system events, stops
        /// message delivery and announces the wizard as closed; after this no further handlers here
        /// run.
        /// </summary>
        private void TidyUp()
        {
            OnCancel = null;
            OnFinish = null;
            TaskbarProgressState = TaskbarItemProgressState.None;
            SystemEvents.DisplaySettingsChanged -= displaySettingsChanged;
            SystemEvents.PowerModeChanged -= PowerModeChanged;
            EA.Unsubscribe(this);
            EA.Publish(new WizardStatusMessage(false));
        }

        #endregion

        #region Completion Actions

        /// <summary>
        /// The finally block asks to close even when the callback throws; the exception still
        /// propagates after the close is requested, and the close task is not awaited.
        /// </summary>
        protected void DoCompletionAction(Action action)
        {
            try
            {
                DoCompletionActionCore(action);
            }
            finally
            {
                this.TryCloseAsync();
            }
        }

        /// <summary>
        /// Same as the overload above but passes dialogResult to TryCloseAsync for dialog-hosted
        /// shells.
        /// </summary>
        protected void DoCompletionAction(Action action, bool dialogResult)
        {
            try
            {
                DoCompletionActionCore(action);
            }
            finally
            {
                this.TryCloseAsync(dialogResult);
            }
        }

        /// <summary>
        /// TidyUp runs in finally, so it also happens for a null action or a throwing callback. The
        /// callback is skipped while the exception page is showing, so a wizard that ended in an
        /// error does not report finish or cancel to its caller.
        /// </summary>
        private void DoCompletionActionCore(Action action)
        {
            try
            {
                if (action == null) return;
                Action runnableAction = action;
                if (!(currentPage is PageAnExceptionHasOccurredViewModel)) runnableAction.Invoke();
            }
            finally
            {
                TidyUp();
            }
        }
        #endregion

        #region Wizard Commands

        /// <summary>
        /// The page can veto by returning false; otherwise all managed threads are cancelled and
        /// the definition's Home() context is shown, or the wizard is cancelled if that is null.
        /// </summary>
        public virtual void Cancel()
        {
            if (currentPage.Cancel() == false) return;

            ThreadManager.Instance.CancelAllThreads();
            currentPageChangedInternally = false;
            ChangePage(wizardDefinition.Home());
        }

        /// <summary>
        /// Only when the configured EventSourceName matches the one application string is the tacho
        /// type read through the data provider; otherwise, or when no type is found, the request
        /// goes out with InvalidTachoId and an empty model name.
        /// </summary>
        public virtual void Help()
        {
            Trace.WriteLine("[WizardShellViewModel]Help() - Loading help PDF for HelpBookMark=" + currentPage.HelpBookmark + "\nPage Description=" + currentPage.Description);
            var tachoId = EnumSupportedTachographModel.InvalidTachoId;
            string tachoModelName = String.Empty;
            string application = String.Empty;

            application = ConfigurationManager.AppSettings["EventSourceName"];
            Trace.WriteLine("Current application=" + application);
            if (application == "OPTIMO MKIIIProgrammer")
            {
                var dataProvider = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ITachoDataProvider>();
                Common.Services.Contracts.KLine.TachoProvider.DataModels.ITachoType tachoType = dataProvider.GetTachoTypeFromDB();
                if (tachoType != null)
                {
                    tachoId = tachoType.TachoId;
                    tachoModelName = tachoType.TachoNameId;
                }
                Trace.WriteLine("TachoId=" + tachoId.ToString());
            }

            EA.Publish(new HelpRequestMessage(currentPage.HelpBookmark, currentPage.Description, tachoId, tachoModelName, wizardDefinition.HelpFileSection));
        }

        /// <summary>
        /// The shell also handles WizardFinishedMessage itself (showing Home(true) when the page
        /// can finish); DoCompletionAction then runs OnFinish, unsubscribes and closes.
        /// </summary>
        public virtual void Finish()
        {
            EA.Publish(new WizardFinishedMessage());
                DoCompletionAction(OnFinish);
        }

        /// <summary>
        /// Only publishes; whoever handles DigiPrintPressedMessage does the work.
        /// </summary>
        public virtual void DigiPrint()
        {
            EA.Publish(new DigiPrintPressedMessage());
        }

        /// <summary>
        /// A move forward needs the page's consent and valid input, and UpdateModel writes the
        /// page's input back before the definition is asked for the next page.
        /// </summary>
        public void Next()
        {
            if (currentPage == null) return;
            if (!currentPage.CanWizardMoveForward()) return;
            if (!currentPage.Validate()) return;

            currentPage.UpdateModel();
            // After an internal page swap the flag stays true, so repeated Next calls keep the
            // current page until Cancel resets it.
            if (!currentPageChangedInternally)
            {
                ChangePage(wizardDefinition.Next());
                currentPageChangedInternally = false;
            }

            // Runs on whichever page is current afterwards: the new page after a move, or the same
            // page when the move was skipped or the wizard was cancelled.
            currentPage.InitialisationAction();
        }

        /// <summary>
        /// No Validate call here, so going back never requires valid input on the current page.
        /// </summary>
        public void Previous()
        {
            if (currentPage == null) return;
            if (!currentPage.CanWizardMoveBackwards()) return;

            ChangePage(wizardDefinition.Previous());
        }

        #endregion

        #region Handlers

        /// <summary>
        /// Closes without running OnCancel or OnFinish, because TidyUp clears them first.
        /// </summary>
        async Task IHandle<CloseWizardMessage>.HandleAsync(CloseWizardMessage message, CancellationToken cancellationToken)
        {
            TidyUp();
            await this.TryCloseAsync();
        }

        /// <summary>
        /// Ignored unless the current page allows finishing.
        /// </summary>
        public Task HandleAsync(WizardFinishedMessage message, CancellationToken cancellationToken)
        {
            
            //Cancel the threads as all procedure is completed.
            if (!CanFinish) return Task.CompletedTask;
            ThreadManager.Instance.CancelAllThreads();

            //Inject the Wizard Summary Screen
            ChangePage(wizardDefinition.Home(true));

            return Task.CompletedTask;
        }

        /// <summary>
        /// CanNext is checked here and Next then applies its own move and validation checks.
        /// </summary>
        Task IHandle<AutoAdvanceWizardMessage>.HandleAsync(AutoAdvanceWizardMessage message , CancellationToken cancellationToken)
        {
            if (CanNext) Next();
            return  Task.CompletedTask;
        }

       

        /// <summary>
        /// Navigation is also forced when the current page's exact runtime type equals the
        /// message's type; a subclass does not match.
        /// </summary>
        public Task HandleAsync(AutoPreviousWizardMessage message, CancellationToken cancellationToken)
        {
            if (CanPrevious || currentPage.GetType() == message.AllowForcedNavigationFromType) Previous();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Respects the page's CanCancel; Cancel may still be vetoed by the page.
        /// </summary>
        public Task HandleAsync(AutoCancelWizardMessage message, CancellationToken cancellationToken)
        {
            if (CanCancel)
            {
                Cancel();
            }
            return Task.CompletedTask;
        }

        /// <summary>
        /// The switch happens only if the current page validates; message.Wizard is the context
        /// handed straight to ChangePage.
        /// </summary>
        public Task HandleAsync(WizardInvokedMessage message, CancellationToken cancellationToken)
        {
            /*This message will switch the wizard*/
            if (currentPage.Validate()) ChangePage(message.Wizard);
            return Task.CompletedTask;         
        }

        /// <summary>
        /// A page that returns false from OnError has dealt with the error itself and nothing more
        /// happens. With no page the application is asked to shut down with exit code -1; there is
        /// no return afterwards, so the remaining steps still run.
        /// </summary>
        public async Task HandleAsync(IDisplayExceptionToUserMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine ( "---> WizardShellViewModel : Handle(IDisplayExceptionToUserMessage message) Running on thread id = " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString () );
           
            if (currentPage != null)
            {
                if(!currentPage.OnError()) return;
            }
            else
            {
                System.Windows.Application.Current.Shutdown(-1);
                await Task.CompletedTask;
            }

            this.DisableWizardPageBusyIndicator();
            message.Handled = true;
            // Replaces the page directly rather than through ChangePage, so the definition is not
            // moved; the flag set next keeps Next from advancing past the error page.
            currentPage = new PageAnExceptionHasOccurredViewModel(message) { Parent = this };
            currentPageChangedInternally = true;
            await this.ActivateItemAsync(currentPage, cancellationToken);   // Activates the view for exception handling///

            // Refresh is necessary to kick in the new page.
            this.Refresh();     
        }

        /// <summary>
        /// Asks the allocation manager to free the COM port, naming this type and the reason.
        /// </summary>
        public Task HandleAsync(IForceRenesasResetMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("---> WizardShellViewModel : Handle(IForceRenesasResetMessage message) Running on thread id = " + System.Threading.Thread.CurrentThread.ManagedThreadId.ToString());
            var portReleaseResource = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<IAllocationManager>();
            portReleaseResource.EnsureComPortIsFree(this.GetType (), ComPortForceReleaseReason.ExnternalProcessCallChangedTempo);
            return Task.CompletedTask;
        }

        public  Task HandleAsync(TaskBarMessage message, CancellationToken cancellationToken)
        {
            TaskbarProgressState = message.ProgressState;
            TaskbarValue = message.Value;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Re-activates the same page and sets the flag so the next Next does not ask the
        /// definition for another page.
        /// </summary>
        public  Task HandleAsync(SkipToEndMessage message, CancellationToken cancellationToken)
        {
            currentPageChangedInternally = true;
            this.ActivateItemAsync(currentPage);
            this.Refresh();
            return Task.CompletedTask;
        }

        /// <summary>
        /// For example, IsBusy true and IsWholeWindowBusy false shows the spinner and content mask
        /// and hides the whole-window mask; IsWholeWindowBusy true shows only the whole-window mask
        /// whatever IsBusy is. The text is the trimmed message only when busy and non-null,
        /// otherwise the default.
        /// </summary>
        public Task HandleAsync(WizardContentBusyIndicatorMessage message, CancellationToken cancellationToken)
        {
            
                ActiveItemZIndex = message.ActiveItemZIndex;
                BusyIndicatorIsBusy = message.IsBusy;

                WizardPageBusyIndicatorContent = message.Message != null && message.IsBusy ? message.Message.Trim() : myWizardPageBusyIndicatorContentDefault;

                WizardPageBusyIndicatorVisibility = (message.IsBusy) ? Visibility.Visible : Visibility.Hidden;

                ContentMaskVisibility = (message.IsWholeWindowBusy)
                    ? Visibility.Hidden
                    : (message.IsBusy) ? Visibility.Visible : Visibility.Hidden;

                WholeWindowMaskVisibility = (message.IsWholeWindowBusy) ? Visibility.Visible : Visibility.Hidden;

                /*To Update the status spinner*/
                this.Refresh();

            return Task.CompletedTask;

        }

        /// <summary>
        /// Requires a non-null Message, since it is trimmed without a check.
        /// </summary>
        public Task HandleAsync(WizardContentBusyIndicatorUpdateMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("Wait spinner message update received.");
            WizardPageBusyIndicatorContent = message.Message.Trim();
            return Task.CompletedTask;
        }

        /// <summary>
        /// Only logs the orientation; layout is refreshed through displaySettingsChanged instead.
        /// </summary>
        public Task HandleAsync(ScreenOrientationChangedMessage message, CancellationToken cancellationToken)
        {
            Trace.WriteLine("ORIENTATION:" + Convert.ToString(message.Orientation));
            return Task.CompletedTask;
        }

        public Task HandleAsync(DigiPrintEnableMessage message, CancellationToken cancellationToken)
        {
            if (message.DigiPrintEnable)
            {
                DigiPrintVisibility = Visibility.Visible;
            }
            else
            {
                DigiPrintVisibility = Visibility.Hidden;
            }
            return Task.CompletedTask;
           
        }

        /// <summary>
        /// Events can only be read inside the declaring class, so these getters let subclasses pass
        /// the callbacks to DoCompletionAction.
        /// </summary>
        protected Action GetOnCancel()
        {
            return OnCancel;
        }

        protected Action GetOnFinish()
        {
            return OnFinish;
        }

        #endregion

        #region Private Methods

        /// <summary>
        /// Puts every busy-related property back to its idle value, the same state a not-busy
        /// message produces, then refreshes all bindings.
        /// </summary>
        private void DisableWizardPageBusyIndicator()
        {
            Trace.WriteLine("[WizardShellViewModel][]");
            ActiveItemZIndex = 0;
            WizardPageBusyIndicatorContent = myWizardPageBusyIndicatorContentDefault;
            WizardPageBusyIndicatorVisibility = Visibility.Hidden;
            ContentMaskVisibility = Visibility.Hidden;
            WholeWindowMaskVisibility = Visibility.Hidden;
            BusyIndicatorIsBusy = false;
            this.Refresh();
        }

        /// <summary>
        /// Starts at the scaled default and is replaced by IShrinkDescriptionMessage.
        /// </summary>
        public double DescriptionFontSize
        {
			get { return _descriptionFontSize; }
			set
			{
				 _descriptionFontSize = value;
				 NotifyOfPropertyChange(() => DescriptionFontSize);
			}
           
        }

        #endregion
     
        /// <summary>
        /// Takes the font size from the message as is, with no scaling.
        /// </summary>
        public Task HandleAsync(IShrinkDescriptionMessage message, CancellationToken cancellationToken)
        {
            this.DescriptionFontSize = message.FontSize;
            return Task.CompletedTask;
        }

        /// <summary>
        /// Receives a request to shutdown the complete Application from the sendor class.
        /// </summary>
        public Task HandleAsync(ApplicationShutDownMessage message, CancellationToken cancellationToken)
        {
            // The null-conditional keeps a missing sender from throwing; it logs as empty.
            Trace.WriteLine("[WizardShellViewModel][ApplicationShutDownMessage] - Message Received");
            Trace.WriteLine("[WizardShellViewModel][ApplicationShutDownMessage] - Publisher Type : " + message.Sender?.ToString());
           return Task.CompletedTask;
        }

        /// <summary>
        /// Tries to reinitialise through a calibration model that is disposed afterwards; any
        /// failure is only logged, so the restart goes ahead regardless.
        /// </summary>
        private void ProcessShutDownRequest()
        {
            Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - Valid Publisher, Resuming Shutdown");

            try
            {
                using (var calibrationModel = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ICalibrationModel>())
                    {
                      Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - CalibrationModel.InitialiseRenesas()");
                      calibrationModel.InitialiseRenesas();
                    }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] Exception : " + e.Message);
            }

            Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - Application.Restart()");
            // Windows Forms Restart starts a new instance, and the WPF Shutdown that follows ends
            // this one.
            System.Windows.Forms.Application.Restart();
            Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - Application.Current.Shutdown()");
            System.Windows.Application.Current.Shutdown();
        }

        /// <summary>
        /// Only Suspend acts; resume and status-change notifications are ignored.
        /// </summary>
        private void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Suspend)
            {
                Trace.WriteLine(this.GetType().Name + "recieved suspend message - restarting application");
                System.Windows.Forms.Application.Restart();
                System.Windows.Application.Current.Shutdown();
            }
        }

        /// <summary>
        /// Raised when screen resolution or layout changes; re-reads the screen size and refreshes
        /// every binding.
        /// </summary>
        private void displaySettingsChanged(object sender, EventArgs e)
        {
            this.ScreenSizeRefresh();
            this.Refresh();
        }
    }
}
