/*
 * Shows live CAN bus data from a tachograph as two columns of labels and values. Populate powers
 * the CAN bus and starts a BackgroundWorker. The worker asks the model for data once, then polls
 * the model every 100 ms. It raises the private ContextRecieved event with each snapshot, and the
 * handler rebuilds the column collections. A separate 200 ms timer raises the property-change
 * notifications, so the view refreshes on the timer rather than once per sample. Deactivation
 * cancels the shared token, stops the loop flag and timer, closes comms and disposes the worker.
 * Errors in the loop are wrapped, reach the completion handler, and are rethrown there after the
 * bus is powered down.
 */
using System;
using Caliburn.Micro;
using System.Threading;
using System.ComponentModel;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Common.XCut.Enum;
using System.Collections.ObjectModel;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using System.Timers;
using System.Diagnostics;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class CanBusDataTestViewModel : PageViewModel
    {
        private readonly CanBusDataTestModel _model;
        /// <summary>
        /// Captures the culture of the thread that builds the view model, so the worker thread can
        /// format values and look up resources the same way.
        /// </summary>
        private readonly System.Globalization.CultureInfo _ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        private BackgroundWorker _getCanBusData;
        /// <summary>
        /// Created once with the view model and never replaced; once cancelled on deactivation it
        /// stays cancelled.
        /// </summary>
        private CancellationTokenSource _cancellationToken = new CancellationTokenSource();
        private System.Timers.Timer _updateTimer;
        /// <summary>
        /// Loop flag shared between the UI thread and the worker thread; setting it false ends the
        /// polling loop at its next check.
        /// </summary>
        private bool _doWork = false;
        /// <summary>
        /// Interval in milliseconds of the timer that pushes change notifications to the view.
        /// </summary>
        private const int DigitalTimerInterval = 200;
        private const int ExtAnalogTimerInterval = 200;
        private TachoAgnosticCanBusData _tachoData;
        private ObservableCollection<string> _col1RowParams = new ObservableCollection<string>();
        private ObservableCollection<string> _col1RowValues = new ObservableCollection<string>();
        private ObservableCollection<string> _col2RowParams = new ObservableCollection<string>();
        private ObservableCollection<string> _col2RowValues = new ObservableCollection<string>();
        /// <summary>
        /// Raised on the worker thread with the snapshot as sender and null event arguments, so its
        /// handler also runs on that thread.
        /// </summary>
        private event EventHandler ContextRecieved;

        /// <summary>
        /// The setters raise no notification; UpdateTimerElapsed raises them for all five
        /// properties on each timer tick.
        /// </summary>
        public TachoAgnosticCanBusData TachoData
        {
            get { return _tachoData;}
            set { _tachoData = value; }
        }

        public ObservableCollection<string> Col1RowParams
        {
            get { return _col1RowParams; }
            set { _col1RowParams = value; }
        }

        public ObservableCollection<string> Col1RowValues
        {
            get { return _col1RowValues; }
            set { _col1RowValues = value; }
        }

        public ObservableCollection<string> Col2RowParams
        {
            get { return _col2RowParams; }
            set { _col2RowParams = value; }
        }

        public ObservableCollection<string> Col2RowValues
        {
            get { return _col2RowValues; }
            set { _col2RowValues = value; }
        }

        /// <summary>
        /// The snapshot handler is attached here and detached both on deactivation and when the
        /// worker fails.
        /// </summary>
        public CanBusDataTestViewModel(CanBusDataTestModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model", "CanBusTestViewModel::Constructor");
            }

            _model = model;
            Description = _model.Title;
            CanNext = false;
            ContextRecieved += CanBusDataTestViewModelContextRecieved;
        }

        /// <summary>
        /// Populate drives activation itself: it starts the worker and then calls the base
        /// activation with a fresh token, ignoring the returned Task. An exception from powering
        /// the bus or starting the worker sends the wizard back one page. Exceptions inside the
        /// worker are not caught here, because RunWorkerAsync returns at once.
        /// </summary>
        public override void Populate()
        {
            try
            {
                ConfigureBackgroundWorker();
                base.OnActivateAsync(new CancellationToken());
            }
            catch
            {
                EA.Publish(new AutoPreviousWizardMessage());
            }
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The token is cancelled first, so a poll that fails during shutdown returns quietly
            // from the worker's catch block instead of throwing SyleliaCommunicationException.
            if (!_cancellationToken.IsCancellationRequested)
                _cancellationToken.Cancel();

            ContextRecieved -= CanBusDataTestViewModelContextRecieved;
            _doWork = false;

            if (_updateTimer != null)
            {
                _updateTimer.Stop();
            }

            // Comms are closed and the worker is disposed only while the model reports comms as
            // open.
            if (_model.CommsState)
            {
                _model.CloseInterfaceComms();
                DisposeThread(_getCanBusData);
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Runs on the worker thread. Labels are built only on the first snapshot, while values are
        /// rebuilt on every snapshot.
        /// </summary>
        void CanBusDataTestViewModelContextRecieved(object sender, EventArgs e)
        {
            if (sender != null)
            {
                _tachoData = sender as TachoAgnosticCanBusData;

                ConfigureRowParams(_tachoData);
                ConfigureRowValues(_tachoData);
            }
        }

        /// <summary>
        /// Runs on a timer thread about every 200 ms and announces every collection as changed,
        /// whether or not a new snapshot arrived.
        /// </summary>
        private void UpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            NotifyOfPropertyChange(() => TachoData);
            NotifyOfPropertyChange(() => Col1RowParams);
            NotifyOfPropertyChange(() => Col2RowParams);
            NotifyOfPropertyChange(() => Col1RowValues);
            NotifyOfPropertyChange(() => Col2RowValues);
        }

        private void ConfigureTimer(int interval)
        {
            // Only the first call creates and starts the timer; later calls ignore their interval.
            if (_updateTimer == null)
            {
                _updateTimer = new System.Timers.Timer
                {
                    Interval = interval
                };
                _updateTimer.Elapsed += UpdateTimerElapsed;
                _updateTimer.Start();
            }
        }

        private void ConfigureBackgroundWorker()
        {
            // The worker and its handlers are created only once, but each call powers the CAN bus
            // and tries to start the worker again.
            if (_getCanBusData == null)
            {
                _getCanBusData = new BackgroundWorker
                {
                    WorkerSupportsCancellation = true
                };
                _getCanBusData.DoWork += GetCanBusDataDoWork;
                _getCanBusData.RunWorkerCompleted += GetCanBusDataRunWorkerCompleted;
            }

            Trace.WriteLine("CanBusDataTestViewModel - CanBusPowerEnable()");
            _model.CanBusPowerEnable();
            RunGetCanBusDataThread();
        }

        private void RunGetCanBusDataThread()
        {
            // The IsBusy guard avoids calling RunWorkerAsync on a running worker, which would
            // throw InvalidOperationException. The busy indicator stays up until the first data
            // request returns.
            if (!_getCanBusData.IsBusy)
            {
                _doWork = true;
                EA.Publish(new WizardContentBusyIndicatorMessage(true, Resources.Properties.WPResources.PleaseWait));
                _getCanBusData.RunWorkerAsync();
            }
        }

        private void GetCanBusDataDoWork(object sender, DoWorkEventArgs e)
        {
            // Applies the captured culture, because the snapshot handler formats values and reads
            // resources on this worker thread.
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            // A cancel issued before the worker started skips the data request, and the worker
            // ends at once.
            if (_getCanBusData.CancellationPending)
            {
                _doWork = false;
            }
            else
            {
                //Initialize the data we want to read
                _model.RequestCanBusData(_cancellationToken);

                EA.Publish(new WizardContentBusyIndicatorMessage(false));

                //This is the Continuous Data Gathering
                while (_doWork)
                {
                    // Polls about every 100 ms, twice as often as the 200 ms notification timer.
                    Thread.Sleep(100);

                    if (_getCanBusData.CancellationPending)
                    {
                        _doWork = false;
                        return;
                    }
                    try
                    {
                        var tmpTachoData = _model.GenerateContext(_cancellationToken);

                        // Each successful poll replaces the displayed values through the snapshot
                        // handler.
                        if (ContextRecieved != null)
                            ContextRecieved(tmpTachoData, null);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Error : CanBusTestViewModel : GetCanBusDataDoWork : " + ex.Message);
                        _doWork = false;
                        if (_cancellationToken.IsCancellationRequested)
                            return;
                        throw new SyleliaCommunicationException("CanBusTestViewModel::GetCanBusDataDoWork",
                            ex, EnumErrorCode.ErrorCanBusRequest, new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
        }

        /// <summary>
        /// The busy indicator is cleared in every case, including a worker that ended before its
        /// first request returned.
        /// </summary>
        void GetCanBusDataRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            if (e.Error != null)
            {
                ContextRecieved -= CanBusDataTestViewModelContextRecieved;
                _doWork = false;

                if (_updateTimer != null)
                {
                    _updateTimer.Stop();
                }

                Trace.WriteLine("CanBusDataTestViewModel - CanBusPowerDisable()");
                _model.CanBusPowerDisable();
                _model.CloseInterfaceComms();
                var thread = sender as BackgroundWorker;
                DisposeThread(thread);
                throw e.Error;
            }

            DisposeThread(sender as BackgroundWorker);
        }

        /// <summary>
        /// CancelAsync only sets CancellationPending, which the loop sees on its next pass; Dispose
        /// follows straight after without waiting for the worker.
        /// </summary>
        void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread.IsBusy)
                workerThread.CancelAsync();

            workerThread.Dispose();
        }

        private void ConfigureRowParams(TachoAgnosticCanBusData tachoData)
        {
            // Labels are set only while both label lists are empty, which happens on the first
            // snapshot; that is also when the refresh timer starts.
            if (_col1RowParams.Count == 0 && _col2RowParams.Count == 0)
            {
                _col1RowParams = new ObservableCollection<string>
                {
                    Resources.Properties.WPResources.WPDate,
                    Resources.Properties.WPResources.WPTime,
                    Resources.Properties.WPResources.TimeOffset,
                    Resources.Properties.WPResources.Odometer,
                    Resources.Properties.WPResources.TripOdometer,
                    Resources.Properties.WPResources.WPSpeed,
                    Resources.Properties.WPResources.OutputShaftSpeed,
                    Resources.Properties.WPResources.Overspeed,
                    Resources.Properties.WPResources.Drive
                };

                _col2RowParams = new ObservableCollection<string>
                {
                    Resources.Properties.WPResources.DriverDuty,
                    Resources.Properties.WPResources.CrewDuty,
                    _model.TachoType.IsDigital ? Resources.Properties.WPResources.Drive1Card : Resources.Properties.WPResources.DriverChart,
                    Resources.Properties.WPResources.Drive1Time,
                    _model.TachoType.IsDigital ? Resources.Properties.WPResources.Drive2Card : Resources.Properties.WPResources.CrewChart,
                    Resources.Properties.WPResources.Drive2Time
                };

                ConfigureTimer(DigitalTimerInterval);
            }
        }

        /// <summary>
        /// Both value lists are replaced with new collections on every snapshot, so the view sees
        /// the new values only after the next timer notification. Example: an Odometer of 12345
        /// becomes "12345 " followed by the translated "Km". The speed is placed into the KmPerH
        /// template.
        /// </summary>
        private void ConfigureRowValues(TachoAgnosticCanBusData tachoData)
        {
                _col1RowValues = new ObservableCollection<string>
                {
                    tachoData.Date,
                    tachoData.Time,
                    tachoData.TimeOffset,
                    string.Format("{0} {1}", tachoData.Odometer, Resources.Utils.Translate("Km")),
                    string.Format("{0} {1}", tachoData.Trip, Resources.Utils.Translate("Km")),
                    string.Format(Resources.Properties.WPResources.KmPerH, tachoData.Speed),
                    string.Format("{0} {1}", tachoData.OutputShaftSpeed, Resources.Properties.WPResources.RevsPerMin),
                    tachoData.Overspeed,
                    tachoData.Drive
                };

                _col2RowValues = new ObservableCollection<string>
                {
                    tachoData.DriverDuty,
                    tachoData.CrewDuty,
                    tachoData.Driver1Card,
                    tachoData.Driver1Time,
                    tachoData.Driver2Card,
                    tachoData.Driver2Time
                };
        }
    }
}
