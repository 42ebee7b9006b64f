/*
 * Lets the user pick a file, has the injected model validate it, and shows the result as an error
 * list and an Event 15 line. Populate starts a BackgroundWorker. Its work method publishes a busy
 * message, shows the open-file dialog on the UI dispatcher and calls model.Validate on the worker
 * thread. The completed handler then reads the model's flags, fills the bound properties and
 * clears the busy indicator. The fileName field carries the chosen file from the work method to
 * the completed handler; if it is empty there, the wizard is sent back to the previous page.
 */
namespace Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.ViewModels.Pages
{
    using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.CardAndVUDownloader.Libraries.PL.Interfaces;
    using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts.Enums;
    using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages;
    using Fenmerex.WP.Common.XCut.Messages;
    using Fenmerex.WP.Resources.Properties;
    using Fenmerex.WP.Common.Utils;
    using System;
    using System.ComponentModel;
    using System.Collections.ObjectModel;
    using System.IO;
    using System.Windows.Controls;
    using System.Threading;
    using System.Threading.Tasks;
    using Microsoft.Win32;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

    public class FileValidationViewModel : PageViewModel, IFileValidationViewModel
    {
        private IFileValidationModel model;

        /// <summary>
        /// Holds the last nonzero vertical scroll offset reported through ScrollChanged.
        /// </summary>
        public double LatestScrollVerticalOffset { get; set; }

        /// <summary>
        /// Set to the full path in the work method, then replaced by the bare name through the
        /// FileName setter; the completed handler only tests whether it is empty.
        /// </summary>
        private string fileName = null;
        private string event15 = string.Empty;
        private string event15Color = "Green";

        private ObservableCollection<string> errors = new ObservableCollection<string>();
        /// <summary>
        /// The one worker for the load; it is made in the constructor and disposed by both Cancel
        /// and the completed handler.
        /// </summary>
        public BackgroundWorker _bgThreadLoad;

        private string errorCauseColHeading;

        public ObservableCollection<string> Errors
        {
            get => errors;
            set
            {
                errors = value;
                NotifyOfPropertyChange(() => Errors);
            }
        }

        public string ErrorCauseColHeading
        {
            get => errorCauseColHeading;
            set
            {
                errorCauseColHeading = value;
                NotifyOfPropertyChange(() => ErrorCauseColHeading);
            }
        }

        public string FileName
        {
            // The getter always adds the localized label in front, so the empty name set by the
            // constructor still shows the label followed by ": ".
            get => WPResources.FileName + ": " + fileName;
            set
            {
                fileName = value;
                NotifyOfPropertyChange(() => FileName);
            }
        }

        public FileValidationViewModel(IFileValidationModel model)
            : base()
        {
            this.model = model;
            this.HomeButtonAction = EnumHomeButtonAction.GotoMainScreen;
            Description = WPResources.FileValidation;

            FileName = "";

            // The worker is made here so that it exists before Populate starts it.
            ConfigureBackgroundWorkers();
        }

        public override void Populate()
        {
            RunLoadBgThread();
        }

        public override bool Cancel()
        {
            // Cancels the dialog-and-validate run if it is still going, then lets the base page
            // handle the cancel.
            DisposeThread(_bgThreadLoad);
            return base.Cancel();
        }

        protected override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Nothing follows this page, so only going back is enabled.
            this.CanNext = false;
            this.CanPrevious = true;

            return base.OnActivateAsync(cancellationToken);
        }

        public void ConfigureBackgroundWorkers()
        {
            // Call this once per worker: ConfigureThread subscribes the handlers again on every
            // call, so a second call on the same worker would run each handler twice.
            _bgThreadLoad = ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
        }

        #region Global Functions

        /// <summary>
        /// Define a background thread
        /// </summary>
        private static BackgroundWorker ConfigureThread(BackgroundWorker worker,
                                                        DoWorkEventHandler doWork,
                                                        RunWorkerCompletedEventHandler workCompleted)
        {
            // A new worker is made only when none is passed; either way cancellation is turned on
            // and both handlers are subscribed.
            if (worker == null) worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;
            return worker;
        }

