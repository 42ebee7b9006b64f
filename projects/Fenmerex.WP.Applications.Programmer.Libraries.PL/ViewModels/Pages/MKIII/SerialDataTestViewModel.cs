/*
 * Shows live serial data from a tachograph interface as two columns of label and value rows that
 * refresh while the page is active. Populate starts a worker that requests serial data once and
 * then polls GenerateContext, passing each sample through the private ContextRecieved event. The
 * handler compares each sample with a clone of the previous one and rebuilds the row collections
 * only when they differ. A timer raises change notifications so the view picks up the replaced
 * collections. Deactivation cancels the shared token, stops polling and the timer, and closes
 * comms.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SerialDataTestViewModel : PageViewModel
    {
        #region Properties
        private readonly SerialDataTestModel _model;
        /// <summary>
        /// Baseline that each new sample is compared with; after every sample, changed or not, it
        /// is replaced by a clone of that sample.
        /// </summary>
        private TachoAgnosticSerialData _tachoAgnosticSerialDataExisting = new TachoAgnosticSerialData();
        /// <summary>
        /// Culture of the thread that constructs the view model; it is reapplied on the worker
        /// thread so formatting and resource lookups there use the same culture.
        /// </summary>
        private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;
        /// <summary>
        /// Polling worker, created on the first Populate and reused on later activations.
        /// </summary>
        private BackgroundWorker _getSerialData;
        /// <summary>
        /// Created on the first sample that produces labels and never replaced, so its interval is
        /// fixed by the first data type seen.
        /// </summary>
        private System.Timers.Timer _updateTimer;
        /// <summary>
        /// Raised on the worker thread with the new sample as sender and null arguments, so the
        /// handler runs on the worker thread too.
        /// </summary>
        private event EventHandler ContextRecieved;
        /// <summary>
        /// Loop flag for the polling worker; deactivation, cancellation and errors clear it.
        /// </summary>
        private bool _doWork;
        /// <summary>
        /// True only while the handler rebuilds rows; the polling loop skips fetching a sample
        /// while it is set.
        /// </summary>
        private bool _allowUiUpdate;
        /// <summary>
        /// Refresh intervals in milliseconds: digital data is pushed to the view every 200 ms, and
        /// every analog type every 550 ms.
        /// </summary>
        private const int DigitalTimerInterval = 200;
        private const int ExtAnalogTimerInterval = 550;
        /// <summary>
        /// Passed to every model request; cancelled on deactivation and replaced with a fresh
        /// source when the page is populated again.
        /// </summary>
        private CancellationTokenSource _cancellationToken = new CancellationTokenSource();
        private TachoAgnosticSerialData _tachoData;
        /// <summary>
        /// Latest sample; the setter raises no notification, because the refresh timer raises it
        /// instead.
        /// </summary>
        public TachoAgnosticSerialData TachoData
        {
            get
            {

                return _tachoData;
            }
            set
            {
                _tachoData = value;

            }
        }

        private ObservableCollection<string> _col1RowParams = new ObservableCollection<string>();

        /// <summary>
        /// Labels for the first column, index-aligned with Col1RowValues. None of these collection
        /// setters notify. The collections are replaced rather than modified, so the view only sees
        /// new contents when the refresh timer raises a change.
        /// </summary>
        public ObservableCollection<string> Col1RowParams
        {
            get { return _col1RowParams; }
            set
            {
                _col1RowParams = value;
            }
        }

        private ObservableCollection<string> _col1RowValues = new ObservableCollection<string>();

        public ObservableCollection<string> Col1RowValues
        {
            get { return _col1RowValues; }
            set
            {
                _col1RowValues = value;
            }
        }

        private ObservableCollection<string> _col2RowParams = new ObservableCollection<string>();

        public ObservableCollection<string> Col2RowParams
        {
            get { return _col2RowParams; }
            set
            {
                _col2RowParams = value;

            }
        }

        private ObservableCollection<string> _col2RowValues = new ObservableCollection<string>();

        public ObservableCollection<string> Col2RowValues
        {
            get { return _col2RowValues; }
            set
            {
                _col2RowValues = value;

            }
        }

        #endregion

        /// <summary>
        /// Requires a model. The page starts with Next disabled, and the sample handler is
        /// subscribed before the first Populate.
        /// </summary>
        public SerialDataTestViewModel(SerialDataTestModel model)
        {
            if (model == null) { throw new ArgumentNullException("model", "SerialDataTestViewModel::Constructor"); }

            _model = model;
            Description = _model.Title;
            CanNext = false;

            ContextRecieved += SerialDataTestViewModelContextRecieved;
        }

        public override void Populate()
        {
            try
            {
                // A token cancelled by an earlier deactivation cannot be reset, so a fresh one is
                // created for this activation.
                if (_cancellationToken.IsCancellationRequested)
                    _cancellationToken = new CancellationTokenSource();
                // Removing before adding leaves exactly one subscription; removing a handler that
                // is not attached does nothing.
                ContextRecieved -= SerialDataTestViewModelContextRecieved;
                ContextRecieved += SerialDataTestViewModelContextRecieved;
                // This only restarts a timer left from an earlier activation; on the first visit
                // the timer is created later by ConfigureRowParams.
                if (_updateTimer != null) { _updateTimer.Start(); }
                ConfigureBackgroundWorker();
                // The returned task is not awaited.
                base.OnActivateAsync(default(CancellationToken));
            }
            catch
            {
                // Any failure during setup is swallowed here and reported to the wizard as this
                // message instead of being thrown.
                EA.Publish(new AutoPreviousWizardMessage());
            }
        }

        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // Cancelling first lets model calls in flight see the token, so the worker's catch
            // block returns quietly instead of raising a communication error.
            if (!_cancellationToken.IsCancellationRequested)
                _cancellationToken.Cancel();

            if (ContextRecieved != null)
                ContextRecieved -= SerialDataTestViewModelContextRecieved;

            // The worker loop checks this flag on every pass and exits once it is false.
            _doWork = false;
            if (_updateTimer != null) { _updateTimer.Stop(); }

            // Comms are closed and the worker disposed only when the model reports comms as open.
            if (_model.CommsState)
            {
                _model.CloseInterfaceComms();
                DisposeThread(_getSerialData);
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #region RowConfig
        private void SerialDataTestViewModelContextRecieved(object sender, EventArgs e)
        {
            if (sender != null)
            {
                _tachoData = sender as TachoAgnosticSerialData;

                var tachoAgnosticSerialDataComparer = new TachoAgnosticSerialDataComparer(_tachoAgnosticSerialDataExisting, _tachoData);
                // Rows are rebuilt only when the comparer reports a difference; an identical
                // sample leaves every collection untouched.
                if (!tachoAgnosticSerialDataComparer.CompareSerialData())
                {
                    // The flag is held around the rebuild so the polling loop does not fetch
                    // another sample while the collections are being replaced.
                    _allowUiUpdate = true;
                    ConfigureRowParams(_tachoData);
                    ConfigureRowValues(_tachoData);
                    _allowUiUpdate = false;
                }
                // A clone, rather than the same reference, is stored as the baseline for the next
                // comparison.
                _tachoAgnosticSerialDataExisting = (TachoAgnosticSerialData)_tachoData.Clone();
            }
        }

        private void UpdateTimerElapsed(object sender, ElapsedEventArgs e)
        {
            // Runs on a timer thread. Raising changes for all five properties makes bindings
            // re-read the replaced collections and the current sample.
            NotifyOfPropertyChange(() => TachoData);
            NotifyOfPropertyChange(() => Col1RowParams);
            NotifyOfPropertyChange(() => Col2RowParams);
            NotifyOfPropertyChange(() => Col1RowValues);
            NotifyOfPropertyChange(() => Col2RowValues);
        }

        private void ConfigureTimer(int interval)
        {
            // Only the first call creates and starts the timer; later calls with a different
            // interval change nothing.
            if (_updateTimer == null)
            {
                _updateTimer = new System.Timers.Timer { Interval = interval };
                _updateTimer.Elapsed += UpdateTimerElapsed;
                _updateTimer.Start();
            }
        }

        #endregion

        #region BackGroundWorker

        private void ConfigureBackgroundWorker()
        {

            // The worker and its handlers are created once, so repeated Populate calls attach no
            // duplicate handlers.
            if (_getSerialData == null)
            {
                _getSerialData = new BackgroundWorker { WorkerSupportsCancellation = true };
                _getSerialData.DoWork += GetSerialDataDoWork;
                _getSerialData.RunWorkerCompleted += GetSerialDataRunWorkerCompleted;
            }

            RunGetSerialDataThread();
        }

        private void RunGetSerialDataThread()
        {
            // A worker still running from an earlier activation is left alone instead of being
            // started a second time.
            if (!_getSerialData.IsBusy)
            {
                _doWork = true;
                // The busy indicator stays up until the initial RequestSerialData call returns or
                // the worker completes.
                EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));
                _getSerialData.RunWorkerAsync();
            }
        }

        private void GetSerialDataDoWork(object sender, DoWorkEventArgs e)
        {
            // Applies the culture captured at construction to the worker thread.
            System.Threading.Thread.CurrentThread.CurrentUICulture = _ci;
            System.Threading.Thread.CurrentThread.CurrentCulture = _ci;

            // If cancellation was requested before the worker started, no request is sent and the
            // loop never runs.
            if (_getSerialData.CancellationPending)
            {
                _doWork = false;
            }

            else
            {

                // One initial request; once it returns, the busy indicator is cleared and polling
                // begins.
                _model.RequestSerialData(_cancellationToken);
                EA.Publish(new WizardContentBusyIndicatorMessage(false));
                while (_doWork)
                {
                    // A new sample is fetched about every 250 ms, plus the time GenerateContext
                    // takes.
                    Thread.Sleep(250);

                    if (_getSerialData.CancellationPending)
                    {
                        _doWork = false;
                        return;
                    }

                    try
                    {
                        // The pass is skipped while the handler is rebuilding rows.
                        if (!_allowUiUpdate)
                        {
                            TachoAgnosticSerialData tachoData =
                                _model.GenerateContext(_cancellationToken);
                            // The event is invoked synchronously, so the next fetch waits until
                            // the handler has finished.
                            if (ContextRecieved != null)
                                ContextRecieved(tachoData, null);
                        }

                    }
                    catch (Exception exception)
                    {
                        // A failure after deactivation has cancelled the token ends the worker
                        // silently. Any other failure is wrapped as a comms data error, which
                        // BackgroundWorker hands to the completed handler as e.Error.
                        System.Diagnostics.Trace.WriteLine("Error : SerialDataTestViewModel : GetSerialDataDoWork : " + exception.Message);
                        _doWork = false;
                        if (_cancellationToken.IsCancellationRequested)
                            return;
                        throw new SyleliaCommunicationException("SerialDataTestViewModel::GetSerialDataDoWork", exception, EnumErrorCode.CommsData, new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
        }

        private void GetSerialDataRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Hides the busy indicator in every outcome, including a cancelled start where DoWork
            // never cleared it.
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            // On a worker error, everything Populate started is torn down before the error is
            // rethrown on the thread that raises RunWorkerCompleted.
            if (e.Error != null)
            {
                if (ContextRecieved != null)
                    ContextRecieved -= SerialDataTestViewModelContextRecieved;
                _doWork = false;
                if (_updateTimer != null)
                {
                    _updateTimer.Stop();
                }

                _model.CloseInterfaceComms();

                var workerThread = sender as BackgroundWorker;
                DisposeThread(workerThread);

                throw e.Error;
            }

            DisposeThread(sender as BackgroundWorker);
        }

        private void DisposeThread(BackgroundWorker workerThread)
        {
            // Cancellation is requested only for a running worker, and DoWork notices it on its
            // next pass.
            if (workerThread.IsBusy) workerThread.CancelAsync();
            workerThread.Dispose();
        }
        #endregion

        #region Config Parameters\Values
        private void ConfigureRowParams(TachoAgnosticSerialData tachoData)
        {
            // Labels are filled only while both lists are empty, so later samples of another type
            // keep the first labels. Each label pairs with the value at the same index from
            // ConfigureRowValues. A data type not listed here leaves the labels empty and creates
            // no timer.
            if (_col1RowParams.Count == 0 && _col2RowParams.Count == 0)
            {
                switch (tachoData.SerialDataType)
                {
                    case EnumSerialDataType.Digital:
                        _col1RowParams = new ObservableCollection<string>
                            {
                                WPResources.AdditionalInfo,
                                WPResources.WPDate,
                                WPResources.DIN1,
                                WPResources.WPTime,
                                WPResources.DIN2,
                                WPResources.Odometer,
                                WPResources.WPDriver1State,
                                WPResources.TripOdometer,
                                WPResources.WPDriver2State
                            };

                        _col2RowParams = new ObservableCollection<string>
                            {
                                WPResources.WPKFactor,
                                WPResources.TachoStatus,
                                WPResources.WPSpeed,
                                WPResources.WPVIN,
                                WPResources.Overspeed,
                                WPResources.WPVRN,
                                WPResources.WPEngineSpeed,
                                WPResources.WorkStates,
                                WPResources.WPRMS
                            };
                        // Digital data gets nine rows in each column and the faster refresh.
                        ConfigureTimer(DigitalTimerInterval);
                        break;

                    case EnumSerialDataType.ExtAnalog:
                        _col1RowParams = new ObservableCollection<string>
                            {
                                WPResources.WPSpeed,
                                WPResources.WPRevsCalibrationData,
                                WPResources.WPRevs,
                                WPResources.WPRevsBandsEvents,
                                WPResources.WPDutySelfTest,
                                WPResources.WPRSLDILSwitch,
                                WPResources.Flags,
                                WPResources.WPRSLSpeed,
                                WPResources.DILSwitches
                            };
                        // ExtAnalog fills only the first column.
                        _col2RowParams = new ObservableCollection<string>();

                        ConfigureTimer(ExtAnalogTimerInterval);
                        break;

                    case EnumSerialDataType.RslAnalog:
                        _col1RowParams = new ObservableCollection<string>
                            {
                                WPResources.WPSpeed,
                                WPResources.WPRevsCalibrationData,
                                WPResources.WPRevs,
                                WPResources.WPRevsBandsEvents,
                                WPResources.WPDutySelfTest,
                                WPResources.WPRSLDILSwitch,
                                WPResources.Flags,
                                WPResources.WPRSLSpeed,
                                WPResources.DILSwitches
                            };

                        // RslAnalog and RslBasic share the first-column labels and differ only in
                        // the length of the second column.
                        _col2RowParams = new ObservableCollection<string>
                            {
                                WPResources.WPDistanceCounter,
                                WPResources.WPPulsesPerEngineRev,
                                WPResources.WPScaleType
                            };
                        ConfigureTimer(ExtAnalogTimerInterval);
                        break;

                    case EnumSerialDataType.RslBasic:
                        _col1RowParams = new ObservableCollection<string>
                            {
                                WPResources.WPSpeed,
                                WPResources.WPRevsCalibrationData,
                                WPResources.WPRevs,
                                WPResources.WPRevsBandsEvents,
                                WPResources.WPDutySelfTest,
                                WPResources.WPRSLDILSwitch,
                                WPResources.Flags,
                                WPResources.WPRSLSpeed,
                                WPResources.DILSwitches
                            };
                        _col2RowParams = new ObservableCollection<string>
                            {
                                WPResources.WPDistanceCounter,
                                WPResources.WPPulsesPerEngineRev,
                                WPResources.WPScaleType,
                                WPResources.Odometer,
                                WPResources.TACHOLOCALTIMEAndDATE
                            };


                        ConfigureTimer(ExtAnalogTimerInterval);
                        break;
                }
            }
        }

        private void ConfigureRowValues(TachoAgnosticSerialData tachoData)
        {
            // Values are rebuilt for every changed sample, in label order. Example: a digital
            // sample with Odometer 1234 and Kfactor 8000 gives "1234 " plus the translated Km text
            // as the sixth first-column value, and "8000 " plus the PulsesPerKm text as the first
            // second-column value.
            switch (tachoData.SerialDataType)
            {
                case EnumSerialDataType.Digital:
                    _col1RowValues = new ObservableCollection<string>
                        {
                            tachoData.AdditionalInformation,
                            tachoData.Date,
                            tachoData.Din1,
                            tachoData.Time,
                            tachoData.Din2,
                            tachoData.Odometer + " " + Utils.Translate("Km", null),
                            tachoData.Driver1State,
                            tachoData.Trip + " " + Utils.Translate("Km", null),
                            tachoData.Driver2State
                        };

                    _col2RowValues = new ObservableCollection<string>
                        {
                            tachoData.Kfactor + " " + WPResources.PulsesPerKm,
                            tachoData.TachoState,
                            string.Format(WPResources.KmPerH, tachoData.Speed),
                            tachoData.Vin,
                            string.Format(WPResources.KmPerH, tachoData.SpeedAuthorised),
                            tachoData.Vrn,
                            tachoData.EngineSpeed + " " + WPResources.RevsPerMin,
                            tachoData.WorkingStates,
                            tachoData.Rms
                        };
                    break;

                case EnumSerialDataType.ExtAnalog:
                    _col1RowValues = new ObservableCollection<string>
                        {
                            string.Format(WPResources.KmPerH, tachoData.Speed),
                            tachoData.RevsCalibrationData,
                            tachoData.Revs + " " + WPResources.RevsPerMin,
                            tachoData.RevsEvents,
                            tachoData.Duty,
                            tachoData.RslDilSwitch,
                            tachoData.Flags,
                            tachoData.RslSpeed,
                            tachoData.SpeedDilSetting
                        };

                    // An empty second column, matching the empty ExtAnalog labels.
                    _col2RowValues = new ObservableCollection<string>();
                    break;

                case EnumSerialDataType.RslAnalog:
                    _col1RowValues = new ObservableCollection<string>
                        {
                            string.Format(WPResources.KmPerH, tachoData.Speed),
                            tachoData.RevsCalibrationData,
                            tachoData.Revs + " " + WPResources.RevsPerMin,
                            tachoData.RevsEvents,
                            tachoData.Duty,
                            tachoData.RslDilSwitch,
                            tachoData.Flags,
                            tachoData.RslSpeed,
                            tachoData.SpeedDilSetting
                        };

                    // Three second-column values; the scale type is formatted with the speed-unit
                    // string.
                    _col2RowValues = new ObservableCollection<string>
                        {
                            tachoData.DistanceCounter + " " + Utils.Translate("Km", null),
                            tachoData.PulsesPerEngineRev,
                            string.Format(WPResources.KmPerH, tachoData.ScaleType)
                        };
                    break;

                case EnumSerialDataType.RslBasic:

                    _col1RowValues = new ObservableCollection<string>
                        {
                            string.Format(WPResources.KmPerH, tachoData.Speed),
                            tachoData.RevsCalibrationData,
                            tachoData.Revs + " " + WPResources.RevsPerMin,
                            tachoData.RevsEvents,
                            tachoData.Duty,
                            tachoData.RslDilSwitch,
                            tachoData.Flags,
                            tachoData.RslSpeed,
                            tachoData.SpeedDilSetting
                        };

                    // Extends the RslAnalog second column with odometer and date values, matching
                    // its five labels.
                    _col2RowValues = new ObservableCollection<string>
                        {
                            tachoData.DistanceCounter + " " + Utils.Translate("Km", null),
                            tachoData.PulsesPerEngineRev,
                            string.Format(WPResources.KmPerH, _tachoData.ScaleType),
                            tachoData.Odometer + " " + Utils.Translate("Km", null),
                            tachoData.Date
                        };
                    break;
            }
        }

        #endregion
    }
}
