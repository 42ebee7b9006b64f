/*
 * A wizard page for a tachograph clock test that shows three date and time readings, for the unit,
 * tacho local time and tacho UTC, and lets the user send the time, run a clock test or move local
 * time by 30 minutes. The constructor reads the tacho type once. From it the constructor sets
 * which buttons are enabled and which label is shown, attaches three model event handlers, and
 * then has the model set up its threads and synchronisation timer. Model events refresh the
 * readings. Every action except SendToTacho is guarded by the model's ModelIsBusy flag, and all
 * actions stop the synchronisation timer before doing their work.
 */
using System;
using System.Diagnostics;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Action = System.Action;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ClockTestViewModelStub : PageViewModel, IClockTestViewModel
    {
        #region Private Members
        
        /// <summary>
        /// Values assigned to ShowWait. ShowWait starts as Visible and is set to Hidden only when
        /// starting a local time edit throws.
        /// </summary>
        private const string ITEM_VISIBLE = "Visible";
        private const string ITEM_HIDDEN = "Hidden";
        /// <summary>
        /// The four button flags start enabled. The constructor may clear them according to the
        /// tacho type and RTC state.
        /// </summary>
        private bool _canSendToTacho = true;
        private bool _canTestTachoClock = true;
        private bool _canLocalPlus30 = true;
        private bool _canLocalLess30 = true;
        /// <summary>
        /// Written by LocalPlus30 (true) and LocalLess30 (false) just before it is passed to
        /// RunEditLocalTimeThread.
        /// </summary>
        private bool _isIncrement;
        private readonly IClockTestModel _model;
        /// <summary>
        /// Fetched once in the constructor. It decides the Send and local-edit buttons, the date
        /// label and which message TestTachoClock publishes.
        /// </summary>
        private readonly ITachoType _tachoType;
        private readonly ITachoModel _tachoModel;
        private readonly IClockTestActionModel _clockTestActionModel;
        private string _showWait = ITEM_VISIBLE;
        private string _tachoTimeAndDate = string.Empty;
        /// <summary>
        /// The three readings start as empty wrappers rather than null, so bindings have an object
        /// before the first retrieval.
        /// </summary>
        private DateTimeWrapper _tachoUTCDateInfo = new DateTimeWrapper();
        private DateTimeWrapper _tachoLocalDateInfo = new DateTimeWrapper();
        private DateTimeWrapper _optimoDateInfo = new DateTimeWrapper();

        #endregion

        #region Public Properties
        public bool CanSendToTacho
        {
            get
            {
                return _canSendToTacho;
            }
            set
            {
                _canSendToTacho = value;
                NotifyOfPropertyChange(() => CanSendToTacho);
            }
        }

        public bool CanTestTachoClock
        {
            get
            {
                return _canTestTachoClock;
            }
            set
            {
                _canTestTachoClock = value;
                NotifyOfPropertyChange(() => CanTestTachoClock);
            }
        }

        public bool CanLocalPlus30
        {
            get
            {
                return _canLocalPlus30;
            }
            set
            {
                _canLocalPlus30 = value;
                NotifyOfPropertyChange(() => CanLocalPlus30);
            }
        }

        public bool CanLocalLess30
        {
            get
            {
                return _canLocalLess30;
            }
            set
            {
                _canLocalLess30 = value;
                NotifyOfPropertyChange(() => CanLocalLess30);
            }
        }

        public DateTimeWrapper TachoUTCDateInfo
        {
            get
            {
                return _tachoUTCDateInfo;
            }
            set
            {
                _tachoUTCDateInfo = value;
                NotifyOfPropertyChange(() => TachoUTCDateInfo);
            }
        }

        public DateTimeWrapper TachoLocalDateInfo
        {
            get
            {
                return _tachoLocalDateInfo;
            }
            set
            {
                _tachoLocalDateInfo = value;
                NotifyOfPropertyChange(() => TachoLocalDateInfo);
            }
        }

        public DateTimeWrapper OptimoDateInfo
        {
            get
            {
                return _optimoDateInfo;
            }
            set
            {
                _optimoDateInfo = value;
                NotifyOfPropertyChange(() => OptimoDateInfo);
            }
        }

        public string ShowWait
        {
            get
            {
                return _showWait;
            }
            set
            {
                _showWait = value;
                NotifyOfPropertyChange(() => ShowWait);
            }
        }

        public string TachoTimeAndDate
        {
            get
            {
                return _tachoTimeAndDate;
            }
            set
            {
                _tachoTimeAndDate = value;
                NotifyOfPropertyChange(() => TachoTimeAndDate);
            }
        }

        public override string Description
        {
            get => string.Format(WPResources.ClockTest);
            protected set => base.Description = value;
        }

        /// <summary>
        /// Always false, whatever the constructor or base class assigns, so Previous is never
        /// offered on this page.
        /// </summary>
        public override bool CanPrevious => false;

        #endregion

        #region Constructors
        /// <summary>
        /// Button flags are set before the argument checks. clockTestActionModel is stored as given
        /// and is only used when TestTachoClock publishes it.
        /// </summary>
        public ClockTestViewModelStub(IClockTestModel model,ITachoModel tachoModel, IClockTestActionModel clockTestActionModel)
        {
            CanNext = false;
            CanFinish = true;
            CanPrevious = false;
            CanCancel = true;

            if (model == null) throw new ArgumentNullException("model");

            if (tachoModel == null) throw new ArgumentNullException("tachoModel");

            _tachoModel = tachoModel;

            _clockTestActionModel = clockTestActionModel;

            _model = model;

            _tachoType = _tachoModel.GetTachoType();

            // The RTC state is read from the model's TachoType property, not from the _tachoType
            // fetched on the line above.
            SetButtonRTCEnabledState(tachoModel.TachoType.IsRtcFitted);

            // Without K-Line, Send and both 30-minute buttons are disabled, overriding whatever
            // the RTC state enabled.
            if (!_tachoType.KLine)
            {
                CanLocalPlus30 = false;
                CanSendToTacho = false;
                CanLocalLess30 = false;
            }

            // Analogue, D201 and D301 tachos get the plain time-and-date label. Every other model
            // gets the UTC label.
            if(_tachoType.IsAnalogue || _tachoType.TachoId == EnumSupportedTachographModel.D201 || _tachoType.TachoId == EnumSupportedTachographModel.D301)
                TachoTimeAndDate = WPResources.TACHOTIMEAndDATE;
            else
                TachoTimeAndDate = WPResources.TACHOUTCTIMEAndDATE;
                        
            // The handlers are attached before ConfigureThreads and ConfigureSynchronisationTimer,
            // so events raised by that work have a receiver.
            _model.TimeSentTacho += ModelTimeSentTacho;
            
            _model.TimesRetrieved += ModelTimesRetrieved;

            _model.SynchroniseTime += ModelSynchroniseTime;
            

            _model.ConfigureThreads();

            _model.ConfigureSynchronisationTimer();
        }

        /// <summary>
        /// Runs on whichever thread raises the event. It sets that thread's culture before
        /// assigning, and a null SystemTime leaves the last reading on screen. The setter already
        /// notifies, so the explicit notify raises the change a second time.
        /// </summary>
        void ModelSynchroniseTime(object sender, ClockTestSyncTimeEventArgs e)
        {
            if (e.SystemTime != null)
            {
                System.Threading.Thread.CurrentThread.CurrentCulture = Resources.Utils.CurrentCulture;
                System.Threading.Thread.CurrentThread.CurrentUICulture = Resources.Utils.CurrentCulture;

                OptimoDateInfo = e.SystemTime;
                NotifyOfPropertyChange("OptimoDateInfo");
            }
        }

        /// <summary>
        /// Hides the busy indicator first. Each reading is replaced only when its value is
        /// non-null, so a partial result keeps the earlier values for the rest. The casts throw
        /// InvalidCastException if a value is not a DateTimeWrapper. All three notifications are
        /// raised whether or not anything changed.
        /// </summary>
        void ModelTimesRetrieved(object sender, ClockTestTimeEventArgs e)
        {
            HideWaitIndicator();

            if (e.OptimoTime != null)
            {
                OptimoDateInfo = (DateTimeWrapper)e.OptimoTime;
            }

            if (e.TachoLocal != null)
            {
                TachoLocalDateInfo = (DateTimeWrapper)e.TachoLocal;
            }

            if (e.TachoUTC != null)
            {
                TachoUTCDateInfo = (DateTimeWrapper)e.TachoUTC;
            }
            
            NotifyOfPropertyChange("TachoUTCDateInfo");
            NotifyOfPropertyChange("TachoLocalDateInfo");
            NotifyOfPropertyChange("OptimoDateInfo");
        }

        /// <summary>
        /// This Event is called will be called once the command has been processed
        /// regardless or whether it succeeded or not
        /// </summary>
        /// <param name="sender"></param> 
        /// <param name="e"></param>
        void ModelTimeSentTacho(object sender, EventArgs e)
        {
                //New GetDateTime thread will be called at the end of the time send event so that
                //the discrepancy between times is shown. Should the time send fail because of a timeout, 
                //the time discrepancy should be identified 
                _model.RunGetDateTimesThread();

                //Run the synchoinisation timer to keep the Optimo and UI times in sync
                _model.StartSynchronisationTimer();
        }

        #endregion

        #region Housekeeping Methods

        /// <summary>
        /// Handle PageViewModel (Screen) Activation event.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Pressing Home on this page cancels the wizard navigation.
            HomeButtonAction = EnumHomeButtonAction.CancelWizardNavigation;

            CanNext = false;

            HideWaitIndicator();

            try
            {
                Trace.WriteLine(GetType().Name + " is calling ConfigureComms");
                

                // On activation all three readings are set to the same fixed date and time text.
                // They stay until TimesRetrieved or SynchroniseTime replaces them.
                OptimoDateInfo = new DateTimeWrapper()
                {
                   Date = "14 January 2016",
                   Time = "16:50"
                };

                TachoLocalDateInfo = new DateTimeWrapper()
                {
                    Date = "14 January 2016",
                    Time = "16:50"
                };

                TachoUTCDateInfo = new DateTimeWrapper()
                {
                    Date = "14 January 2016",
                    Time = "16:50"
                };

                NotifyOfPropertyChange("TachoUTCDateInfo");
                NotifyOfPropertyChange("TachoLocalDateInfo");
                NotifyOfPropertyChange("OptimoDateInfo");
            }
            catch (Exception exc)
            {
                // Failures are published on the event aggregator instead of being rethrown out of
                // activation.
                EA.Publish(new ThreadingExceptionMessage(this, exc));
            }
        }

        private void ShowWaitIndicator()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));
        }

        private void HideWaitIndicator()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
        }
        #endregion

        #region Cancel Method
        /// <summary>
        /// Thread work is cancelled first. Threads, timer and comms are torn down only when the
        /// model is not busy, so a busy model keeps them. True is returned in every case, so the
        /// cancel proceeds either way.
        /// </summary>
        public override bool Cancel()
        {
            _model.CancelThreadWork();
         
            if (!_model.ModelIsBusy)
            {
               
                try
                {
                   _model.DisposeThreads();

                    //Stop the synchronisation timer
                    _model.StopSynchronisationTimer();

                    //Signal the Interface class to free its resources
                    _model.CloseInterfaceComms();
                }
                catch (Exception exc)
                {
                    EA.Publish(new ThreadingExceptionMessage(this, exc));
                }
            }
            return true;
        }
        #endregion

        #region Caliburn Micro Actions

        /// <summary>
        /// This action has no ModelIsBusy guard, unlike the others. The timer is stopped and comms
        /// closed before the message carrying the model itself is published.
        /// </summary>
        public void SendToTacho()
        {
            //Stop the synchronisation timer
            _model.StopSynchronisationTimer();

            //Signal the Interface class to free its resources
            _model.CloseInterfaceComms();

            EA.Publish(new ClockTestSendToTachoMessage(_model));
        }


        /// <summary>
        /// Sets ModelIsBusy and leaves it set, so a second press is ignored until something clears
        /// the flag. Only an analogue tacho that is not radio style gets
        /// ClockTestDigitalActionMessage. An analogue radio-style tacho, or any digital one, gets
        /// ClockTestActionMessage.
        /// </summary>
        public void TestTachoClock()
        {
            if (!_model.ModelIsBusy)
            {
                //Flag that the model is busy
                _model.ModelIsBusy = true;

                //Stop the synchronisation timer
                _model.StopSynchronisationTimer();

                //Signal the Interface class to free its resources
                _model.CloseInterfaceComms();

                if (_tachoType.IsAnalogue && !_tachoType.IsRadioStyle)
                    EA.Publish(new ClockTestDigitalActionMessage(_clockTestActionModel));
                else
                    EA.Publish(new ClockTestActionMessage(_clockTestActionModel));
            }
        }

        /// <summary>
        /// A press while the model is busy is ignored. The busy indicator is shown before the edit
        /// thread starts, and it is normally hidden again by ModelTimesRetrieved.
        /// </summary>
        public void LocalPlus30()
        {
            if (!_model.ModelIsBusy)
            {
                //Flag that the model is busy
                _model.ModelIsBusy = true;

                ShowWaitIndicator();

                //Stop the synchronisation timer
                _model.StopSynchronisationTimer();

                _isIncrement = true;

                try
                {
                    _model.RunEditLocalTimeThread(_isIncrement);
                }
                catch (Exception exc)
                {
                    // On a failed start only ShowWait changes. ModelIsBusy and the published busy
                    // indicator keep the values set above.
                    ShowWait = ITEM_HIDDEN;

                    EA.Publish(new ThreadingExceptionMessage(this, exc));
                }
            }
        }

        /// <summary>
        /// The same sequence as LocalPlus30, but it passes false so the model moves local time
        /// back.
        /// </summary>
        public void LocalLess30()
        {
            if (!_model.ModelIsBusy)
            {
                //Flag that the model is busy
                _model.ModelIsBusy = true;

                ShowWaitIndicator();

                //Stop the synchronisation timer
                _model.StopSynchronisationTimer();

                _isIncrement = false;

                try
                {
                    _model.RunEditLocalTimeThread(_isIncrement);
                }
                catch (Exception exc)
                {
                    ShowWait = ITEM_HIDDEN;

                    EA.Publish(new ThreadingExceptionMessage(this, exc));
                }
            }
        }

        /// <summary>
        /// Enables or disables only the two 30-minute buttons. CanSendToTacho is not affected.
        /// </summary>
        public void SetButtonRTCEnabledState(bool bIsEnabled)
        {
            CanLocalPlus30 = bIsEnabled;
            CanLocalLess30 = bIsEnabled;
        }

        #endregion
    }
}
