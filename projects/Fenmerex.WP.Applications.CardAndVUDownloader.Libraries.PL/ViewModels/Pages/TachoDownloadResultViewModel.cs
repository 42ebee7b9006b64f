/*
 * Runs a tachograph download behind a wizard results page and shows its outcome. Populate starts a
 * BackgroundWorker whose DoWork shows a busy indicator, runs the model's download and, for
 * non-special downloads, validates the downloaded data. When the worker completes, the handler
 * clears the displayed fields and then fills them. Vehicle and time text come from the download
 * metadata, or show as invalid if the download did not complete, followed by validation errors, a
 * skipped-activities note and an Event15 pass/fail with a colour. The completion handler reads its
 * results from the same model and validation model that DoWork filled, so it shows nothing new
 * until the work has finished.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Caliburn.Micro;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Collections.ObjectModel;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages
{
    public class TachoDownloadResultViewModel : PageViewModel, ITachoDownloadResultViewModel
    {
        #region Properties and Delegates

        /// <summary>
        /// Set by ScrollChanged, which keeps only nonzero offsets, so scrolling back to the top
        /// leaves the last nonzero position stored.
        /// </summary>
        public double LatestScrollVerticalOffset { get; set; }

        /// <summary>
        /// The setter swaps in a whole new collection and raises the change event. The completion
        /// handler assigns a fresh collection on each run rather than clearing the old one.
        /// </summary>
        public ObservableCollection<string> Errors
        {
            get { return errors; }
            set
            {
                errors = value;
                NotifyOfPropertyChange(() => Errors);
            }
        }

        public string ErrorCauseColHeading
        {
            get { return errorCauseColHeading; }
            set
            {
                errorCauseColHeading = value;
                NotifyOfPropertyChange(() => ErrorCauseColHeading);
            }
        }

        /// <summary>
        /// The setter stores the raw value and the getter adds the localised label, so setting X
        /// reads back as "&lt;download time label&gt;: X".
        /// </summary>
        public string DownloadTimeMessage
        {
            get { return String.Format(WPResources.DownloadTime + ": {0}", downloadTime); }
            set
            {
                downloadTime = value;
                NotifyOfPropertyChange(() => DownloadTimeMessage);
            }
        }

        public string RegistrationNumberMessage
        {
            get { return String.Format(WPResources.WPVRN + ": {0}", registrationNumber); }
            set
            {
                registrationNumber = value;
                NotifyOfPropertyChange(() => RegistrationNumberMessage);
            }
        }

        public string IdentificationNumberMessage
        {
            get { return String.Format(WPResources.WPVINFullStr + ": {0}", identificationNumber); }
            set
            {
                identificationNumber = value;
                NotifyOfPropertyChange(() => IdentificationNumberMessage);
            }
        }
        public string Event15Message
        {
            // An empty backing value gives an empty message, so no Event15 label is shown unless
            // the completion handler set a result.
            get { return event15 != String.Empty ? String.Format(WPResources.Event15 + ": " + event15) : String.Empty; }
            set
            {
                event15 = value;
                NotifyOfPropertyChange(() => Event15Message);
            }
        }
        /// <summary>
        /// A colour name held as a string. It starts as "Green" and is changed only by the
        /// completion handler.
        /// </summary>
        public string Event15Color
        {
            get { return event15Color; }
            set
            {
                event15Color = value;
                NotifyOfPropertyChange(() => Event15Color);
            }
        }
        public string ActivitiesSkippedMessage
        {
            get { return activitiesSkipped; }
            set
            {
                activitiesSkipped = value;
                NotifyOfPropertyChange(() => ActivitiesSkippedMessage);
            }
        }

        #endregion


        private IVUDownloadModel model;
        private IFileValidationModel validationModel;
        private string registrationNumber;
        private string identificationNumber;
        private string downloadTime;
        private string event15 = String.Empty;
        private string event15Color = "Green";
        private string activitiesSkipped = String.Empty;
        private ObservableCollection<string> errors = new ObservableCollection<string>();
        private string errorCauseColHeading;

        /// <summary>
        /// Sets up the home button and page description and wires the worker once. The download
        /// itself does not start until Populate.
        /// </summary>
        public TachoDownloadResultViewModel(IVUDownloadModel model, IFileValidationModel validationModel)
        {
            this.model = model;
            this.validationModel = validationModel;

            HomeButtonAction = EnumHomeButtonAction.EnabledStayOnPage;
            Description = WPResources.TachoDownloadResult;

            ConfigureBackgroundWorkers();
        }

        public override void Populate()
        {
            // Each call to Populate runs the download again.
            RunLoadBgThread();
        }

        public override bool Cancel()
        {
            // Aborting first lets a PerformDownload still running in DoWork return. The calling
            // thread then blocks for two seconds before the worker is disposed.
            model.AbortDownload();
            System.Threading.Tasks.Task.Delay(2000).Wait();
            DisposeThread(_bgThreadLoad);
            return base.Cancel();
        }

        protected override System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            // Next is disabled each time the page activates. Nothing in this class enables it
            // again.
            CanNext = false;
            return base.OnActivateAsync(cancellationToken);
        }

        public void ScrollChanged(ScrollChangedEventArgs e)
        {
            if (e.VerticalOffset != 0)
            {
                LatestScrollVerticalOffset = e.VerticalOffset;
            }
        }


        #region Background Threading

        public BackgroundWorker _bgThreadLoad;

        public void ConfigureBackgroundWorkers()
        {
            // The field is still null at this point, so ConfigureThread creates a new worker.
            _bgThreadLoad = ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
        }

        /// <summary>
        /// When given an existing worker, this adds the handlers again. That is why RunLoadBgThread
        /// calls it only when the field is null.
        /// </summary>
        static BackgroundWorker ConfigureThread(BackgroundWorker worker, DoWorkEventHandler doWork, RunWorkerCompletedEventHandler workCompleted)
        {
            if (worker == null)
                worker = new BackgroundWorker();

            worker.WorkerSupportsCancellation = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;

            return worker;
        }

        byte[] tachoData;

        protected virtual void LoadBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            WizardContentBusyIndicatorMessage busyMessage = new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false);
            // Published from the worker thread before any work starts.
            EA.Publish(busyMessage); // Publish busy notification.

            // Cancellation is checked only once, before the download. After that, stopping depends
            // on model.AbortDownload.
            if (_bgThreadLoad.CancellationPending)
            {
                e.Cancel = true;
                return;
            }


            model.PerformDownload();

            //Only validate archive download files
            if (!model.Metadata.SpecialDownload)
            {
               // The outcome is kept on validationModel as flags and errors, which the completion
               // handler reads later.
               validationModel.Validate(model.Data);
            }
           
        }

        protected virtual void LoadBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);

            // An exception thrown in DoWork arrives here as e.Error. It is forwarded as a message,
            // but the handler still renders whatever state the model holds.
            if (e.Error != null)
                EA.Publish(new ThreadingExceptionMessage(this, e.Error));

            BackgroundWorker localWorker = sender as BackgroundWorker;
            DisposeThread(localWorker);

            // Resetting before filling stops a rerun from showing errors or messages left from the
            // previous run. Event15Color is not reset here.
            ErrorCauseColHeading = null;
            Errors = new ObservableCollection<string>();
            ActivitiesSkippedMessage = String.Empty;
            Event15Message = String.Empty;

            if (model.DownloadIsComplete)
            {
                RegistrationNumberMessage = model.Metadata.VRN;
                IdentificationNumberMessage = model.Metadata.VIN;
                DownloadTimeMessage = model.Metadata.DownloadDateTime.ToLongDateString();

                // Errors and the heading appear only for non-special downloads flagged as invalid
                // or as having expired certificates.
                if (!model.Metadata.SpecialDownload && (validationModel.InvalidFile || validationModel.ExpiredCertificates))
                {
                    ErrorCauseColHeading = WPResources.ERROR;
                    Errors = new ObservableCollection<string>(validationModel.ValidationErrors);
                }

                if (model.ActivitiesSkipped)
                {
                    ActivitiesSkippedMessage = WPResources.ActivitiesSkipped;
                }

                // Shown only for tachograph data: red "failed" when the Event15 flag is set, green
                // "pass" otherwise. Other data keeps an empty message.
                if (validationModel.Event15 && validationModel.IsTachograph)
                {
                    Event15Message = WPResources.Failed;
                    Event15Color = "Red";
                }
                else if (validationModel.IsTachograph)
                {
                    Event15Message = WPResources.WPPass;
                    Event15Color = "Green";
                }
            }
            else
            {
                // The getters still add their labels, so each line reads "<label>: <invalid
                // text>".
                RegistrationNumberMessage = WPResources.WPInvalid;
                IdentificationNumberMessage = WPResources.WPInvalid;
                DownloadTimeMessage = WPResources.WPInvalid;
            }

            ParentRefresh();
            // Clears the busy indicator that DoWork published.
            WizardContentBusyIndicatorMessage busyMessage = new WizardContentBusyIndicatorMessage(false, null, false);
            EA.Publish(busyMessage);

        }

        /// <summary>
        /// Throws if the worker is null. If the worker is already busy, this only requests
        /// cancellation, so a repeated Populate stops the current run instead of starting a second
        /// one.
        /// </summary>
        static void RunThread(BackgroundWorker worker)
        {
            if (worker == null)
            {
                throw new SyleliaException("Count not load data on background thread", EnumErrorCode.Undefined, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Background worker is null" });
            }
            if (worker.IsBusy)
            {
                worker.CancelAsync();
            }
            else
                worker.RunWorkerAsync();
        }

        protected static void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread == null)
                return;

            // A running worker is asked to cancel and the busy indicator is cleared here, since
            // the completion handler may not be the one to clear it.
            if (workerThread.IsBusy)
            {
                workerThread.CancelAsync();
                WizardContentBusyIndicatorMessage busyMessage = new WizardContentBusyIndicatorMessage(false, null, false);
                EA.Publish(busyMessage); // Publish busy notification.
            }

            workerThread.Dispose();
        }

        void SetUIBusy(bool isBusy)
        {
            // Cancel is allowed only while the page is not busy. In this class it is called only
            // with false, once loading has finished.
            CanCancel = !isBusy;
        }
        #endregion

        #region Main window data loader methods

        public void RunLoadBgThread()
        {
            // Builds a new worker with both handlers if none exists, then hands it to RunThread.
            if (_bgThreadLoad == null)
                _bgThreadLoad = ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
            RunThread(_bgThreadLoad);
        }

        #endregion
    }
}
