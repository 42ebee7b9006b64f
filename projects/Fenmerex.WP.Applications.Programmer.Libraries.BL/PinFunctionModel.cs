/*
 * Checks whether a workshop card is in the tachograph and verifies the PIN through the
 * pin-function data provider. Construction runs one blocking card check. A later
 * StartAutoCardCheck with more than one second starts a background loop that polls the card about
 * once a second. Alongside it, a timer publishes the elapsed seconds and cancels the loop once the
 * duration has passed. A request made while a check is running is stored in the shared
 * CardDetectionStatus, and AfterCardCheck starts it when the running loop ends. The caller, the
 * check task and the timer callback all share that status object, and most updates to it are made
 * under a lock on it.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.ThreadingTpl;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
	public class PinFunctionModel : DisposableObject, IPinFunctionModel
	{
		#region Local variables

        private readonly IPinFunctionDataProvider _pinFunctionDataProvider;
        private readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Read once in the constructor. CheckCardInserted compares it with "SE5000_Connekt" to
        /// choose how to query, and passes it to the provider.
        /// </summary>
        private readonly string _tachoNameId;

	    private readonly ThreadTaskFactory _tplThreadTaskFactory;
	    /// <summary>
	    /// The current or last card check task. DoCardCheck also waits on it between polls, and
	    /// AfterCardCheck reads its completion state for logging.
	    /// </summary>
	    private Task _cardCheckTask;
	    /// <summary>
	    /// A new source is made for each started check, so Cancel calls elsewhere reach only the
	    /// latest task's token.
	    /// </summary>
	    private CancellationTokenSource _cardCheckCts;
	    private CancellationToken _cardCheckCToken;
        /// <summary>
        /// Set just before each cancel. Continue is used for a found workshop card, a timeout or
        /// disposal. CleanUpWork is used for a wrong card or a single check with no card. The
        /// task's second delegate cancels comms unless the value is Continue.
        /// </summary>
        private Common.XCut.Enum.ThreadCancellationAction _cardCheckThreadCancelAction;

        private Timer _timer;
        private DateTime _startTime;
        /// <summary>
        /// Recomputed from the wall clock on each tick rather than counted, so a late tick does not
        /// make the value drift.
        /// </summary>
        private int _secondsPassed;

        private ITachographInformation _tachographInformation;
        
        /// <summary>
        /// Set only after the constructor's one-second check, so StartAutoCardCheck refuses
        /// durations over one second until BackgroundInit has returned.
        /// </summary>
        private bool _initialised;

	    /// <summary>
	    /// Holds the last single-check result plus a one-slot queue for a check requested while
	    /// another is running.
	    /// </summary>
	    private readonly CardDetectionStatus _cardDetectedStatus;

	    #endregion
	    #region Construction and Initialisation

        /// <summary>
        /// The pin-function provider and the task factory come from the IoC container; the other
        /// two come in as arguments. BackgroundInit blocks until the first card check finishes, so
        /// construction waits on tacho comms.
        /// </summary>
        public PinFunctionModel(ITachoDataProvider tachoDataProvider, ITachographInformationModel tachographInformationmodel)
		{
            System.Diagnostics.Trace.WriteLine("PinFunctionModel constructor running on thread id = " + Thread.CurrentThread.ManagedThreadId);
			// CheckCardInserted later parses the 14th character of this snapshot's ECU hardware
			// number for tachos other than SE5000_Connekt. That string must therefore hold a digit
			// at that position.
			_tachographInformation = tachographInformationmodel.ReturnTachographInformation();
            _tplThreadTaskFactory = IoC.Get<ThreadTaskFactory>();
            _pinFunctionDataProvider = IoC.Get<IPinFunctionDataProvider>();
            _tachoDataProvider = tachoDataProvider;
            _tachoNameId = tachoDataProvider.GetTachoTypeFromDB().TachoNameId;
            _cardDetectedStatus = new CardDetectionStatus();
            BackgroundInit();
		}

        /// <summary>
        /// Opens the queue gate and runs a one-second check, which StartAutoCardCheck waits on.
        /// _initialised is set only afterwards, so longer timed checks are refused until this first
        /// check has returned.
        /// </summary>
        public void BackgroundInit()
        {
            System.Diagnostics.Trace.WriteLine("---> PinFunctionModel.BackgroundInit() - Pre Wizard first page load card check started at: " + DateTime.Now.ToUniversalTime());
            // Without this, StartAutoCardCheck would only queue the request instead of starting
            // the check.
            _cardDetectedStatus.QueuedTaskCanProceed = true;
            StartAutoCardCheck(1);
            _initialised = true;
            System.Diagnostics.Trace.WriteLine("---> PinFunctionModel.BackgroundInit() - Pre Wizard first page load card check completed at: " + DateTime.Now.ToUniversalTime());
        }
        #endregion
        #region Public Properties

	    /// <summary>
	    /// Reflects the most recent single-run check (duration 1), including the one run during
	    /// construction. Timed checks report a workshop card by message instead and leave this
	    /// unchanged.
	    /// </summary>
	    public bool WorkshopCardDetected
	    {
	        get { return _cardDetectedStatus.IsWorkshopCard; }
	    }

        #endregion

        #region Methods

		/// <summary>
		/// Returns true only for DLX, DigiPlus, S5 and ProActiv. The tacho type is re-read from the
		/// data provider on each call.
		/// </summary>
		public bool ValidateTachoType()
		{
			var validTacho = false;
		    ITachoType tachoType = _tachoDataProvider.GetTachoTypeFromDB();
			if(tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.DLX || 
                tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.DigiPlus ||
                tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.S5 || 
                tachoType.TachoId == Common.XCut.Enum.EnumSupportedTachographModel.ProActiv)
			{
				validTacho = true;
			}
			return validTacho;
		}

		/// <summary>
		/// Whatever the verification result, the countdown timer is disposed afterwards, so it
		/// stops publishing elapsed seconds.
		/// </summary>
		public bool VerifyPin(string pinNumber)
		{
            System.Diagnostics.Trace.WriteLine("--> PinFunctionModel.VerifyPin() - Entered.");
			var verifyResult = _pinFunctionDataProvider.VerifyPin(pinNumber);
			DisposeOfTimer();
			return verifyResult;
		}

		public void CancelComms()
		{
            if (_pinFunctionDataProvider != null)
		    {
                // Takes the provider lock so a cancel does not interleave with a CheckCardInserted
                // query, which holds the same lock.
                lock (_pinFunctionDataProvider)
                {
                    _pinFunctionDataProvider.CancelComms();
                }
		    }
		}
        public void StopVerifyPin()
		{
			_pinFunctionDataProvider.StopVerifyPin();
		}
        /// <summary>
        /// Durations over one second start the countdown timer first and need BackgroundInit to
        /// have run. Durations of one or less run a blocking check with no timer. If a loop is
        /// already running the request is only stored, and a second stored request before
        /// AfterCardCheck runs replaces the first.
        /// </summary>
        public void StartAutoCardCheck(int durationInSeconds)
	    {
	        System.Diagnostics.Trace.WriteLine("--> PinFunctionModel.StartAutoCardCheck() : entered.");
            if (durationInSeconds > 1 && _initialised)
            {
                StartTimer(durationInSeconds);
            }
            else if (durationInSeconds > 1)
            {
                throw
                    new SyleliaException(
                        "PinFunctionModel.BackgroundInit() has not been called, not correctly initialised.",
                        EnumErrorCode.Communication_Failure,
                        new SyleliaAppExtendedExceptionInfo
                        {
                            SupportingData = "durationInSeconds = " + durationInSeconds,
                            TachoType = _tachoDataProvider.GetTachoTypeFromDB().TachoId
                        });
            }

            // first check if this queued task can start
	        if (_cardDetectedStatus.QueuedTaskCanProceed)
	        {
	            // A fresh source per task, so cancelling an older loop cannot stop this one.
	            // CheckCardInserted cancels this one through _cardCheckCts.
	            _cardCheckCts = new CancellationTokenSource();
	            _cardCheckCToken = _cardCheckCts.Token;

	            // The first delegate runs the polling loop. The second logs an exception end and,
	            // unless the recorded cancel action is Continue, cancels provider comms.
	            _cardCheckTask = _tplThreadTaskFactory.StartNew(
	                () =>
	                    {
	                        // AfterCardCheck also runs when DoCardCheck throws on cancellation,
	                        // so a queued check can start after any loop ends.
	                        try
	                        {
	                            DoCardCheck(durationInSeconds, _cardCheckCToken);
	                        }
	                        finally
	                        {
	                            AfterCardCheck();
	                        }
	                    }, _cardCheckCToken,
	                () =>
	                    {
	                        Trace.WriteLine("CardCheck task completed with one or more exceptions.");
	                        if (_cardCheckThreadCancelAction != Common.XCut.Enum.ThreadCancellationAction.Continue)
	                        {
	                            Trace.WriteLine("Task cleanup required, cancelling comms.");
	                            lock (_pinFunctionDataProvider)
	                            {
	                                CancelComms();
	                            }
	                        }
	                    }
	                );

	            // A single check blocks the caller until the task ends, so whatever
	            // CheckCardInserted recorded is in place when this returns.
	            if (durationInSeconds <= 1)
	            {
	                System.Diagnostics.Trace.WriteLine("--> PinFunctionModel waiting for first card check result.");
	                try
	                {
	                    System.Diagnostics.Trace.WriteLine("-->Card Check Task wait started at " +
                                                           DateTime.Now.ToLongTimeString());
	                    _cardCheckTask.Wait();
	                    System.Diagnostics.Trace.WriteLine("-->Card Check Task wait completed at " +
                                                           DateTime.Now.ToLongTimeString());
	                }
	                catch (AggregateException)
	                {
	                    // A cancelled task with no fault returns quietly. Any other end state is
	                    // only logged and the method carries on, so the exception does not reach
	                    // the caller.
	                    if (_cardCheckTask.IsCanceled && !_cardCheckTask.IsFaulted)
	                    {
	                        System.Diagnostics.Trace.WriteLine("Card Check Task cancelled with no unhandled exceptions.");
	                        return;
	                    }
	                    System.Diagnostics.Trace.WriteLine("Card check task exited with an unexpeted state: " +
	                                                       _cardCheckTask.Status);
	                }
	            }
	        }
	        else
	        {
                // A check is already running, so the duration is stored for AfterCardCheck. For
                // example, a 60-second request made during the startup check runs, with its timer,
                // once that check ends.
                lock (_cardDetectedStatus)
                {
                    _cardDetectedStatus.QueuedTaskDurationInSeconds = durationInSeconds;
                }
	        }

	        if (durationInSeconds <= 1)
	        {
                Trace.WriteLine("--> PinFunctionModel.StartAutoCardCheck() : single check try, task now running.");
	        }
	    }

	    /// <summary>
	    /// Closes the queue gate and clears the queued duration before polling, so requests made
	    /// until AfterCardCheck runs are queued. A duration of N over one gives N+1 polls; 30 gives
	    /// 31 polls about a second apart. A duration of 1 gives one single-run poll with no pause,
	    /// and 0 gives one poll not treated as a single run. Cancellation is checked before each
	    /// poll and ends the loop by throwing OperationCanceledException.
	    /// </summary>
	    private void DoCardCheck(int durationInSeconds, CancellationToken ct)
	    {
            lock (_cardDetectedStatus)
            {
                _cardDetectedStatus.QueuedTaskCanProceed = false;
                _cardDetectedStatus.QueuedTaskDurationInSeconds = 0;
            }

	        if (ct.IsCancellationRequested)
	        {
	            Trace.WriteLine("Card check cancelled before task started.");
                ct.ThrowIfCancellationRequested();
	        }

            var numChecks = durationInSeconds;
	        for (var i = 0; i < numChecks + (numChecks == 1 ? 0 : 1); i++)
	        {
	            if (ct.IsCancellationRequested)
	            {
	                Trace.WriteLine("CheckCardInserted task cancelled.");
	                ct.ThrowIfCancellationRequested();
	            }
                System.Diagnostics.Trace.WriteLine("CheckCardInserted() at " + DateTime.Now.ToLongTimeString());
                // A provider being disposed ends the loop normally rather than by cancellation;
                // AfterCardCheck still runs through the task's finally.
                if (!_pinFunctionDataProvider.Disposing)
                {
                    CheckCardInserted(numChecks == 1);
                }
                else
                {
                    Trace.WriteLine("PinFunctionModel::DoCardCheck : Exiting check loop as PinFunctionDataProvider is being disposed of due to exception or timeout.");
                    return;
                }
                // This waits on the task that is running this loop, which cannot finish meanwhile.
                // The call therefore pauses about one second between timed polls and not at all
                // for single ones.
                _cardCheckTask.Wait(numChecks > 1 ? 1000 : 0);
	        }
	    }

	    /// <summary>
	    /// Runs from the task's finally whether the loop ended normally, by cancellation or by an
	    /// exception. It stops the timer, reopens the queue gate, then starts any queued duration.
	    /// That queued start runs on this task's thread, and for a duration of one or less it
	    /// blocks here until that check ends.
	    /// </summary>
	    private void AfterCardCheck()
	    {
            DisposeOfTimer();
	        System.Diagnostics.Trace.WriteLine("--> PinFunctionModel.AfterCardCheck() : cardCheckTask completed, thread completion status = " + _cardCheckTask.IsCompleted.ToString(CultureInfo.InvariantCulture));
	        lock (_cardDetectedStatus)
	        {
	            _cardDetectedStatus.QueuedTaskCanProceed = true;
	        }

	        if (_cardDetectedStatus.QueuedTaskDurationInSeconds > 0)
	        {
	            Trace.WriteLine("Queued task for timed card check found, starting now...");
                lock (_cardDetectedStatus)
                {
	                // StartAutoCardCheck makes a new task and token source, replacing
	                // _cardCheckTask and _cardCheckCts.
	                StartAutoCardCheck(_cardDetectedStatus.QueuedTaskDurationInSeconds);
                }
	        }
	    }

	    /// <summary>
	    /// Queries the inserted card type under the provider lock and acts on it. A workshop card
	    /// stops the loop and timer, then is reported by flag for single runs or by
	    /// TachoWorkshopCardDetectedMessage for timed ones. A wrong card stops everything and
	    /// throws. No card ends only single runs, so timed polls go on until the timer cancels
	    /// them; other card types change nothing.
	    /// </summary>
	    private void CheckCardInserted(bool isSingleRunCheck)
        {
            System.Diagnostics.Trace.WriteLine("---> CheckCardInserted at " + DateTime.Now.ToLongTimeString());

            if (isSingleRunCheck)
                Trace.WriteLine("This is a single run check.");

            TachoInsertedCardType cardType;

            // While the provider flags a query as in progress, this poll is skipped and nothing is
            // recorded. The flag is cleared after each query made here.
            if (!_pinFunctionDataProvider.CheckCardInsertedInProgress)
            {
                lock (_pinFunctionDataProvider)
                {
                    // SE5000_Connekt tachos are queried directly; other tachos first have their
                    // ECU hardware number checked.
                    if (_tachoNameId == "SE5000_Connekt")
                    {
                        cardType = _pinFunctionDataProvider.CheckCardInserted(Common.XCut.Enum.TachoInsertedCardType.WorkshopCard, _tachoNameId);
                    }
                    else
                    {
                        // Parses the single character at index 13. A shorter string or a non-digit
                        // there throws, which faults the task. On a DLX a digit below 7 means a
                        // workshop card is assumed without a query: digit 5 gives WorkshopCard,
                        // while digit 8 queries the tacho.
                        var ecuHardwareNumberFromTacho = int.Parse(_tachographInformation.SystemSupplierEcuHardwareNumber.Substring(13, 1));

                        if ((ecuHardwareNumberFromTacho < 7) && _tachoDataProvider.GetTachoTypeFromDB().TachoId == Common.XCut.Enum.EnumSupportedTachographModel.DLX)
                        {
                            cardType = Common.XCut.Enum.TachoInsertedCardType.WorkshopCard;
                        }
                        else
                        {
                            cardType = _pinFunctionDataProvider.CheckCardInserted(Common.XCut.Enum.TachoInsertedCardType.WorkshopCard, _tachoNameId);
                        }
                    }
                    _pinFunctionDataProvider.CheckCardInsertedInProgress = false;
                }
            }
            else
            {
                Trace.WriteLine("CheckCardInserted already in progress, skipping check.");
                return;
            }

            switch (cardType)
            {
                case TachoInsertedCardType.WorkshopCard:
                    System.Diagnostics.Trace.WriteLine("---> WorkshopCard detected, cancelling check task. " + DateTime.Now.ToLongTimeString());
                    if (_cardCheckCts != null)
                    {
                        // Continue marks a successful find, so the task's second delegate does not
                        // cancel comms.
                        _cardCheckThreadCancelAction = Common.XCut.Enum.ThreadCancellationAction.Continue;
                        _cardCheckCts.Cancel();
                    }
                    
                    DisposeOfTimer();

                    if (isSingleRunCheck)
                    {
                        Trace.WriteLine("--> PinFunctionModel.CheckCardInserted() : WorkshopCard detected, this is a single check run so set workshop card detected flag.");
                        lock (_cardDetectedStatus)
                        {
                            _cardDetectedStatus.IsWorkshopCard = true;
                        }
                    }
                    else
                    {
                        EA.Publish(new Messages.TachoWorkshopCardDetectedMessage());
                    }
                    break;
                // The throw leaves DoCardCheck and faults the task. With CleanUpWork recorded, the
                // task's second delegate cancels comms.
                case TachoInsertedCardType.IncorrectCardType:
                    Trace.WriteLine("--> PinFunctionModel.CheckCardInserted() : IncorrectCardTypeInTacho, cancelling task, timer and throwing SyleliaException.");
                    if (_cardCheckCts != null)
                    {
                        _cardCheckThreadCancelAction = Common.XCut.Enum.ThreadCancellationAction.CleanUpWork;
                        _cardCheckCts.Cancel();
                    }

                    DisposeOfTimer();

                    throw
                        new SyleliaException(
                            "The card inserted in the tachograph was the wrong type",
                            EnumErrorCode.Inserted_Card_Incorrect_Type,
                            new SyleliaAppExtendedExceptionInfo
                            {
                                TachoType = _tachoDataProvider.GetTachoTypeFromDB().TachoId,
                                SupportingData = "Inserted card type = " + cardType
                            });
                // No card on a single run cancels the token and records false, but only when a
                // token source exists. Timed runs ignore an empty slot and poll again.
                case TachoInsertedCardType.NoCardInserted:
                    if (isSingleRunCheck)
                    {
                        Trace.WriteLine("--> PinFunctionModel.CheckCardInserted() : NoCardInserted, this is a single check run so cancelling task and setting no card detected flag.");
                        if (_cardCheckCts != null)
                        {
                            _cardCheckThreadCancelAction = Common.XCut.Enum.ThreadCancellationAction.CleanUpWork;
                            _cardCheckCts.Cancel();

                            Trace.WriteLine("PinFunctionModel.CheckCardInserted() - no card found, cancelling card check task thread.");

                            lock (_cardDetectedStatus)
                            {
                                _cardDetectedStatus.IsWorkshopCard = false;
                            }
                        }
                    }
                    break;
            }
            System.Diagnostics.Trace.WriteLine("---> CheckCardInserted completed at " + DateTime.Now.ToLongTimeString());
	    }

	    /// <summary>
	    /// Replaces any running timer and passes the duration as the timer state. The first tick
	    /// comes after one second, then one every second. This method does not start polling by
	    /// itself.
	    /// </summary>
	    public void StartTimer(object durationInSeconds)
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
            _startTime = DateTime.Now;
            _timer = new Timer(TimerCallBack, durationInSeconds, 1000, 1000);
        }

        /// <summary>
        /// Elapsed seconds are truncated, and the limit trips only when strictly more seconds have
        /// passed. With duration 30, ticks at about 1 to 30 seconds publish UpdateTimeMessage. The
        /// tick at about 31 seconds cancels the check with Continue and disposes this timer.
        /// </summary>
        private void TimerCallBack(object duration)
        {
            System.Diagnostics.Trace.WriteLine("---> TimerCallBack at " + DateTime.Now.ToLongTimeString());
            var time = Convert.ToInt32(duration);
            _secondsPassed = (int)(DateTime.Now - _startTime).TotalSeconds;

            if (_secondsPassed > time)
            {
                Trace.WriteLine("---> Time limit reached, cancelling tacho check task. " + DateTime.Now.ToLongTimeString());
                CancelCardCheck(Common.XCut.Enum.ThreadCancellationAction.Continue);
            }
            else
            {
                EA.Publish(new UpdateTimeMessage(_secondsPassed));
            }
        }

        /// <summary>
        /// Does nothing when there is no timer, so the several end paths can each call it in turn.
        /// </summary>
        public void DisposeOfTimer()
        {
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }
        #endregion

        #region Overriden Methods

        /// <summary>
        /// Records the cancel action before cancelling so the task's second delegate reads the
        /// matching value. The timer callback uses this with Continue.
        /// </summary>
        private void CancelCardCheck(Common.XCut.Enum.ThreadCancellationAction cancelationAction, bool disposeOfTimer = true)
	    {
	        if (_cardCheckCts != null)
	        {
	            _cardCheckThreadCancelAction = cancelationAction;
                _cardCheckCts.Cancel();
	        }
	        if (disposeOfTimer)
	            DisposeOfTimer();
	    }

	    /// <summary>
	    /// Stops the timer and cancels any check loop with Continue, so the task's delegate does
	    /// not cancel comms itself. It then cancels provider comms directly.
	    /// </summary>
	    protected override void DisposeOfManagedObjects()
        {
            DisposeOfTimer();

            if (_cardCheckCts != null)
            {
                _cardCheckThreadCancelAction = Common.XCut.Enum.ThreadCancellationAction.Continue;
                _cardCheckCts.Cancel();
            }

            CancelComms();

            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion
        #region Internal Classes

        /// <summary>
        /// QueuedTaskCanProceed is false while a loop runs. QueuedTaskDurationInSeconds holds one
        /// pending request, with zero meaning none. IsWorkshopCard holds the last single-check
        /// result.
        /// </summary>
        private class CardDetectionStatus
        {
            public bool IsWorkshopCard; 
            public int QueuedTaskDurationInSeconds; 
            public bool QueuedTaskCanProceed; 
        }
        #endregion
    }
}
