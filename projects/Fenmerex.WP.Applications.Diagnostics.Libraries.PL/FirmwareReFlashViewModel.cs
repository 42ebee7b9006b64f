/*
 * Runs two firmware upgrades, one for Renesas and one for C8051, each on its own BackgroundWorker
 * so the page stays responsive. A button action publishes a busy indicator and starts the matching
 * worker. That worker's DoWork stores the model's result text in MessageToUser, and its completion
 * handler disposes the worker, refreshes the page and clears the indicator. The constructor
 * creates both workers and page deactivation disposes them; an action rebuilds its worker only
 * when the field holds null.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using System.ComponentModel;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.ViewModels.Pages
{
    public class FirmwareReFlashViewModel : PageViewModel, IFirmwareReFlashViewModel
    {
        #region class properties

        private readonly IFirmwareReFlashModel _model;

        private BackgroundWorker _bgThreadUpdateRenesas;
        private BackgroundWorker _bgThreadUpdateC8051;
        private string _messageToUser;

        #endregion

        #region constructor
        public FirmwareReFlashViewModel(IFirmwareReFlashModel model)
        {
            _model = model;
            base.Description = WPResources.WPFirmware ?? "";
            HomeButtonAction = EnumHomeButtonAction.DiagnosticsChain;
            // The workers are built here, so both exist before the first button press.
            ConfigureBackgroundWorkers();
        }

        public string UpgradeRenesasText { get; set; } = "Upgrade Renesas";
        public string UpgradeC8051Text { get; set; } = "Upgrade C8051";

        public string MessageToUser
        {
            get => _messageToUser;
            set
            {
                _messageToUser = value;
                NotifyOfPropertyChange(() => MessageToUser);
            }
        }

        #endregion

        #region class methods
        public override void Populate()
        {
            CanNext = false;
            CanPrevious = false;
            ParentRefresh();
        }


        /// <summary>
        /// Whenever the page deactivates, each worker is asked to cancel if it is running and is
        /// then disposed, all before the base deactivation runs.
        /// </summary>
        protected override Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            DisposeThread(_bgThreadUpdateRenesas);
            DisposeThread(_bgThreadUpdateC8051);

            return base.OnDeactivateAsync(close, cancellationToken);
        }

        public void UpdateRenesas()
        {
            // The constructor already filled this field, so this branch builds a worker only when
            // the field holds null.
            if (_bgThreadUpdateRenesas == null)
            {
                _bgThreadUpdateRenesas = ConfigureThread(_bgThreadUpdateRenesas, UpdateRenesasBgThreadDoWork, UpdateRenesasBgThreadCompleted);
            }
            RunThread(_bgThreadUpdateRenesas);
        }

        public void UpdateC8051()
        {
            if (_bgThreadUpdateC8051 == null)
            {
                _bgThreadUpdateC8051 = ConfigureThread(_bgThreadUpdateC8051, UpdateC8051BgThreadDoWork, UpdateC8051BgThreadCompleted);
            }
            RunThread(_bgThreadUpdateC8051);
        }

        /// <summary>
        /// Instantiate the background workers.
        /// </summary>
        private void ConfigureBackgroundWorkers()
        {
            _bgThreadUpdateRenesas = ConfigureThread(_bgThreadUpdateRenesas, UpdateRenesasBgThreadDoWork, UpdateRenesasBgThreadCompleted);
            _bgThreadUpdateC8051 = ConfigureThread(_bgThreadUpdateC8051, UpdateC8051BgThreadDoWork, UpdateC8051BgThreadCompleted);
        }

        // Background worker thread to upgrade renesas on a separate thread
        protected virtual void UpdateRenesasBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a thread-pool thread, and the string the model returns becomes the text
            // shown to the user.
            MessageToUser = _model.UpdateRenesas();
        }

        protected virtual void UpdateRenesasBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // An exception thrown in DoWork arrives here as e.Error and is rethrown from the
            // completion handler. The disposal, the refresh and the message that clears the busy
            // indicator then do not run.
            if (e.Error != null) throw e.Error;
            var worker = sender as BackgroundWorker;
            DisposeThread(worker);
            ParentRefresh();
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
        }

        // Background worker thread to upgrade C8051 on a separate thread
        protected virtual void UpdateC8051BgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // Same pattern as the Renesas worker: the model's returned string becomes the text
            // shown to the user.
            MessageToUser = _model.UpdateC8051();
        }

        protected virtual void UpdateC8051BgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null) throw e.Error;
            var worker = sender as BackgroundWorker;
            DisposeThread(worker);
            ParentRefresh();
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
        }

        /// <summary>
        /// Creates a worker when the given one is null, turns on cancellation support and
        /// subscribes both handlers. It returns the worker so the caller can store it in its field.
        /// </summary>
        private BackgroundWorker ConfigureThread(BackgroundWorker worker, DoWorkEventHandler doWork, RunWorkerCompletedEventHandler workCompleted)
        {
            if (worker == null)
                worker = new BackgroundWorker();

            worker.WorkerSupportsCancellation = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;

            return worker;
        }

        private void RunThread(BackgroundWorker worker)
        {
            // The indicator is published before the null check, so it is already showing if the
            // exception below is thrown.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, true));
            if (worker == null)
                throw new SyleliaException("Count not load data on background thread", EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        SupportingData = "Background worker is null"
                    });

            // A press while the worker is still running requests cancellation instead of starting
            // a second run, because RunWorkerAsync throws InvalidOperationException on a busy
            // worker.
            if (worker.IsBusy) worker.CancelAsync();
            else worker.RunWorkerAsync();
        }

        /// <summary>
        /// Asks a running worker to cancel and then disposes it; a null argument returns at once.
        /// Assigning null to the parameter changes only this local copy, and the caller's field
        /// keeps its reference.
        /// </summary>
        protected void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread == null) return;
            if (workerThread.IsBusy) workerThread.CancelAsync();

            workerThread.Dispose();
            workerThread = null;
        }

        #endregion
    }
}
