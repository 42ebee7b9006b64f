/*
 * Drives the main clock test page: it shows the Optimo time and the tachograph's local and UTC
 * times, and offers sending the time, testing the clock, or moving local time forward or back. The
 * constructor attaches three model events and chooses which buttons are usable from the tachograph
 * type. OnActivateAsync starts the synchronisation timer, opens comms and starts a read, whose
 * TimesRetrieved result fills the three time wrappers; SynchroniseTime refreshes the Optimo time,
 * and TimeSentTacho starts a fresh read and restarts the timer. SendToTacho and TestTachoClock
 * stop the timer and close comms before publishing the wizard message that hands on a model.
 */
using Caliburn.Micro;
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
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Diagnostics;
using System.Threading;
using System.Threading.Tasks;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ClockTestViewModel : PageViewModel, IClockTestViewModel
    {
        #region Private Members
        /// <summary>
        /// Direction for RunEditLocalTimeThread: true from LocalPlus30, false from LocalLess30.
        /// </summary>
        private bool _isIncrement;
        private bool _canSendToTacho = true;
        private bool _canTestTachoClock = true;
        private bool _canLocalPlus30 = true;
        private bool _canLocalLess30 = true;
        private string _showWait = ITEM_VISIBLE;
        private string _tachoTimeAndDate = string.Empty;

        /// <summary>
        /// Start as empty wrappers rather than null, so bindings have an object before the first
        /// read; later reads replace them only with non-null values.
        /// </summary>
        private DateTimeWrapper _tachoUTCDateInfo = new DateTimeWrapper();
        private DateTimeWrapper _tachoLocalDateInfo = new DateTimeWrapper();
        private DateTimeWrapper _optimoDateInfo = new DateTimeWrapper();
        

        #endregion

        #region Enumerator Declarations
        private const string ITEM_VISIBLE = "Visible";
        private const string ITEM_HIDDEN = "Hidden";
        #endregion

        #region Properties
        private readonly IClockTestModel _model;
        private readonly ITachoType _tachoType;
        private readonly ITachoModel _tachoModel;
        private readonly IClockTestActionModel _clockTestActionModel;

        public bool CanSendToTacho
        {
            get { return _canSendToTacho; }
            set
            {
                _canSendToTacho = value;
                NotifyOfPropertyChange(()=> CanSendToTacho);
            }
        }

        public bool CanTestTachoClock
        {
            get { return _canTestTachoClock; }
            set
            {
                _canTestTachoClock = value;
                NotifyOfPropertyChange(() => CanTestTachoClock);
            }
        }
        public bool CanLocalPlus30
        {
            get { return _canLocalPlus30; }
            set
            {
                _canLocalPlus30 = value;
                NotifyOfPropertyChange(() => CanLocalPlus30);
            }
        }
        public bool CanLocalLess30
        {
            get { return _canLocalLess30; }
            set
            {
                _canLocalLess30 = value;
                NotifyOfPropertyChange(() => CanLocalLess30);
            }
        }

        public DateTimeWrapper TachoUTCDateInfo 
        { 
            get { return _tachoUTCDateInfo; }

            set
            {
                _tachoUTCDateInfo = value;
                NotifyOfPropertyChange(() => TachoUTCDateInfo);
            }
        }

        public DateTimeWrapper TachoLocalDateInfo 
        { 
            get { return _tachoLocalDateInfo; }

            set
            {
                _tachoLocalDateInfo = value;
                NotifyOfPropertyChange(() => TachoLocalDateInfo);
            }
        }

        public DateTimeWrapper OptimoDateInfo
        {
            get { return _optimoDateInfo; }

            set
            {
                _optimoDateInfo = value;
                NotifyOfPropertyChange(() => OptimoDateInfo);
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

        public string TachoTimeAndDate
        {
            get { return _tachoTimeAndDate; }

            set
            {
                _tachoTimeAndDate = value;
                NotifyOfPropertyChange(() => TachoTimeAndDate);
            }
        }

        public override string Description
        {
            get { return string.Format(WPResources.ClockTest); }
            protected set { base.Description = value; }
        }

        /// <summary>
        /// Always false, whatever the constructor assigns.
        /// </summary>
        public override bool CanPrevious
        {
            get { return false; }
        }

        #endregion

        #region Initialise

        /// <summary>
        /// clockTestActionModel is stored without a null check and is only used when TestTachoClock
        /// publishes it.
        /// </summary>
        public ClockTestViewModel(IClockTestModel model, ITachoModel tachoModel, IClockTestActionModel clockTestActionModel)
        {
            CanNext = false;
            CanFinish = true;
            CanPrevious = false;

            CanCancel = true;

            if (model == null) throw new ArgumentNullException("model");
            if(tachoModel == null) throw new ArgumentNullException("tachoModel");

            _tachoModel = tachoModel;
            _clockTestActionModel = clockTestActionModel;
            _model = model;
            _tachoType = _tachoModel.GetTachoType();

            // Order matters: the RTC flag sets the two local-time buttons first, then a non-KLine
            // type disables them along with sending. Example: RTC fitted but not KLine leaves all
            // three disabled. The RTC flag comes from tachoModel.TachoType, not from the
            // GetTachoType result held in _tachoType.
            SetButtonRTCEnabledState(tachoModel.TachoType.IsRtcFitted);

            if (!_tachoType.KLine)
            {
                CanLocalPlus30 = false;
                CanSendToTacho = false;
                CanLocalLess30 = false;
            }

            if (_tachoType.TachoId == EnumSupportedTachographModel.Shenghe_Strengthened_Radio)
            {
                CanTestTachoClock = false;
            }

      


            // Analogue types and the same three models that ClockTestSendToTachoViewModel exempts
            // from its time check get the plain time label; all others get the UTC one.
            if (_tachoType.IsAnalogue || _tachoType.TachoId == EnumSupportedTachographModel.SEMCo_B || _tachoType.TachoId == EnumSupportedTachographModel.Shenghe_Strengthened_Radio ||
                _tachoType.TachoId == EnumSupportedTachographModel.QUANTUM_G1)
                TachoTimeAndDate = WPResources.TACHOTIMEAndDATE;
            else
                TachoTimeAndDate = WPResources.TACHOUTCTIMEAndDATE;

            // Attached once here rather than on activation, and never detached in this class, so
            // they stay attached across activations.
            _model.TimeSentTacho += ModelTimeSentTacho;
            _model.TimesRetrieved += ModelTimesRetrieved;
            _model.SynchroniseTime += ModelSynchroniseTime;

            // Threads and the synchronisation timer are configured once here; activation only
            // starts them.
            _model.ConfigureThreads();
            _model.ConfigureSynchronisationTimer();
        }

        #endregion

        #region Class Level Event Handlers

        /// <summary>
        /// Sets the culture of the thread raising the event to Utils.CurrentCulture before updating
        /// the wrapper; a null SystemTime leaves the shown time unchanged.
        /// </summary>
        private void ModelSynchroniseTime(object sender, ClockTestSyncTimeEventArgs e)
        {
            if (e.SystemTime != null)
            {
                Thread.CurrentThread.CurrentCulture = Utils.CurrentCulture;
                Thread.CurrentThread.CurrentUICulture = Utils.CurrentCulture;

                OptimoDateInfo = e.SystemTime;

                NotifyOfPropertyChange("OptimoDateInfo");
            }
        }

        /// <summary>
        /// Hides the busy indicator shown on activation or by LocalPlus30 and LocalLess30, then
        /// replaces only the wrappers that came back non-null; the casts are direct, so a value of
        /// another type throws.
        /// </summary>
        private void ModelTimesRetrieved(object sender, ClockTestTimeEventArgs e)
        {
            HideWaitIndicator();

            if (e.OptimoTime != null) OptimoDateInfo = (DateTimeWrapper)e.OptimoTime;
            if (e.TachoLocal != null) TachoLocalDateInfo = (DateTimeWrapper)e.TachoLocal;
            if (e.TachoUTC != null) TachoUTCDateInfo = (DateTimeWrapper)e.TachoUTC;

            NotifyOfPropertyChange("TachoUTCDateInfo");
            NotifyOfPropertyChange("TachoLocalDateInfo");
            NotifyOfPropertyChange("OptimoDateInfo");
        }

        /// <summary>
        /// Reads the times again and restarts the synchronisation timer, which SendToTacho and the
        /// local-time methods stop.
        /// </summary>
        private void ModelTimeSentTacho(object sender, System.EventArgs e)
        {
            _model.RunGetDateTimesThread();
            _model.StartSynchronisationTimer();
        }

        #endregion

        #region Overrides of PageViewModel

        /// <summary>
        /// The busy indicator goes up before the read and is taken down by ModelTimesRetrieved; an
        /// exception from any step is published and skips the steps after it. The base activation
        /// is not called.
        /// </summary>
        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));
            HomeButtonAction = EnumHomeButtonAction.HomeButtonClearWizardAction;

            CanNext = false;

            try
            {
                Trace.WriteLine(GetType().Name + " is calling ConfigureComms");
                _model.StartSynchronisationTimer();
                _model.ConfigureComms();
                _model.RunGetDateTimesThread();
            }
            catch (Exception ex)
            {
                EA.Publish(new ThreadingExceptionMessage(this, ex));
            }

            return Task.CompletedTask;
        }

        private void ShowWaitIndicator()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));
        }

        private void HideWaitIndicator()
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
        }

        /// <summary>
        /// Unlike the send page's Cancel, cleanup here also stops the synchronisation timer and
        /// closes comms, and it runs only when the model reports not busy after cancelling; returns
        /// true.
        /// </summary>
        public override bool Cancel()
        {
            _model.CancelThreadWork();
            if (!_model.ModelIsBusy)
                try
                {
                    _model.DisposeThreads();
                    _model.StopSynchronisationTimer();
                    _model.CloseInterfaceComms();
                }
                catch (Exception ex)
                {
                    EA.Publish(new ThreadingExceptionMessage(this, ex));
                }
            return true;
        }
        #endregion
        #region Public Helper Methods

        /// <summary>
        /// The timer is stopped and comms closed before the model is handed on in
        /// ClockTestSendToTachoMessage; ClockTestSendToTachoViewModel, built on the same model
        /// type, opens comms again on activation.
        /// </summary>
        public void SendToTacho()
        {
            _model.StopSynchronisationTimer(); 
			_model.CloseInterfaceComms();

            EA.Publish(new ClockTestSendToTachoMessage(_model));
        }

        /// <summary>
        /// Ignored while the model is busy. Otherwise it marks the model busy, stops the timer,
        /// closes comms, then publishes ClockTestDigitalActionMessage for analogue types that are
        /// not radio style and ClockTestActionMessage for all others.
        /// </summary>
        public void TestTachoClock()
        {
             if (!_model.ModelIsBusy)
             {
                 _model.ModelIsBusy = true;
                 _model.StopSynchronisationTimer();
                 _model.CloseInterfaceComms();

                 if (_tachoType.IsAnalogue && !_tachoType.IsRadioStyle)
                     EA.Publish(new ClockTestDigitalActionMessage(_clockTestActionModel));
                 else
                     EA.Publish(new ClockTestActionMessage(_clockTestActionModel));
             }
        }

        /// <summary>
        /// Ignored while busy; otherwise marks the model busy, shows the indicator, stops the timer
        /// and starts the edit thread in the forward direction. Comms are left open for the edit
        /// thread.
        /// </summary>
        public void LocalPlus30()
        {
            if (!_model.ModelIsBusy)
            {
                _model.ModelIsBusy = true;

                ShowWaitIndicator();

                _model.StopSynchronisationTimer();

                _isIncrement = true;

                try
                {
                    _model.RunEditLocalTimeThread(_isIncrement);
                }
                catch (Exception ex)
                {
                    ShowWait = ITEM_HIDDEN;
                    EA.Publish(new ThreadingExceptionMessage(this, ex));
                }
            }
        }

        /// <summary>
        /// Same steps as LocalPlus30, with the direction flag false.
        /// </summary>
        public void LocalLess30()
        {
            if (!_model.ModelIsBusy)
            {
                _model.ModelIsBusy = true;

                ShowWaitIndicator();

                _model.StopSynchronisationTimer(); 
                
                _isIncrement = false;

                try
                {
                    _model.RunEditLocalTimeThread(_isIncrement);
                }
                catch (Exception ex)
                {
                    ShowWait = ITEM_HIDDEN;
                    EA.Publish(new ThreadingExceptionMessage(this, ex));
                }
            }         
        }

        /// <summary>
        /// Sets both local-time buttons together; the constructor calls it before the KLine check,
        /// so a later call would override that check.
        /// </summary>
        public void SetButtonRTCEnabledState(bool bIsEnabled)
        {
            CanLocalPlus30 = bIsEnabled;
            CanLocalLess30 = bIsEnabled;
        }
        #endregion
	}
}
