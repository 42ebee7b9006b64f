/*
 * Reads the PC and tachograph clocks, decides whether the tachograph's UTC time may be overwritten
 * without asking, sends the current time and shows the outcome. OnActivateAsync attaches two model
 * events and starts the read. ModelTimesRetrieved passes the tachograph UTC to TimeAdjustmentValid
 * and either sends at once or shows Yes/No buttons; YesClicked then sends, and NoClicked steps the
 * wizard back. ModelSendTimeToTachoEvent shows the result and closes the interface, and both
 * handlers detach themselves after running. Cancel and OnDeactivateAsync release threads, and
 * OnDeactivateAsync also closes comms, only when the model is no longer busy.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
	public class ClockTestSendToTachoViewModel : PageViewModel, IClockTestSendToTachoViewModel
    {
        #region Class level variables

        private string _message = string.Empty;
        private string _data = string.Empty;
        private string _offSet = string.Empty;

        /// <summary>
        /// Panel states hold names of WPF Visibility values as strings; the wait panel starts shown
        /// and the Yes/No buttons hidden until the read decides what comes next.
        /// </summary>
        private string _showWait = ITEM_VISIBLE;
        private string _showBtns = ITEM_HIDDEN;
        private string _showSuccess = ITEM_COLLAPSED;

        private string _showFailed = ITEM_COLLAPSED;
        /// <summary>
        /// Tachograph UTC time from the last read, set in ModelTimesRetrieved and read only by
        /// TimeAdjustmentValid; while it is still null, TimeAdjustmentValid returns false.
        /// </summary>
        private DateTimeWrapper _tachoUtc;

        #endregion

        #region Enumerator Declarations

        /// <summary>
        /// Compared against the total minutes of the PC UTC minus tachograph UTC difference,
        /// in either direction.
        /// </summary>
        private const int MAX_TIME_DIFFERENCE = 20;
        private const string ITEM_VISIBLE = "Visible";
        private const string ITEM_HIDDEN = "Hidden";
        private const string ITEM_COLLAPSED = "Collapsed";

        /// <summary>
        /// Joined as time, a space, then date, to match the Time + " " + Date string built in
        /// TimeAdjustmentValid; MMM needs the current culture's month abbreviation.
        /// </summary>
        private const string DATE_FORMAT_PATTERN = "dd MMM yyyy";
        private const string TIME_FORMAT_PATTERN = "HH:mm";

        private readonly IClockTestModel _model;
        private readonly ITachoType _tachoType;
        private readonly Fenmerex.WP.Common.Services.Libraries.DateTimeConversion.DateTimeConversion dc = new Fenmerex.WP.Common.Services.Libraries.DateTimeConversion.DateTimeConversion();

        #endregion

        #region Properties

        public string Message
        {
            get { return _message; }
            set
            {
                _message = value;
                NotifyOfPropertyChange(() => Message);
            }
        }

        public string Data
        {
            get { return _data; }
            set
            {
                // Every "." in the incoming text is replaced by what GetValueForCulture returns
                // for "S" before it is stored; a null value throws at Replace.
                _data = value.Replace(".", dc.GetValueForCulture("S"));
                NotifyOfPropertyChange(() => Data);
            }
        }

        public string Offset
        {
            get { return _offSet; }
            set
            {
                _offSet = value;
                NotifyOfPropertyChange(() => Offset);
            }
        }

        public string ShowWait
        {
            get { return _showWait; }
            set
            {
                _showWait = value;
                NotifyOfPropertyChange(() => ShowWait);
            }
        }

        public string ShowBtns
        {
            get { return _showBtns; }
            set
            {
                _showBtns = value;
                NotifyOfPropertyChange(() => ShowBtns);
            }
        }

        public string ShowSuccess
        {
            get { return _showSuccess; }
            set
            {
                _showSuccess = value;
                NotifyOfPropertyChange(() => ShowSuccess);
            }
        }

        public string ShowFailed
        {
            get { return _showFailed; }
            set
            {
                _showFailed = value;
                NotifyOfPropertyChange(() => ShowFailed);
            }
        }

        #endregion

        #region Initialise

        public ClockTestSendToTachoViewModel(IClockTestModel model)
        {
			if (model == null) throw new ArgumentNullException(@"model");

			_model = model;
			HomeButtonAction = EnumHomeButtonAction.HomeButtonCancelWizardAction;

			// The tachograph type is read once here and reused by every later TimeAdjustmentValid
			// call.
			_tachoType = _model.GetCurrentTachoType();

            ShowWait = ITEM_VISIBLE;
		}

        #endregion

		#region Overrides of PageViewModel

		/// <summary>
		/// Asks a busy model to stop, then disposes threads only if it now reports not busy; a
		/// failure while disposing is published rather than thrown. SubWizardDoneMessage is
		/// published in every case.
		/// </summary>
		public override bool Cancel()
        {
            if (_model.ModelIsBusy) _model.CancelThreadWork();
            if (!_model.ModelIsBusy)
                try
                {
                    _model.DisposeThreads();
                }
                catch (Exception ex) {
					EA.Publish(new ThreadingExceptionMessage(this, ex));
                }

            EA.Publish(new SubWizardDoneMessage());

            return false;
		}

        #endregion

		#region Class level event handlers

        /// <summary>
        /// On success it shows the sent time and offset and enables Next; on failure or null
        /// arguments it shows the failure text, and Next stays disabled from activation. Either way
        /// the interface is closed and the handler detaches itself.
        /// </summary>
        private void ModelSendTimeToTachoEvent(object sender, ClockTestSendCurrentTimeEventArgs e)
        {
            ShowWait = ITEM_HIDDEN;

            if (e != null)
            {
                if (e.Result)
                {
                    Message = WPResources.InformationSentToTheTachograph;
                    Data = string.Format("{0} : {1}" ,WPResources.TACHOUTCTIMEAndDATE, e.SentTime);
                    Offset = string.Format("{0} : {1}", WPResources.TimeOffset, e.Offset);
                    ShowSuccess = ITEM_VISIBLE;
                    CanNext = true;
                }
                else
                {
                    Message = WPResources.WPSendingCurrentTime + " " + WPResources.Failed; ;
                    ShowBtns = ITEM_HIDDEN;
                }
            }
            else
            {
                Message = WPResources.WPSendingCurrentTime + " " + WPResources.Failed;
                ShowBtns = ITEM_HIDDEN;
            }

            Trace.WriteLine(GetType().Name + " is calling CloseInterfaceComms");
            _model.CloseInterfaceComms();

            _model.SendTimeToTachoEvent -= ModelSendTimeToTachoEvent;
        }

        private void ModelTimesRetrieved(object sender, ClockTestTimeEventArgs e)
        {
            // A direct cast, so a TachoUTC of another type throws here rather than becoming
            // null.
            _tachoUtc = (DateTimeWrapper)e.TachoUTC;
            var result = TimeAdjustmentValid(); 

            if (result)
            {
                
                // The wait panel stays up because the send starts straight away and its result
                // arrives through ModelSendTimeToTachoEvent.
                ShowWait = ITEM_VISIBLE;
                ShowBtns = ITEM_HIDDEN;

                try
                {
                  SendToTacho();
                }
                catch (Exception ex )
                {
					EA.Publish(new ThreadingExceptionMessage(this, ex));
                }

            }
          
            else
            {
                // Times too far apart: the Yes/No buttons are shown with the time adjustment
                // message, and nothing is sent unless YesClicked runs.
                ShowWait = ITEM_HIDDEN;
                ShowBtns = ITEM_VISIBLE;

                Message = WPResources.WPTimeAdjustment;
            }

            // Detached after one read so a later read does not trigger another send;
            // OnActivateAsync attaches it again on each activation.
            _model.TimesRetrieved -= ModelTimesRetrieved;
        }

        #endregion

        #region Overrides of ScreenBase

        /// <summary>
        /// Both handlers are attached before the read thread starts, so a result cannot be raised
        /// before anyone listens. Next and Previous are disabled here; Next is enabled only by a
        /// successful send, and Previous only by NoClicked.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            _model.TimesRetrieved += ModelTimesRetrieved;
			_model.SendTimeToTachoEvent += ModelSendTimeToTachoEvent;

		    ShowWait = ITEM_VISIBLE;
            Message = Message = WPResources.PleaseWait;
            CanNext = false;
			CanPrevious = false;

			try
            {
                Trace.WriteLine(GetType().Name + " is calling ConfigureComms");
				// Comms, then threads, then the read: an exception in this chain is published and
				// skips the steps after it, but base activation still runs.
				_model.ConfigureComms();
			    _model.ConfigureThreads();
				_model.RunGetDateTimesThread();
            }
            catch (Exception ex)
            {
				EA.Publish(new ThreadingExceptionMessage(this, ex));
			}

			return base.OnActivateAsync(cancellationToken);
		}

		/// <summary>
		/// Thread work is always cancelled, but threads are disposed and comms closed only when the
		/// model then reports not busy.
		/// </summary>
		protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
		{
            _model.CancelThreadWork();
            if (!_model.ModelIsBusy)
                try
                {
                    _model.DisposeThreads();
                    _model.CloseInterfaceComms();
                }
                catch (Exception ex) {
					EA.Publish(new ThreadingExceptionMessage(this, ex));
                }

            return Task.CompletedTask;
		}

		#endregion

		#region Public Helper Methods

		/// <summary>
		/// Confirms the send after TimeAdjustmentValid returned false.
		/// </summary>
		public void YesClicked()
        {
            try
            {
                SendToTacho();
            }
            catch (Exception ex)
            {
				EA.Publish(new ThreadingExceptionMessage(this, ex));
            }
		}

        /// <summary>
        /// Declining closes the interface without sending and moves the wizard back by publishing
        /// AutoPreviousWizardMessage.
        /// </summary>
        public void NoClicked()
        {
            Trace.WriteLine(GetType().Name + " is calling CloseInterfaceComms");
            _model.CloseInterfaceComms();
            CanPrevious = true;
			EA.Publish(new AutoPreviousWizardMessage());
        }

        /// <summary>
        /// Starts the send thread and returns; the result reaches ModelSendTimeToTachoEvent. Its
        /// own catch publishes failures, so the callers' catch blocks only see what escapes it.
        /// </summary>
        public void SendToTacho()
        {
            try
            {
                ShowWait = ITEM_VISIBLE;
                ShowBtns = ITEM_HIDDEN;

                Message = Message = WPResources.WPSendingCurrentTime;

                _model.RunSendTimeToTachoThread();
            }
            catch (Exception ex)
            {
				EA.Publish(new ThreadingExceptionMessage(this, ex));
            }
        }
        #endregion

        #region TimeStamps Verification

        /// <summary>
        /// Returns true when sending needs no confirmation. These three models and every
        /// non-digital tacho skip the comparison. A digital tacho with no UTC time, empty fields
        /// or an unparsable time returns false, so the technician is asked.
        /// </summary>
        private bool TimeAdjustmentValid()
        {
            var appUtcTime = DateTime.UtcNow;

            if (_tachoType != null)
            {
                if ((_tachoType.TachoId is EnumSupportedTachographModel.SEMCo_B) || (_tachoType.TachoId is EnumSupportedTachographModel.Shenghe_Strengthened_Radio) || (_tachoType.TachoId is EnumSupportedTachographModel.QUANTUM_G1))
                   return true;


                if (_tachoType.IsDigital)
                {
                    if (_tachoUtc != null)
                    {
                        // A null Time or Date passes this test; the joined string then fails
                        // ParseExact and lands in the catch.
                        if (_tachoUtc.Time != string.Empty && _tachoUtc.Date != string.Empty)
                        {
                            try
                            {
                                    const string format = TIME_FORMAT_PATTERN + " " + DATE_FORMAT_PATTERN;

                                    // Parsed with the current culture; text that does not fit
                                    // "HH:mm dd MMM yyyy" throws, and the catch below publishes it
                                    // before falling through to return false.
                                    var tachoUtcTime = DateTime.ParseExact(_tachoUtc.Time + " " + _tachoUtc.Date, format, CultureInfo.CurrentCulture);                                                               
                                  
                                // The total gap in minutes between the two UTC clocks is compared
                                // in either direction, so a tacho ahead of or behind the PC is
                                // judged alike and the local offset does not count.
                                if (Math.Abs(appUtcTime.Subtract(tachoUtcTime).TotalMinutes) < MAX_TIME_DIFFERENCE)
                                    return true;
                                // Example: PC at 10:25 UTC and tacho at 10:00 gives 25 minutes,
                                // not below 20, so false; tacho at 10:10 gives 15 and true. A gap
                                // of exactly 20 minutes also returns false.
                                return false;
                            }
                            catch (Exception ex) {
                                EA.Publish(new ThreadingExceptionMessage(this, ex));
                            }
                        }
                    }
                }
                else
                    return true;
            }

            // Reached for a null tachograph type, a null or empty UTC time, or a parse failure;
            // each returns false, so the Yes/No buttons are shown.
            return false;
        }
        #endregion
	}
}
