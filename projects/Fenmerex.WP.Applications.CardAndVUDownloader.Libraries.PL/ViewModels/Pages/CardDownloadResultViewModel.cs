/*
 * Shows the result of a card download. When the page populates, a BackgroundWorker downloads the
 * card through the card download model and passes its data to the file validation model. The
 * completion handler then fills the holder, card number and date lines, plus any validation
 * errors. The one worker is wired in the constructor, started by Populate, and disposed both when
 * it completes and on Cancel. A busy indicator is published through the event aggregator at the
 * start of the work and hidden at the end. The last nonzero scroll offset is kept in
 * LatestScrollVerticalOffset.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Controls;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages
{
    public class CardDownloadResultViewModel : PageViewModel, ICardDownloadResultViewModel
    {
        public double LatestScrollVerticalOffset { get; set; }//to hold data from one view(wizard) to another, that this view gets destroyed after navigating to file validation

        ObservableCollection<string> errors = new ObservableCollection<string>();
        public ObservableCollection<string> Errors
        {
            get => errors;
            set
            {
                errors = value;
                NotifyOfPropertyChange(() => Errors);
            }
        }

        string errorCauseColHeading;
        public string ErrorCauseColHeading
        {
            get => errorCauseColHeading;
            set
            {
                errorCauseColHeading = value;
                NotifyOfPropertyChange(() => ErrorCauseColHeading);
            }
        }

        string downloadTime;
        public string DownloadTimeMessage
        {
            // The getter returns the resource label plus the stored raw value, while the setter
            // stores only the raw value. Setting it to "D" reads back as "<DownloadTime label>:
            // D", and before any set the value part is empty. CardHolderMessage and
            // CardNumberMessage follow the same pattern.
            get => string.Format(WPResources.DownloadTime + ": {0}", downloadTime);
            set
            {
                downloadTime = value;
                NotifyOfPropertyChange(() => DownloadTimeMessage);
            }
        }

        string cardHolder;
        public string CardHolderMessage
        {
            get => string.Format(WPResources.CardHolder + ": {0}", cardHolder);
            set
            {
                cardHolder = value;
                NotifyOfPropertyChange(() => CardHolderMessage);
            }
        }

        string cardNumber;
        public string CardNumberMessage
        {
            get => string.Format(WPResources.WPCardNumber + ": {0}", cardNumber);
            set
            {
                cardNumber = value;
                NotifyOfPropertyChange(() => CardNumberMessage);
            }
        }

        //This can not be in the model because the model is unloaded after loading the next wizard view, because the Model
        //is pr unloaded and this value need to be reloaded from the biggining of the validation wizard
        public void ScrollChanged(ScrollChangedEventArgs e)
        {
            // Zero offsets are ignored, so scrolling back to the very top is not recorded and the
            // previous nonzero offset is kept.
            if (e.VerticalOffset != 0)
            {
                LatestScrollVerticalOffset = e.VerticalOffset;
            }
        }

        #region Attributes
        /// <summary>
        /// Wired by ConfigureBackgroundWorkers in the constructor; RunLoadBgThread rebuilds it only
        /// when the field is null.
        /// </summary>
        public BackgroundWorker _bgThreadLoad;
        private ICardDownloadModel model;
        private IFileValidationModel validationModel;
        #endregion

        #region Constructors
        /// <summary>
        /// Wiring the worker here attaches its handlers before Populate can start it.
        /// </summary>
        public CardDownloadResultViewModel(ICardDownloadModel model, IFileValidationModel validationModel)
            : base()
        {
            this.model = model;
            this.validationModel = validationModel;
            HomeButtonAction = EnumHomeButtonAction.HOME_ACTION_BACK;
            Description = WPResources.CardDownloadResult;

            ConfigureBackgroundWorkers();
        }
        #endregion

        #region Event Handlers
        /// <summary>
        /// Every populate starts the load. If the worker is still running, RunThread asks it to
        /// cancel instead of starting a second run.
        /// </summary>
        public override void Populate()
        {
            RunLoadBgThread();
        }

        /// <summary>
        /// Stops and disposes the load worker before the base cancellation. If the worker was still
        /// running, the busy indicator is hidden as well.
        /// </summary>
        public override bool Cancel()
        {
            DisposeThread(_bgThreadLoad);
            return base.Cancel();
        }
        #endregion

        #region Public

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Disables Next on each activation, before the base activation runs.
            CanNext = false;
            return base.OnActivateAsync(cancellationToken);
        }
        #endregion
        #region Private & Protected

        #region Backgroup threads
        public void ConfigureBackgroundWorkers()
        {
            _bgThreadLoad = ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
        }

        /// <summary>
        /// Creates a worker only when none is given, then turns on cancellation support and
        /// attaches both handlers. Passing an existing worker reuses it and adds one more
        /// subscription for each handler.
        /// </summary>
        private static BackgroundWorker ConfigureThread(BackgroundWorker worker, DoWorkEventHandler doWork, RunWorkerCompletedEventHandler workCompleted)
        {
            if (worker == null)
                worker = new BackgroundWorker();

            worker.WorkerSupportsCancellation = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;
            return worker;
        }

        /// <summary>
        /// Runs on the worker thread. The please-wait busy indicator is published first.
        /// Cancellation is checked once, before the download, and if it was requested nothing is
        /// downloaded. Otherwise the download runs and its Data goes to validation in the same
        /// pass, so the completion handler can read both the download and the validation results.
        /// </summary>
        protected virtual void LoadBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));

            if (_bgThreadLoad.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                model.PerformDownload();
                validationModel.Validate(model.Data);//validate file beside checking download is complete
            }
        }

        /// <summary>
        /// Runs when the worker finishes, whether the work completed, was cancelled or threw. A
        /// worker error is forwarded as a ThreadingExceptionMessage, but the handler still goes on
        /// to dispose the worker and read the model.
        /// </summary>
        protected virtual void LoadBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);

            if (e.Error != null)
                EA.Publish(new ThreadingExceptionMessage(this, e.Error));

            var worker = sender as BackgroundWorker;
            DisposeThread(worker);

            // The heading and error list are cleared first, so a repeated populate does not keep
            // the previous run's errors.
            ErrorCauseColHeading = null;
            Errors = new ObservableCollection<string>();

            if (model.DownloadIsComplete)//successful download
            {
                // Trailing padding is trimmed from both name parts before joining them with one
                // space; for example "X  " and "Y " become "X Y".
                CardHolderMessage = (model.Metadata.HolderName.TrimEnd()) + " " + (model.Metadata.HolderSurname.TrimEnd());
                CardNumberMessage = model.Metadata.CardNumber;
                DownloadTimeMessage = model.Metadata.DownloadDateTime.ToLongDateString();

                // Errors are only filled when there are validation problems; otherwise the list
                // stays empty.
                if (validationModel.InvalidFile || validationModel.ExpiredCertificates)
                {
                    ErrorCauseColHeading = WPResources.ERROR;
                    Errors = new ObservableCollection<string>(validationModel.ValidationErrors);
                }
            }
            else //download failed
            {
                // On a failed download all three lines show the invalid text, and the error list
                // stays empty whatever the validation model holds.
                CardHolderMessage = WPResources.WPInvalid;
                CardNumberMessage = WPResources.WPInvalid;
                DownloadTimeMessage = WPResources.WPInvalid;
            }

            ParentRefresh();
            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
        }

        /// <summary>
        /// Throws if no worker was given. A worker that is still busy is asked to cancel rather
        /// than restarted, so a call during a run starts no new work.
        /// </summary>
        private static void RunThread(BackgroundWorker worker)
        {
            if (worker == null)
                throw new SyleliaException("Count not load data on background thread", Common.XCut.Enum.EnumErrorCode.SRE_E_COMMON_UNKNOWN, new SyleliaAppExtendedExceptionInfo { SupportingData = "Background worker is null" });

            if (worker.IsBusy)
                worker.CancelAsync();
            else
                worker.RunWorkerAsync();
        }

        /// <summary>
        /// Null is ignored. A busy worker is asked to cancel, and the busy indicator is hidden
        /// right away instead of waiting for the completion handler; the worker is then disposed.
        /// </summary>
        protected static void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread == null) return;

            if (workerThread.IsBusy)
            {
                workerThread.CancelAsync();
                EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
            }

            workerThread.Dispose();
        }
        #endregion

        /// <summary>
        /// Only Cancel availability follows the busy state: passing false enables Cancel again.
        /// </summary>
        private void SetUIBusy(bool isBusy)
        {
            CanCancel = !isBusy;
        }
        #endregion


        #region Implements Backgroup Thread
        /// <summary>
        /// Rebuilds and wires the worker only when the field is null, then starts it, or cancels it
        /// if it is already running.
        /// </summary>
        public void RunLoadBgThread()
        {
            if (_bgThreadLoad == null)
                _bgThreadLoad = ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);

            RunThread(_bgThreadLoad);
        }
        #endregion
    }
}
