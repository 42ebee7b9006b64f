/*
 * Drives a wizard page that reads CAN DSRC identification data from the tachograph on a background
 * worker and shows it as two columns of label and value rows. The constructor powers the CAN bus
 * and starts the worker. Populate subscribes to the event aggregator and asks for another run,
 * which is skipped while the worker is busy. The worker calls the model's GenerateContext and
 * raises ContextRecieved with the result; the handler for that event rebuilds the row collections
 * and raises property-change notifications. A worker error powers the bus down, closes comms and
 * is rethrown on completion, and deactivation unsubscribes and closes comms.
 */
using System;
using System.ComponentModel;
using System.Threading;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Threading.Tasks;
using System.Timers;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// CanDsrcDataTestViewModel
    /// </summary>
    public class CanDsrcDataTestViewModel : PageViewModel, ICanDsrcDataTestViewModel
    {
        /// <summary>
        /// Captured on the thread that builds the view model; GetCanDsrcDataDoWork copies it onto
        /// the worker thread so resource strings and formatting there use the same culture.
        /// </summary>
        readonly CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        private readonly ITachoType _tachoType;
        private readonly CanDsrcDataTestModel _model;
        private BackgroundWorker _getCanDsrcData;
        private System.Timers.Timer _updateTimer;
        private bool _doWork;
        private const int DigitalTimerInterval = 200;
        private const int ExtAnalogTimerInterval = 200;
        /// <summary>
        /// Holds the last data received from the worker and is replaced each time the context
        /// handler runs with a non-null sender.
        /// </summary>
        private TachoAgnosticCanDsrcData _tachoData;
        /// <summary>
        /// Raised from GetCanDsrcDataDoWork with the generated data as the sender and null event
        /// args. The handler is attached in the constructor and detached when the worker fails.
        /// </summary>
        private event EventHandler ContextRecieved;

        /// <summary>
        /// These four collections are replaced, not edited, by ConfigureRowParams and
        /// ConfigureRowValues, so the view only sees new rows after the matching property-change
        /// notifications in the context handler.
        /// </summary>
        private ObservableCollection<string> _col1RowParams = new ObservableCollection<string>();
        private ObservableCollection<string> _col1RowValues = new ObservableCollection<string>();
        private ObservableCollection<string> _col2RowParams = new ObservableCollection<string>();
        private ObservableCollection<string> _col2RowValues = new ObservableCollection<string>();
        /// <summary>
        /// Passed to each GenerateContext call.
        /// </summary>
        private CancellationTokenSource _cancellationToken = new CancellationTokenSource();

        /// <summary>
        /// Init CanDsrcDataTestViewModel
        /// </summary>
        /// <param name="model"></param>
        /// <param name="pageViewContext"></param>
        public CanDsrcDataTestViewModel(CanDsrcDataTestModel model, IPageViewContext pageViewContext, ITachoDataProvider tachoType)
        {
            if (model == null)
            {
                throw new ArgumentNullException("model", "CanDsrcTestViewModel::Constructor");
            }
            _model = model;
            if (tachoType == null)
            {
                throw new ArgumentNullException("tachoType", "CanDsrcTestViewModel::Constructor");
            }
            // The provider is used only here: the tacho type is read from the database once, and
            // the provider itself is not kept.
            _tachoType = tachoType.GetTachoTypeFromDB();
            Description = WPResources.CANDSRCDATA;
            CanNext = false;
            // Powers the CAN bus and starts the first read, so reading begins as soon as the view
            // model is built, before Populate runs.
            ConfigureBackgroundWorker();
            ContextRecieved += CanDsrcDataTestViewModelContextRecieved;
        }

         /// <summary>
        /// Gets the tacho data being updated
        /// </summary>
        public TachoAgnosticCanDsrcData TachoData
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

        /// <summary>
        /// Gets the Left Column of Row Parameters being displayed in the UI
        /// </summary>
        public ObservableCollection<string> Col1RowParams
        {
            get
            {
                return _col1RowParams;
            }
            set
            {
                _col1RowParams = value;
            }
        }

        /// <summary>
        /// Gets the Left Column of Row Values being displayed in the UI
        /// </summary>
        public ObservableCollection<string> Col1RowValues
        {
            get
            {
                return _col1RowValues;
            }
            set
            {
                _col1RowValues = value;
            }
        }
        /// <summary>
        /// Gets the Right Column of Row Parameters being displayed in the UI
        /// </summary>
        public ObservableCollection<string> Col2RowParams
        {
            get
            {
                return _col2RowParams;
            }
            set
            {
                _col2RowParams = value;
            }
        }

        /// <summary>
        /// Gets the Right Column of Row Values being displayed in the UI
        /// </summary>
        public ObservableCollection<string> Col2RowValues
        {
            get
            {
                return _col2RowValues;
            }
            set
            {
                _col2RowValues = value;
            }
        }

        /// <summary>
        /// Method that is called by the framework when the token is selected, providing an opportunity to handle
        /// any events that should only fire/run when this page is shown
        /// </summary>
        public override void Populate()
        {
            // Subscribes so the page receives aggregator messages while it is shown;
            // OnDeactivateAsync removes the subscription.
            EA.Subscribe(this);
            try
            {
                // Does nothing while the constructor's read is still running, so at most one read
                // is in flight.
                RunGetCanDscrDataThread();
                ParentRefresh();
            }
            catch (Exception e)
            {
                // Because of the null-conditional, an exception that is not a SyleliaException
                // yields null, which differs from the enum value, so comms are stopped. Only a
                // SyleliaException carrying ERROR_NO_DATA_CAN_PACKET leaves the comms resources
                // open. In both cases the exception is rethrown.
                if ((e as SyleliaException)?.ErrorCode != EnumErrorCode.ERROR_NO_DATA_CAN_PACKET)
                {
                    _model.StopCommsResources();
                }
                throw;
            }
        }
        
        /// <summary>
        /// Unsubscribe from message and event when page is deactivated
        /// </summary>
        /// <param name="close"></param>
        /// <param name="cancellationToken"></param>
        /// <returns></returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            EA.Unsubscribe(this);
            // The timer may never have been created, hence the null check.
            if (_updateTimer != null)
            {
                _updateTimer.Stop();
            }
            // Comms are closed and the worker disposed only when the model reports comms as
            // active. DisposeThread first requests cancellation if a read is still running.
            if (_model.CommsState)
            {
                _model.CloseInterfaceComms();
                DisposeThread(_getCanDsrcData);
            }
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Refreshes the UI data when the tacho context is received from the background thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void CanDsrcDataTestViewModelContextRecieved(object sender, EventArgs e)
        {
            // Runs on the worker thread, because the event is raised synchronously from DoWork. A
            // null result from GenerateContext leaves the previous rows on screen.
            if (sender != null)
            {
                _tachoData = sender as TachoAgnosticCanDsrcData;
                // Labels are built once and values on every call. Both lists keep the same order,
                // so row i of a label column lines up with row i of its value column.
                ConfigureRowParams(_tachoData);
                ConfigureRowValues(_tachoData);
                NotifyOfPropertyChange(() => TachoData);
                NotifyOfPropertyChange(() => Col1RowParams);
                NotifyOfPropertyChange(() => Col2RowParams);
                NotifyOfPropertyChange(() => Col1RowValues);
                NotifyOfPropertyChange(() => Col2RowValues);
            }
        }

        /// <summary>
        /// Configure Background Worker
        /// </summary>
        private void ConfigureBackgroundWorker()
        {
            // The worker is created and its handlers wired only once, so a second call does not
            // attach the handlers twice.
            if (_getCanDsrcData == null)
            {
                _getCanDsrcData = new BackgroundWorker
                {
                    WorkerSupportsCancellation = true
                };
                _getCanDsrcData.DoWork += GetCanDsrcDataDoWork;
                _getCanDsrcData.RunWorkerCompleted += GetCanDsrcDataRunWorkerCompleted;
            }
            Trace.WriteLine("CanDsrcDataTestViewModel - CanBusPowerEnable()");
            // The bus is powered up before RunGetCanDscrDataThread, so the first GenerateContext
            // call runs with the CAN bus enabled.
            _model.CanBusPowerEnable();
            RunGetCanDscrDataThread();
        }

        /// <summary>
        /// Run Background Thread
        /// </summary>
        private void RunGetCanDscrDataThread()
        {
            if (!_getCanDsrcData.IsBusy)
            {
                _doWork = true;
                // Shows the busy indicator with the please-wait text.
                // GetCanDsrcDataRunWorkerCompleted hides it again whether the read succeeded or
                // failed.
                EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));
                _getCanDsrcData.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Background Worker
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetCanDsrcDataDoWork(object sender, DoWorkEventArgs e)
        {
            // BackgroundWorker runs DoWork on a pool thread, and this sets that thread's UI and
            // formatting culture to the captured one.
            Thread.CurrentThread.CurrentUICulture = ci;
            Thread.CurrentThread.CurrentCulture = ci;
            // Cancellation is checked only here, before the read starts. A CancelAsync that
            // arrives while GenerateContext is running does not stop the read from inside this
            // method.
            if (_getCanDsrcData.CancellationPending)
            {
                e.Cancel = true;
                _model.StopCommsResources();
                return;
            }
            var tachoAgnosticCanDsrcData = _model.GenerateContext(_cancellationToken);
            // The generated data is passed as the sender, and the handler casts it back to
            // TachoAgnosticCanDsrcData.
            if (ContextRecieved != null) ContextRecieved(tachoAgnosticCanDsrcData, null);
        }

        /// <summary>
        /// Work complete , dispose the thread
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        /// <exception cref="Exception"></exception>
        private void GetCanDsrcDataRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null, false));
            // An exception thrown in DoWork arrives here as e.Error, whether it came from
            // GenerateContext or from the row handler it raised.
            if (e.Error != null)
            {
                // With the handler detached, any later run no longer updates the rows.
                ContextRecieved -= CanDsrcDataTestViewModelContextRecieved;
                _doWork = false;
                if (_updateTimer != null)
                {
                    _updateTimer.Stop();
                }
                Trace.WriteLine("CanBusDataTestViewModel - CanBusPowerDisable()");
                _model.CanBusPowerDisable();
                _model.CloseInterfaceComms();
                var workerThread = sender as BackgroundWorker;
                DisposeThread(workerThread);
                // The exception is rethrown after power-down, comms close and disposal, so the
                // failure still propagates after cleanup.
                throw e.Error;
            }
            // On success the worker is disposed after its single read.
            DisposeThread(sender as BackgroundWorker);
        }

        /// <summary>
        /// DisposeThread
        /// </summary>
        /// <param name="workerThread"></param>
        private void DisposeThread(BackgroundWorker workerThread)
        {
            // CancelAsync only sets CancellationPending, and the worker checks that only at the
            // start of DoWork.
            if (workerThread.IsBusy) workerThread.CancelAsync();
            workerThread.Dispose();
        }
        
        /// <summary>
        /// Configure Row Parameters
        /// </summary>
        /// <param name="tachoData"></param>
        private void ConfigureRowParams(TachoAgnosticCanDsrcData tachoData)
        {
            // Labels are fixed, so they are built only while both label columns are still empty;
            // later calls keep the first lists.
            if ((_col1RowParams.Count == 0) && (_col2RowParams.Count == 0))
            {
                // Holds nine left-hand labels, with a blank spacer row at index 4 that matches the
                // blank ConfigureRowValues puts at the same index.
                _col1RowParams = new ObservableCollection<string>
                {
                    WPResources.SystemSupplier,
                    WPResources.ManufacturingDate,
                    WPResources.WPSerialNum,
                    WPResources.WPDsrcSerialNumber,
                    "     ",
                    WPResources.WPVehicleManufacturerHardwareNumber,
                    WPResources.WPVMSparePartNum,
                    WPResources.HardwareNumber,
                    WPResources.HardwareVersion
                };

                // Holds six right-hand labels, with the spacer at index 2 to match the value
                // column.
                _col2RowParams = new ObservableCollection<string>
                {
                    WPResources.WPDsrcTypeApprovalNumber,
                    WPResources.InstallDate,
                    "     ",
                    WPResources.WPDSRCCANAddress,
                    WPResources.WPDSRCParameterGroupNumber,
                    WPResources.WPDSRCCANSelection
                };
            }
        }

        /// <summary>
        /// Configure the row values
        /// </summary>
        /// <param name="tachoData"></param>
        private void ConfigureRowValues(TachoAgnosticCanDsrcData tachoData)
        {
            // Rebuilt on every call from the latest data, in the same order as the labels.
            _col1RowValues = new ObservableCollection<string>
            {
                tachoData.SystemSupplier,
                tachoData.ManufacturingDate,
                tachoData.SerialNumber,
                tachoData.DsrcSerialNumber,
                "    ",
                tachoData.VMHardwareNumber,   
                tachoData.VMSparePartNum,
                tachoData.HardwareNumber,
                tachoData.HardwareVersion
            };
            _col2RowValues = new ObservableCollection<string>
            {
                tachoData.DsrcTypeApprovalNumber,
                tachoData.InstallDate,
                "    ",
                tachoData.WPDSRCCANAddress,
                tachoData.WPDSRCParameterGroupNumber,
                tachoData.WPDSRCCANSelection
            };
        }
        
    }
}
