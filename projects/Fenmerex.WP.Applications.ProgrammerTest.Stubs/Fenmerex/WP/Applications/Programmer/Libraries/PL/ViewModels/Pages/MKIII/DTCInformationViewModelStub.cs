/*
 * A wizard page that reads diagnostic trouble codes through a model on a background worker and
 * shows them two per page. Populate starts the read only while no list is held. The read's
 * completion handler builds the paged collection and sets Next and Previous. The wizard's Next and
 * Back then step through pages inside the collection before Next leaves the page. ClearDTCList
 * runs a second worker that clears the codes and resets the view to "none found". Both workers
 * share one cancellation source, which deactivation cancels before it disposes the workers and the
 * model.
 */
using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class DTCInformationViewModelStub : 
        PageViewModel, IDTCInformationViewModel
    {
        #region Object Members

        /// <summary>
        /// String values bound to the two visibility properties.
        /// </summary>
        private const string ItemCollapsed = "Collapsed";
        private const string ItemVisible = "Visible";
        private const string ItemHidden = "Hidden";

        /// <summary>
        /// Captured from the thread that constructs the page and applied to the read worker's
        /// thread, so the model builds its text in that same culture.
        /// </summary>
        private readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;
        private readonly IDTCInformationModel _model;
        /// <summary>
        /// The paged view of _initialList. It is rebuilt on each successful read and set to null
        /// after a clear.
        /// </summary>
        private PaginatedObservableCollection<IDTCInformation> _options;
        
        /// <summary>
        /// The model's raw result. Null means no list is held, either never read or cleared, and
        /// Populate uses that to decide whether to read.
        /// </summary>
        private ObservableCollection<IDTCInformation> _initialList;
        private BackgroundWorker _getDTCList;
        private BackgroundWorker _clearDTCList;
       
        /// <summary>
        /// A single source passed to both model calls. The completion handlers dispose it, and
        /// Populate replaces it once it has been cancelled.
        /// </summary>
        private CancellationTokenSource _cancellationToken;

        private string _showNoDTCsFound = ItemCollapsed;
        private string _showMainText = ItemVisible;

        #endregion

        #region Object Properties

        public PaginatedObservableCollection<IDTCInformation> Options
        {
            get
            {
                return _options;
            }
            set
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public string ShowNoDTCsFound
        {
            get
            {
                return _showNoDTCsFound;
            }
            set
            {
                _showNoDTCsFound = value;
                NotifyOfPropertyChange(() => ShowNoDTCsFound);
            }
        }

        public string ShowMainText
        {
            get
            {
                return _showMainText;
            }
            set
            {
                _showMainText = value;
                NotifyOfPropertyChange(() => ShowMainText);
            }
        }

        #endregion

        #region Object Constructors
        
        /// <summary>
        /// Both the list text and the "none found" text start collapsed, so nothing shows until a
        /// read completes.
        /// </summary>
        public DTCInformationViewModelStub(IDTCInformationModel model)
        {
            if (model == null) throw new ArgumentNullException("model");
            _model = model;
            Description = WPResources.DTC;

            ConfigureBackgroundWorker();

            ShowMainText = ItemCollapsed;
            ShowNoDTCsFound = ItemCollapsed;

            CanNext = false;
        }
        #endregion

        #region Method Overrides

        public override void Populate()
        {
            // A token cancelled when the page was last left is replaced before a new read.
            if (_cancellationToken.IsCancellationRequested)
                _cancellationToken = new CancellationTokenSource();
            // A held list is not re-read. After a clear, _initialList is null, so the next
            // Populate reads again.
            if (_initialList == null)
            RunGetDTCListThread();
        }

        /// <summary>
        /// Leaving the page cancels the token the workers' model calls check, then cancels and
        /// disposes both workers and disposes the model.
        /// </summary>
        protected override async System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // The completion handlers may already have disposed the source, in which case Cancel
            // throws ObjectDisposedException. That exception is ignored.
            try
            {
                _cancellationToken.Cancel();
            }
            catch (ObjectDisposedException)
            {
            }
            DisposeThread(_getDTCList);
            DisposeThread(_clearDTCList);

            _model.Dispose();

            await base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Example with TotalPages = 3. From page 0 the view moves to 1, CanNext is true and false
        /// is returned. From 1 it moves to 2, CanNext becomes false and false is returned. From 2
        /// the check 3 &lt;= 3 moves CurrentPage to 3 and true is returned.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            if (Options != null)
            {
                if ((Options.CurrentPage + 1 <= Options.TotalPages)) 
                {
                    Options.CurrentPage += 1;
                    NotifyOfPropertyChange(() => Options);
                    CanPrevious = true;
                }
                CanNext = Options.CurrentPage + 1 < Options.TotalPages;

                ParentRefresh();

                // Returns true only once past the last page, so Next shows the next page of codes
                // and the wizard moves on only from the last page.
                return Options.CurrentPage >= Options.TotalPages;
            }
            return false;
        }

        /// <summary>
        /// Always returns false, so Back only steps to earlier pages and never leaves this page.
        /// Example: on page 1 it moves to 0 and CanPrevious becomes false.
        /// </summary>
        public override bool CanWizardMoveBackwards()
        {
            if (Options != null)
            {
                if ((Options.CurrentPage - 1 >= 0))
                {
                    Options.CurrentPage -= 1;
                    NotifyOfPropertyChange(() => Options);
                    CanNext = true;
                }
                CanPrevious = Options.CurrentPage > 0;

                ParentRefresh();

                return false;
            }
            return false;
        }
        

        #endregion

        #region ThreadWorkers
        /// <summary>
        /// Creates only the pieces that are missing, so calling it again neither adds duplicate
        /// handlers nor replaces a live worker.
        /// </summary>
        private void ConfigureBackgroundWorker()
        {
            if (_cancellationToken == null)
                _cancellationToken = new CancellationTokenSource();
          
            if (_getDTCList == null)
            {
                _getDTCList = new BackgroundWorker { WorkerSupportsCancellation = true };
                _getDTCList.DoWork += GetDTCListDoWork;
                _getDTCList.RunWorkerCompleted += GetDTCListRunWorkerCompleted;
            }

            if (_clearDTCList == null)
            {
                _clearDTCList = new BackgroundWorker { WorkerSupportsCancellation = true };
                _clearDTCList.DoWork += ClearDTCListDoWork;
                _clearDTCList.RunWorkerCompleted += ClearDTCListRunWorkerCompleted;
            }
        }
        
        /// <summary>
        /// When the worker is missing this only creates it, and the read starts on a later call. A
        /// busy worker gets a cancellation request instead of a second run.
        /// </summary>
        private void RunGetDTCListThread()
        {
            if (_getDTCList == null)
            {
                ConfigureBackgroundWorker();
            }
            else
            {
                if (_getDTCList.IsBusy)
                    _getDTCList.CancelAsync();
                else
                    _getDTCList.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on a thread-pool thread. The result goes into the field that the completion handler
        /// reads.
        /// </summary>
        private void GetDTCListDoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

             _initialList = _model.BuildDTCList(_cancellationToken);

        }

        private void GetDTCListRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // On failure the token and worker are disposed and the error is rethrown from the
            // completion handler.
            if (e.Error != null)
            {
                Trace.WriteLine("GetDTCListRunWorkerCompleted EventArgs error = " + e.Error.Message);

                _cancellationToken.Dispose();

                var bw = sender as BackgroundWorker;

                DisposeThread(bw);

                throw e.Error;
            }

            // When cancelled (the page was left), the model is disposed and the read leaves no
            // DTC comms open, so only the token is released; the view keeps its current state.
            if (_cancellationToken.IsCancellationRequested)
            {
                _cancellationToken.Dispose();
            }
            else
            {
                var backgroundWorker = sender as BackgroundWorker;

                DisposeThread(backgroundWorker);

                // A null list and an empty list both lead to the "none found" view with Next
                // disabled.
                if (_initialList != null)
                {
                    if (_initialList.Count == 0)
                    {
                        ShowNoDTCsFound = ItemVisible;
                        ShowMainText = ItemCollapsed;
                        CanNext = false;
                    }
                    else
                    {
                        ShowMainText = ItemVisible;
                        ShowNoDTCsFound = ItemCollapsed;

                        // Two codes per page. Three or more codes give more than one page, and
                        // only then can the paging buttons be enabled.
                        _options = new PaginatedObservableCollection<IDTCInformation>
                        {
                            PageSize = 2
                        };

                        foreach (var item in _initialList)
                        {
                            _options.Add(item);
                        }
                        
                        NotifyOfPropertyChange("Options");

                        if (_initialList.Count > 2)
                        {
                            // A new collection sits at page 0, so Next is enabled when TotalPages
                            // is above 1 and Previous stays disabled.
                            CanNext = _options.CurrentPage < _options.TotalPages - 1;
                            CanPrevious = _options.CurrentPage > 0;
                        }
                        else
                        {
                            CanNext = false;
                            CanPrevious = false;
                        }
                        
                    }
                }
                else
                {
                    ShowNoDTCsFound = ItemVisible;
                    ShowMainText = ItemCollapsed;
                    CanNext = false;
                }

                // Hides the busy indicator on both the empty and non-empty paths, then refreshes
                // the parent wizard so the new Next and Previous states show.
                EA.Publish(new WizardContentBusyIndicatorMessage(false));

                ParentRefresh();
            }
        }

        private void RunClearDTCListThread()
        {
            if (_clearDTCList == null)
            {
                ConfigureBackgroundWorker();
            }
            else
            {
                if (_clearDTCList.IsBusy)
                    _clearDTCList.CancelAsync();
                else
                    _clearDTCList.RunWorkerAsync();
            }
        }

        /// <summary>
        /// Runs on the worker thread, so the busy message and the ShowMainText change are raised
        /// from that thread.
        /// </summary>
        private void ClearDTCListDoWork(object sender, DoWorkEventArgs e)
        {
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));
            ShowMainText = ItemHidden;
            _model.ClearAllDTCs(_cancellationToken);
        }

        private void ClearDTCListRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                // On failure the model's DTC comms are closed before the token and worker are
                // disposed and the error is rethrown.
                _model.CloseDTCComms();

                _cancellationToken.Dispose();

                var bw = sender as BackgroundWorker;

                DisposeThread(bw);

                throw e.Error;
            }

            // When cancelled (the page was left), the clear has closed its own DTC comms and the
            // model is disposed, so only the token is released.
            if (_cancellationToken.IsCancellationRequested)
            {
                _cancellationToken.Dispose();
            }
            else
            {
                var backgroundWorker = sender as BackgroundWorker;

                DisposeThread(backgroundWorker);

                // After a successful clear the view shows "none found" with paging disabled. Both
                // lists are emptied and set to null, so the next Populate reads the codes again.
                ShowNoDTCsFound = ItemVisible;
                ShowMainText = ItemCollapsed;
                CanNext = false;
                CanPrevious = false;

                if (_options != null)
                {
                    _options.Clear();
                    _options = null;
                }

                if (_initialList != null)
                {
                    _initialList.Clear();
                    _initialList = null;
                }
                EA.Publish(new WizardContentBusyIndicatorMessage(false));
                ParentRefresh();
            }
        }

        /// <summary>
        /// A null worker is ignored. A busy one gets a cancellation request before it is disposed.
        /// </summary>
        private void DisposeThread(BackgroundWorker thread)
        {
            if (thread != null)
            {
                if (thread.IsBusy) thread.CancelAsync();
                thread.Dispose();
            }
        }
        #endregion

        #region Caliburn micro methods

        /// <summary>
        /// Empties the visible collection at once, before the clear worker runs, so the codes
        /// disappear from the view immediately.
        /// </summary>
        public void ClearDTCList()
        {
            _options.Clear();
            NotifyOfPropertyChange(() => Options);
            RunClearDTCListThread();
        }
        #endregion
    }
}
