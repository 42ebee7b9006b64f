using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using CaliburnMicroExtensions = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using Caliburn.Micro;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// View model for CAN Logging page.
    /// </summary>
    /// <seealso cref="Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic.PageViewModel" />
    public class CanLoggingViewModel :
            PageViewModel, ICanDsrcDataTestViewModel
    {
        private readonly CanLoggingModel _model;
        /// <summary>
        /// Created once and reused; StartCanLogging does not start it again while it is busy.
        /// </summary>
        private BackgroundWorker _getCanBusData;
        /// <summary>
        /// Keeps the polling loop running; clearing it ends the worker loop on its next pass.
        /// </summary>
        private bool _doWork;
        private string userMessage = string.Empty;
        /// <summary>
        /// The culture is captured on the constructing thread and copied onto the worker so
        /// resource strings built there match the UI.
        /// </summary>
        private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="model">CAN Logging model.</param>
        public CanLoggingViewModel(CanLoggingModel model)
        {
            if (model == null)
            {
                throw new ArgumentNullException(nameof(model), "CanBusTestViewModel::Constructor");
            }

            _model = model;

            Description = WPResources.CANLogging;
            CanNext = false;

            // Context events from the worker update the message count and enable Next; the handler
            // is removed when the page is deactivated or the worker fails.
            ContextReceived += CanLoggingViewModelContextRecieved;
        }

        /// <summary>
        /// Cancellation token for BackgroundWorker.
        /// </summary>
        private CancellationTokenSource _cancellationToken = new CancellationTokenSource();

        /// <summary>
        /// Start CAN logging.
        /// </summary>
        public void StartCanLogging()
        {
            try
            {
                ConfigureBackgroundWorker();

                // Passes a token that is never cancelled to the page's own activation. Any
                // exception from setup sends the wizard back one page.
                OnActivateAsync(new CancellationToken());
            }
            catch
            {
                // There has been a problem capturing CAN logs, returning to the previous wizard page.
                CaliburnMicroExtensions.EA.Publish(new AutoPreviousWizardMessage());
            }
        }

        /// <summary>
        /// Gets or sets the user message.
        /// </summary>
        public string UserMessage
        {
            get => userMessage;
            set
            {
                userMessage = value;
                NotifyOfPropertyChange(() => UserMessage);
            }
        }

        /// <summary>
        /// Called by wizard before showing this page to UI. This is the overriden method from base class.
        /// </summary>
        public override void Populate()
        {
            UserMessage = WPResources.InsertVCable;
        }

        /// <summary>
        /// Deactivates this instance.
        /// </summary>
        /// <param name="close">Close flag.</param>
        /// <param name="cancellationToken">Cancellaton token.</param>
        /// <returns>A Task object.</returns>
        protected override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // The shared token tells the model's data requests to stop; it is cancelled only once.
            if (!_cancellationToken.IsCancellationRequested)
            {
                _cancellationToken.Cancel();
            }

            ContextReceived -= CanLoggingViewModelContextRecieved;

            // Clearing this flag ends the polling loop even though the worker itself is not sent a
            // cancellation.
            _doWork = false;
            // Comms are closed and the worker is disposed only while the model reports comms as
            // open.
            if (_model.CommsState)
            {
                _model.CloseInterfaceComms();

                DisposeThread(_getCanBusData);
            }

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        private void CanLoggingViewModelContextRecieved(object sender, EventArgs e)
        {
            // The sender carries the running count of received messages as a boxed long; a null
            // context is ignored.
            if (sender != null)
            {
                CanNext = true;

                // The cast to long requires GenerateContext to return a boxed long. Any other type
                // makes this throw inside the worker loop.
                CaliburnMicroExtensions.EA.Publish(
                    new WizardContentBusyIndicatorMessage(true,
                        $"{WPResources.MessagesReceived}: {(long)sender}\n{WPResources.PressNextWhenFinished}"));
            }
        }

        /// <summary>
        /// Configures the background worker.
        /// </summary>
        private void ConfigureBackgroundWorker()
        {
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
            // Bus power is switched on before each run of the worker; it is switched off only on
            // failure.
            _model.CanBusPowerEnable();

            RunGetCanBusDataThread();
        }

        // Context changed event
        private event EventHandler ContextReceived;

        /// <summary>
        /// Run the get CAN bus data background thread worker.
        /// </summary>
        private void RunGetCanBusDataThread()
        {
            // Starting a worker that is already busy would throw, so repeated starts are skipped.
            if (!_getCanBusData.IsBusy)
            {
                if (_cancellationToken.IsCancellationRequested)
                {
                    _cancellationToken = new CancellationTokenSource();
                }

                ContextReceived -= CanLoggingViewModelContextRecieved;
                ContextReceived += CanLoggingViewModelContextRecieved;
                _doWork = true;
                CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true,
                    WPResources.PleaseWait));
                _getCanBusData.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Get CAN bus data in the background thread.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">DoWorkEventArgs object.</param>
        private void GetCanBusDataDoWork(object sender, DoWorkEventArgs e)
        {
            // BackgroundWorker threads do not inherit the UI thread's culture.
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            if (_getCanBusData.CancellationPending)
            {
                _doWork = false;
            }
            else
            {
                _model.RequestCanLoggingData(_cancellationToken);
                CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(true,
                        WPResources.PleaseWait));
                while (_doWork)
                {
                    // Polls about every 20 ms, so the message count and cancellation checks
                    // refresh at roughly that rate.
                    Thread.Sleep(20);
                    if (_getCanBusData.CancellationPending)
                    {
                        _doWork = false;
                        return;
                    }

                    try
                    {
                        ContextReceived?.Invoke(_model.GenerateContext(_cancellationToken), null);
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Error : CanBusTestViewModel : GetCanBusDataDoWork : " + ex.Message);

                        _doWork = false;
                        if (_cancellationToken.IsCancellationRequested)
                            return;

                        // Errors can't be captured in background worker so repackage exception here.
                        throw new SyleliaCommunicationException("CanBusTestViewModel::GetCanBusDataDoWork", ex,
                            EnumErrorCode.ERR_WIZARD_COMMS, new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
        }

        /// <summary>
        /// Actions to take when the get CAN bus data background worker 
        /// has finished.
        /// </summary>
        /// <param name="sender">Sender object.</param>
        /// <param name="e">RunWorkerCompletedEventArgs object.</param>
        private void GetCanBusDataRunWorkerCompleted(Object sender, RunWorkerCompletedEventArgs e)
        {
            CaliburnMicroExtensions.EA.Publish(new WizardContentBusyIndicatorMessage(false));

            // On failure the page undoes setup in this order: stop updates, power off the bus,
            // close comms, then dispose the worker.
            if (e.Error != null)
            {
                // Failed to generate CAN logs, there must be a comms issue.
                ContextReceived -= CanLoggingViewModelContextRecieved;
                _doWork = false;

                Trace.WriteLine("CanBusDataTestViewModel - CanBusPowerDisable()");
                _model.CanBusPowerDisable();
                _model.CloseInterfaceComms();

                var workerThread = sender as BackgroundWorker;
                DisposeThread(workerThread);

                // Rethrowing here runs on the thread that started the worker, so the error reaches
                // the application's exception handling.
                throw e.Error;
            }

            var worker = sender as BackgroundWorker;

            DisposeThread(worker);
        }

        /// <summary>
        ///  Disposes and stops the thread
        /// </summary>
        /// <param name="workerThread">Thread to dispose and cancel.</param>
        private void DisposeThread(BackgroundWorker workerThread)
        {
            // Cancellation is only requested; disposing does not wait for the worker to finish.
            if (workerThread.IsBusy)
                workerThread.CancelAsync();

            workerThread.Dispose();
        }
    }
}
