/*
 * Hosts one wizard at a time as a Caliburn.Micro conductor. It asks an IWizardDefinition for the
 * next, previous or home page, activates that page, and calls Refresh so the Can* and Description
 * properties, which read straight from the current page, follow it. Most page changes go through
 * ChangePage, where a null page tuple means cancel and close; the error page and SkipToEnd
 * activate a page directly and set currentPageChangedInternally instead. Messages also drive the
 * busy masks, taskbar progress, description font size and DigiPrint button. The constructor
 * registers with EA and two SystemEvents handlers, and TidyUp undoes them before every
 * TryCloseAsync close.
 */
using System;
using System.Diagnostics;
using System.Linq.Expressions;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Threading;
using Caliburn.Micro;
using Microsoft.Win32;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using System.Windows.Shell;
using Fenmerex.WP.Common.Services.Libraries.ScreenOrientationListener.Messages;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

using Fenmerex.WP.Framework.WizardFramework.Libraries.UI.CustomControls;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.Utils;
using System.Windows.Controls.Primitives;
using Fenmerex.WP.Common.XCut.ThreadManager;
using System.Configuration;
using Fenmerex.WP.Themes;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels
{
    public class WizardShellViewModel :
        Conductor<IScreen>,
        IWizardShellViewModel,
        IHasCompletionActions,
        IHandle<CloseWizardMessage>,
        IHandle<AutoAdvanceWizardMessage>,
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
        /// Set only by the WizardGroup constructor. OnInitializeAsync uses it to resolve an
        /// IMenuWizard when no startupWizard was given.
        /// </summary>
        private readonly WizardGroup wizardGroup;
        private readonly IWizardDefinition startupWizard;
        /// <summary>
        /// Captured from whichever thread runs the constructor and exposed unchanged through
        /// UiThreadDispatcher.
        /// </summary>
        private readonly Dispatcher _dispatcher;
        /// <summary>
        /// Replaced by the definition in every tuple ChangePage stores, so a wizard started through
        /// WizardInvokedMessage takes over Next, Previous and Home.
        /// </summary>
        private IWizardDefinition wizardDefinition;
        /// <summary>
        /// The Can* and Description getters read through this without a null check, so they need a
        /// page to be active first.
        /// </summary>
        private IPageViewModel currentPage;
        private bool userConfirmedWizardStart;
        private Window attachedView;
        private double _iHeight = ScreenSize.CurrentScreenHeight();
        private double _iWidth = ScreenSize.CurrentScreenWidth();
        private double _descriptionFontSize = ScreenSize.ScaleFontSize(17d);
        private double taskbarValue;
        /// <summary>
        /// While true, Next validates and updates the model but does not ask the definition for
        /// another page. The error page and SkipToEnd set it; only Cancel clears it.
        /// </summary>
        private bool currentPageChangedInternally;
        private TaskbarItemProgressState taskbarProgressState = TaskbarItemProgressState.None;
        private string myWizardPageBusyIndicatorContent;
        /// <summary>
        /// Localised "please wait" text followed by "...". The busy indicator falls back to it
        /// whenever no busy message text applies.
        /// </summary>
        private string myWizardPageBusyIndicatorContentDefault = String.Format("{0}...", Fenmerex.WP.Resources.Properties.WPResources.PleaseWait);
        private Visibility myWizardPageBusyIndicatorVisibility = Visibility.Hidden;
        private Visibility wholeWindowMaskVisibility = Visibility.Hidden;
        private Visibility contentMaskVisibility = Visibility.Hidden;
        private Visibility digiPrintVisibility = Visibility.Hidden;
        private bool myBusyIndicatorIsBusy;
        private NavigationBar _navBarNavigationBar;

        /// <summary>
        /// Every public constructor chains here, so each shell subscribes to display and power
        /// events and publishes WizardStatusMessage(true). TidyUp reverses all three.
        /// </summary>
        protected WizardShellViewModel()
        {
            _dispatcher = Dispatcher.CurrentDispatcher;
            myWizardPageBusyIndicatorContent = myWizardPageBusyIndicatorContentDefault;
            SystemEvents.DisplaySettingsChanged += displaySettingsChanged;

            EA.Subscribe(this);
            // Because this starts true, ChangePage stores and shows pages from the first call
            // onward.
            userConfirmedWizardStart = true;
            EA.Publish(new WizardStatusMessage(true));

            //subscribe to suspend/ sleep messages to restart the app.
            SystemEvents.PowerModeChanged += PowerModeChanged;
        }

        /// <summary>
        /// A wizard passed here is used directly by OnInitializeAsync; wizardGroup stays null.
        /// </summary>
        public WizardShellViewModel(IWizardDefinition wizard): this()
        {
            startupWizard = wizard;
            System.Diagnostics.Trace.WriteLine("WizardShellViewModel constructor entered." + wizard );
            System.Diagnostics.Trace.WriteLine("---> WizardShellViewModel : Running on thread id = " + Thread.CurrentThread.ManagedThreadId);
        }

        public WizardShellViewModel(WizardGroup wizardGroup)
            : this()
        {
            this.wizardGroup = wizardGroup;
        }

        public event Action OnFinish;
        public event Action OnCancel;

        /// <summary>
        /// Re-read by bindings after each Refresh, so they always reflect the page most recently
        /// activated.
        /// </summary>
        public bool CanNext { get { return currentPage.CanNext; } }
        public bool CanPrevious { get { return currentPage.CanPrevious; } }
        public bool CanFinish { get { return currentPage.CanFinish; } }
        public bool CanCancel { get { return currentPage.CanCancel; } }
        public bool CanHelp { get { return currentPage.CanHelp; } }
        public bool CanDigiPrint { get { return currentPage.CanDigiPrint; } }

        public bool CanNavigate { get { return currentPage.CanNavigate; } }
        public string Description { get { return currentPage.Description; } }   

        public double TaskbarValue
        {
            get
            {
                return taskbarValue;
            }
            set
            {
                taskbarValue = value;
                NotifyOfPropertyChange(() => TaskbarValue);
            }
        }
        public TaskbarItemProgressState TaskbarProgressState
        {
            get
            {
                return taskbarProgressState;
            }
            set
            {
                taskbarProgressState = value;
                NotifyOfPropertyChange(() => TaskbarProgressState);
            }
        }

        private int _activeItemZIndex;
        /// <summary>
        /// Written by WizardContentBusyIndicatorMessage and reset to 0 when the busy indicator is
        /// cleared after an error.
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
            get
            {
                return myWizardPageBusyIndicatorVisibility;
            }
            set
            {
                myWizardPageBusyIndicatorVisibility = value;
                NotifyOfPropertyChange(() => WizardPageBusyIndicatorVisibility);
            }
        }

        public Visibility ContentMaskVisibility
        {
            get
            {
                return contentMaskVisibility;
            }
            set
            {
                contentMaskVisibility = value;
                NotifyOfPropertyChange(() => ContentMaskVisibility);
            }
        }

        public Visibility WholeWindowMaskVisibility
        {
            get
            {
                return wholeWindowMaskVisibility;
            }
            set
            {
                wholeWindowMaskVisibility = value;
                NotifyOfPropertyChange(() => WholeWindowMaskVisibility);
            }
        }

        public Visibility DigiPrintVisibility
        {
            get
            {
                return digiPrintVisibility;
            }
            set
            {
                digiPrintVisibility = value;
                NotifyOfPropertyChange(() => DigiPrintVisibility);
            }
        }

        public string WizardPageBusyIndicatorContent
        {
            get
            {
                return myWizardPageBusyIndicatorContent;
            }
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
        /// Starts from CurrentScreenHeight, but ScreenSizeRefresh later replaces it with
        /// GetScreenWorkingAreaHeight.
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

        public Dispatcher UiThreadDispatcher
        {	// normally use this to send reports from your worker thread
            //to the UI thread
            get { return _dispatcher; }
        }

        /// <summary>
        /// Central page switch. A tuple stores its definition and page as current, then the page
        /// gets this shell as Parent, is populated and activated, and all bindings are raised
        /// again.
        /// </summary>
        void ChangePage(Tuple<IWizardDefinition, IPageViewModel> context)
        {
            // A null tuple from Next, Previous, Home or an invoked wizard ends the wizard: the
            // cancel message is published, OnCancel runs, the shell is tidied up and closed.
            if (context == null)
            {
                EA.Publish(new WizardCancelledMessage());
                DoCompletionAction(OnCancel);
            }
            else
            {
                context.Do((definition, page) =>
                {
                    if (!userConfirmedWizardStart)
                        return;

                    wizardDefinition = definition;
                    currentPage = page;
                });

                // With the flag false, the first tuple is dropped and only the flag flips; later
                // calls go through the else branch.
                if (!userConfirmedWizardStart)
                {
                    userConfirmedWizardStart = true;
                }
                else
                {
                    currentPage.Parent = this;
                    currentPage.Populate();

                    ActivateItemAsync(currentPage);
                    ScreenSizeRefresh();
                    // Raises change notification for every property, so CanNext, Description and
                    // the rest re-read from the new page.
                    Refresh();
                }
            }
        }

        protected void ScreenSizeRefresh()
        {
            VMWidth = ScreenSize.CurrentScreenWidth();
            VMHeight = ScreenSize.GetScreenWorkingAreaHeight();
        }

        protected override Task OnInitializeAsync(CancellationToken cancellationToken)
        {
            // Starts from startupWizard if given; otherwise an IMenuWizard is resolved with the
            // group as the "wizardGroup" argument. Its first Next tuple is shown at once, and a
            // null tuple closes the shell immediately.
            wizardDefinition = startupWizard ?? IoC.Get<IMenuWizard>("wizardGroup", wizardGroup);
            ChangePage(wizardDefinition.Next());
            return Task.CompletedTask;
        }

        protected override void OnViewLoaded(object view)
        {
            // Only a Window view is kept; other view types leave attachedView unchanged.
            if (view is Window)
                attachedView = (Window)view;
        }

        /// <summary>
        /// Runs on every close path that goes through DoCompletionAction or CloseWizardMessage.
        /// </summary>
        void TidyUp()
        {
            // Clearing the events stops a later close from running the same completion callbacks
            // again.
            OnCancel = null;
            OnFinish = null;

            TaskbarProgressState = TaskbarItemProgressState.None;
            // SystemEvents are static, so these handlers must be removed or the shell keeps
            // reacting to display and power changes after closing.
            SystemEvents.DisplaySettingsChanged -= displaySettingsChanged;
            SystemEvents.PowerModeChanged -= PowerModeChanged;
            EA.Unsubscribe(this);
            EA.Publish(new WizardStatusMessage(false));
        }

        /// <summary>
        /// The finally block means the shell still closes when the callback or TidyUp throws.
        /// </summary>
        protected void DoCompletionAction(Action action)
        {
            try
            {
                DoCompletionActionCore(action);
            }
            finally
            {
                TryCloseAsync();
            }
        }

        /// <summary>
        /// Passes the result to TryCloseAsync, which DialogWizardShellViewModel uses to report
        /// false for Cancel and true for Finish.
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
        /// TidyUp runs in finally, so it happens on a null action, after a skipped action, and
        /// after a throwing one.
        /// </summary>
        void DoCompletionActionCore(Action action)
        {
            try
            {
                if (action == null)
                    return;
                    
                // While the error page is showing, the OnCancel or OnFinish callback is skipped,
                // but tidy-up and closing still happen.
                if (!(currentPage is PageAnExceptionHasOccurredViewModel))
                    action();
            }
            finally
            {
                TidyUp();
            }
        }

        /// <summary>
        /// The page can veto cancelling by returning false. Otherwise all ThreadManager threads are
        /// cancelled and the wizard goes to its Home(false) page.
        /// </summary>
        public virtual void Cancel()
        {
            if (!currentPage.Cancel())
                return;

            ThreadManager.Instance.CancelAllThreads();
            // Clearing the flag here lets Next ask the definition for pages again after an error
            // page or SkipToEnd.
            currentPageChangedInternally = false;
            // If Home returns null, ChangePage takes its cancel-and-close path.
            ChangePage(wizardDefinition.Home(false, EnumWizardHomeChainAction.None));
        }

        /// <summary>
        /// Publishes a HelpRequestMessage with the page bookmark and description, the definition's
        /// help section, and tacho details that are filled in only for one EventSourceName value.
        /// </summary>
        public virtual void Help()
        {
            Trace.WriteLine("[WizardShellViewModel]Help() - Loading help PDF for HelpBookMark=" + currentPage.HelpBookmark +
                            "\nPage Description=" + currentPage.Description);

            // Sent unchanged when the app name does not match or GetTachoTypeFromDB returns null;
            // _tachoNameId then stays empty.
            EnumSupportedTachographModel _enumTachographID = (EnumSupportedTachographModel)(-1);
            string _tachoNameId = string.Empty;
            string _appName = string.Empty;
            _appName = ConfigurationManager.AppSettings["EventSourceName"];
            Trace.WriteLine("Current application=" + _appName);
            if (_appName == "OPTIMO MKIIIProgrammer")
            {
                ITachoDataProvider _tachoDataProvider;
                _tachoDataProvider = IoC.Get<ITachoDataProvider>();
                ITachoType _tachtype;
                _tachtype = _tachoDataProvider.GetTachoTypeFromDB();
                if (_tachtype != null)
                {
                    _enumTachographID = _tachtype.TachoId;
                    _tachoNameId = _tachtype.TachoNameId;
                }
                Trace.WriteLine("TachoId=" + _enumTachographID);
            }
            EA.Publish(new HelpRequestMessage
                           ( currentPage.HelpBookmark ,
                            currentPage.Description ,
                            _enumTachographID,
                            _tachoNameId,
                            wizardDefinition.HelpFileSection )
                        );
        }

        /// <summary>
        /// Publishes WizardFinishedMessage before running OnFinish and closing. This class also
        /// implements IHandle&lt;WizardFinishedMessage&gt;, shown below.
        /// </summary>
        public virtual void Finish()
        {
            EA.Publish(new WizardFinishedMessage());
            DoCompletionAction(OnFinish);
        }

        public virtual void DigiPrint() {
            EA.Publish(new DigiPrintPressedMessage());
        }

        /// <summary>
        /// Order matters: move-forward check, Validate and UpdateModel all run before any page
        /// change, so a page that fails either check keeps its data and stays shown.
        /// </summary>
        public void Next()
        {
            if (currentPage == null)
                return;

            if (!currentPage.CanWizardMoveForward())
                return;

            if (!currentPage.Validate())
                return;

            currentPage.UpdateModel();

            if (!currentPageChangedInternally)
            {
                ChangePage(wizardDefinition.Next());
                currentPageChangedInternally = false;
            }

            // Runs on whatever page is current after the step. After a normal step that is the new
            // page; with the flag set it is the same page again.
            currentPage.InitialisationAction();
        }

        /// <summary>
        /// Unlike Next, this only asks CanWizardMoveBackwards. The page is neither validated nor
        /// asked to update its model.
        /// </summary>
        public void Previous()
        {
            if (currentPage == null)
                return;

            if (!currentPage.CanWizardMoveBackwards())
                return;

            ChangePage(wizardDefinition.Previous());
        }

        /// <summary>
        /// Each HandleAsync runs its Handle overload synchronously and returns a completed task.
        /// </summary>
        public Task HandleAsync(CloseWizardMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// Closes without running OnCancel or OnFinish.
        /// </summary>
        public void Handle(CloseWizardMessage message)
        {
            TidyUp();
            TryCloseAsync();
        }

        public Task HandleAsync(WizardFinishedMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// Ignored unless the current page allows finishing. Otherwise running threads are
        /// cancelled and the wizard goes to Home(true).
        /// </summary>
        public void Handle(WizardFinishedMessage message)
        {
            if (!(CanFinish))
                return;
            
            ThreadManager.Instance.CancelAllThreads();
            ChangePage(wizardDefinition.Home(true, EnumWizardHomeChainAction.None));
        }

        public Task HandleAsync(AutoAdvanceWizardMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        public void Handle(AutoAdvanceWizardMessage message)
        {
            if (CanNext)
                Next();
        }

        public Task HandleAsync(AutoPreviousWizardMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// AllowForcedNavigationFromType lets one page type request a step back even when
        /// CanPrevious is false. Previous still checks CanWizardMoveBackwards.
        /// </summary>
        public void Handle(AutoPreviousWizardMessage message)
        {
            if (CanPrevious || currentPage.GetType() == message.AllowForcedNavigationFromType)
                Previous();
        }

        public Task HandleAsync(WizardInvokedMessage invokedMessage, CancellationToken cancellationToken) { Handle(invokedMessage); return Task.CompletedTask; }

        /// <summary>
        /// The current page must validate before the invoked wizard's tuple replaces it. A null
        /// tuple cancels and closes the shell.
        /// </summary>
        public void Handle(WizardInvokedMessage invokedMessage)
        {
            if (currentPage.Validate())
                ChangePage(invokedMessage.Wizard);
        }

        public Task HandleAsync(IDisplayExceptionToUserMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// The current page's OnError can return false to keep the error itself. Otherwise busy
        /// masks are cleared, the message is marked handled, and an error page replaces the current
        /// page.
        /// </summary>
        public void Handle(IDisplayExceptionToUserMessage message)
        {
            Trace.WriteLine("---> WizardShellViewModel : Handle(IDisplayExceptionToUserMessage message) Running on thread id = " + Thread.CurrentThread.ManagedThreadId);

            if (currentPage != null)
            {
                if (!currentPage.OnError())
                    return;
            }
            else
            {
                // With no page to show the error on, the application exits with code -1.
                Application.Current.Shutdown(-1);
                return;
            }
            DisableWizardPageBusyIndicator();

            message.Handled = true;

            // The definition is left unchanged, so a later Cancel still returns to the same
            // wizard's Home page.
            currentPage = new PageAnExceptionHasOccurredViewModel(message)
            {
                Parent = this
            };

            // Stops Next from leaving the error page through the definition until Cancel clears
            // the flag.
            currentPageChangedInternally = true;
            ActivateItemAsync(currentPage);
            Refresh();
        }

        public Task HandleAsync(IForceRenesasResetMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// Asks the resolved IAllocationManager to free the COM port, naming this shell type and
        /// the DisplayComPortsDialog reason.
        /// </summary>
        public void Handle(IForceRenesasResetMessage message)
        {
            Trace.WriteLine("---> WizardShellViewModel : Handle(IForceRenesasResetMessage message) Running on thread id = " + Thread.CurrentThread.ManagedThreadId);
            IAllocationManager allocationManager = IoC.Get<IAllocationManager>();
            allocationManager.EnsureComPortIsFree(this.GetType(), ComPortForceReleaseReason.DisplayComPortsDialog);
        }

        public Task HandleAsync(TaskBarMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        public void Handle(TaskBarMessage message)
        {
            TaskbarProgressState = message.ProgressState;
            TaskbarValue = message.Value;
        }

        public Task HandleAsync(SkipToEndMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// Re-activates the current page and sets the flag, so later Next calls stay on this page
        /// until Cancel.
        /// </summary>
        public void Handle(SkipToEndMessage message)
        {
            currentPageChangedInternally = true;
            ActivateItemAsync(currentPage);
            Refresh();
        }

        public Task HandleAsync(WizardContentBusyIndicatorMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// Example: IsBusy true with IsWholeWindowBusy false shows the indicator and content mask.
        /// IsWholeWindowBusy true shows the whole-window mask instead, even when IsBusy is false.
        /// </summary>
        public void Handle(WizardContentBusyIndicatorMessage message)
        {
            ActiveItemZIndex = message.ActiveItemZIndex;
            BusyIndicatorIsBusy = message.IsBusy;
            // Custom text is used only while busy and non-null, trimmed; every other case restores
            // the default text.
            WizardPageBusyIndicatorContent = message.Message != null && message.IsBusy ? message.Message.Trim() : myWizardPageBusyIndicatorContentDefault;
            WizardPageBusyIndicatorVisibility = message.IsBusy? Visibility.Visible : Visibility.Hidden;
            ContentMaskVisibility = message.IsWholeWindowBusy ? Visibility.Hidden : message.IsBusy ? Visibility.Visible : Visibility.Hidden;            
            WholeWindowMaskVisibility = message.IsWholeWindowBusy? Visibility.Visible : Visibility.Hidden;

            Refresh();
        }

        public Task HandleAsync(WizardContentBusyIndicatorUpdateMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        public void Handle(WizardContentBusyIndicatorUpdateMessage message)
        {
            Trace.WriteLine("Wait spinner message update received.");
            // Unlike the full busy message, there is no null check here, so Message must be
            // non-null.
            WizardPageBusyIndicatorContent = message.Message.Trim();
        }

        public Task HandleAsync(ScreenOrientationChangedMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        public void Handle(ScreenOrientationChangedMessage message)
        {
            // Only traced; layout is refreshed by displaySettingsChanged instead.
            Trace.WriteLine("ORIENTATION:" + Convert.ToString(message.Orientation));  
        }

        public Task HandleAsync(DigiPrintEnableMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        public void Handle(DigiPrintEnableMessage message)
        {
            if (message.DigiPrintEnable)
            {
                DigiPrintVisibility = Visibility.Visible;
            }
            else
            {
                DigiPrintVisibility = Visibility.Hidden;
            }
        }

        /// <summary>
        /// Derived classes cannot read a base class's field-like event, so these getters hand
        /// OnCancel and OnFinish to overrides.
        /// </summary>
        protected Action GetOnCancel()
        {
            return OnCancel;
        }

        protected Action GetOnFinish()
        {
            return OnFinish;
        }

        /// <summary>
        /// Same end state as a busy message with IsBusy and IsWholeWindowBusy false, plus z-index
        /// reset to 0.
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
            Refresh();
        }

        /// <summary>
        /// Starts at ScaleFontSize(17) and is then set only by IShrinkDescriptionMessage.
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

        public Task HandleAsync(IShrinkDescriptionMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        public void Handle(IShrinkDescriptionMessage message)
        {
            DescriptionFontSize = message.FontSize;
        }

        public Task HandleAsync(ApplicationShutDownMessage message, CancellationToken cancellationToken) { Handle(message); return Task.CompletedTask; }

        /// <summary>
        /// Only traces the message and its sender; nothing is shut down here.
        /// </summary>
        public void Handle(ApplicationShutDownMessage message)
        {
            Trace.WriteLine("[WizardShellViewModel][ApplicationShutDownMessage] - Message Received");
            Trace.WriteLine("[WizardShellViewModel][ApplicationShutDownMessage] - Publisher Type : " + message.Sender);
        }


        private void ProcessShutDownRequest()
        {
            Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - Valid Publisher, Resuming Shutdown");
            try
            {
                // The model is disposed by the using block, and any exception is only traced, so
                // the restart below still runs.
                using (ICalibrationModel _calibrationModel = IoC.Get<ICalibrationModel>())
                {
                    Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - CalibrationModel.InitialiseRenesas()");
                    _calibrationModel.InitialiseRenesas();
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] Exception : " + e.Message);
            }

            Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - Application.Restart()");
            // Windows Forms Restart starts a new instance; the WPF Shutdown after it ends this
            // one.
            System.Windows.Forms.Application.Restart();
            Trace.WriteLine("[WizardShellViewModel][ProcessShutDownRequest] - Application.Current.Shutdown()");
            Application.Current.Shutdown();
        }

        /// <summary>
        /// Only Suspend triggers the restart; resume and other power modes are ignored.
        /// </summary>
        private void PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Suspend)
            {
                Trace.WriteLine(GetType().Name + "recieved suspend message - restarting application");
                System.Windows.Forms.Application.Restart();
                Application.Current.Shutdown();
            }
        }
        /// <summary>
        /// Re-reads screen width and working-area height, then refreshes all bindings.
        /// </summary>
        private void displaySettingsChanged(object sender, EventArgs e)
        {
            ScreenSizeRefresh();
            Refresh();
        }
    }
}