        /// <summary>
        /// Default Thread to let the user select a file and validate it
        /// </summary>
        protected virtual void LoadBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // Shows the busy indicator; LoadBgThreadCompleted publishes the matching false message
            // at its end.
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));
            // The flag is checked only here, before the dialog; once the dialog is shown the run
            // goes on to the end.
            if (_bgThreadLoad.CancellationPending)
            { e.Cancel = true; return; }

            // Cleared before the dialog so that a closed or cancelled dialog leaves it null and
            // the completed handler moves the wizard back.
            fileName = null;
            // The dialog is made and shown on the UI thread: a common dialog may only be shown on
            // the thread that made it.
            OpenFileDialog dialog = null;
            bool? fileSelected = null;
            System.Windows.Application.Current.Dispatcher.Invoke(() =>
            {
                dialog = new OpenFileDialog();
                fileSelected = dialog.ShowDialog();
            });

            // ShowDialog returns a nullable bool, so both false and null mean that no file was
            // chosen.
            if (fileSelected == true)
            {
                fileName = dialog.FileName;

                // Validation runs on the worker thread; the completed handler reads its outcome
                // from the model's flags and ValidationErrors.
                model.Validate(fileName);

                // Goes through the setter, which stores the bare name in fileName and raises the
                // change for the bound label.
                FileName = Path.GetFileName(fileName);
            }           
        }

        protected virtual void LoadBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // SetUIBusy(false) only turns Cancel back on.
            SetUIBusy(false);

            // An exception thrown in the work method arrives here as e.Error and is published, not
            // rethrown; the handler then still goes on to the fileName check.
            if (e.Error != null) EA.Publish(new ThreadingExceptionMessage(this, e.Error));

            BackgroundWorker bw = sender as BackgroundWorker;
            // The worker is disposed after each run, but the field keeps it, and RunLoadBgThread
            // replaces it only when the field is null.
            DisposeThread(bw);

            if (!string.IsNullOrEmpty(fileName))
            {
                // Errors are filled for an invalid file or expired certificates; otherwise
                // the list is cleared.
                if (model.InvalidFile || model.ExpiredCertificates)
                {
                    ErrorCauseColHeading = WPResources.ERROR;
                    Errors = new ObservableCollection<string>(model.ValidationErrors);
                }
                else
                {
                    ErrorCauseColHeading = null;
                    Errors = new ObservableCollection<string>();
                }

                // The Event 15 result is only set for tachograph files; for other files the
                // message is cleared.
                if (model.Event15 && model.IsTachograph)
                {
                    // For example, a tachograph file with Event15 true shows the Failed text in
                    // red, and with Event15 false it shows the pass text in green.
                    Event15Message = WPResources.Failed;
                    Event15Color = "Red";
                }
                else if (model.IsTachograph)
                {
                    Event15Message = WPResources.WPPass;
                    Event15Color = "Green";
                }
                else
                {
                    Event15Message = string.Empty;
                    Event15Color = "Green";
                }
            }
            else
            {
                // No file was chosen, so the wizard goes back to the previous page by itself.
                EA.Publish(new AutoPreviousWizardMessage());
            }

            ParentRefresh();

            EA.Publish(new WizardContentBusyIndicatorMessage(false));
        }

        protected static void DisposeThread(BackgroundWorker workerThread)
        {
            // A null worker is ignored, so Cancel can be called before any worker exists.
            if (workerThread == null) return;

            // A running worker is asked to cancel, and the busy indicator is cleared at once.
            if (workerThread.IsBusy)
            {
                workerThread.CancelAsync();
                EA.Publish(new WizardContentBusyIndicatorMessage(false));
            }

            workerThread.Dispose();
        }

        private static void RunThread(BackgroundWorker worker)
        {
            // A null worker is an error here; RunLoadBgThread makes a worker first, so it does not
            // pass null.
            if (worker == null)
                throw new Common.XCut.SyleliaExceptions.SyleliaException("Count not load data on background thread",
                    Common.XCut.Enum.EnumErrorCode.HUNG_THREAD, new Common.XCut.SyleliaExceptions.SyleliaAppExtendedExceptionInfo() { SupportingData = "Background worker is null" });

            // A call during a run requests cancellation instead of starting a second run, because
            // RunWorkerAsync on a busy worker throws InvalidOperationException.
            if (worker.IsBusy) worker.CancelAsync();
            else worker.RunWorkerAsync();
        }

        public string Event15Message
        {
            // An empty field gives an empty string with no label; otherwise the text is the Event
            // 15 label, ": " and the stored result, such as the Failed text.
            get => event15 != string.Empty ? string.Format(WPResources.Event15 + ": " + event15) : string.Empty;
            set
            {
                event15 = value;
                NotifyOfPropertyChange(() => Event15Message);
            }
        }

        public string Event15Color
        {
            get => event15Color;
            set
            {
                event15Color = value;
                NotifyOfPropertyChange(() => Event15Color);
            }
        }

        public void ScrollChanged(ScrollChangedEventArgs e)
        {
            // A zero offset is not stored, so scrolling back to the top keeps the earlier value:
            // offsets of 120 and then 0 leave 120.
            if (e.VerticalOffset != 0)
            {
                LatestScrollVerticalOffset = e.VerticalOffset;
            }
        }

        private void SetUIBusy(bool isBusy)
        {
            // set all mechanisms so that the UI is in a busy state and the user can not cancel or navigate to another screen until process is complete
            CanCancel = !isBusy;
        }

        public void RunLoadBgThread()
        {
            // Run Load Background thread
            if (_bgThreadLoad == null)
                _bgThreadLoad = ConfigureThread(_bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
            RunThread(_bgThreadLoad);
        }

        #endregion
    }
}
