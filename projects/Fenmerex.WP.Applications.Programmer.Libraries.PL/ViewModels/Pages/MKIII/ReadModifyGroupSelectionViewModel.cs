/*
 * Shows each parameter group of the read/modify model as a selectable button on a wizard page and
 * routes the choice: the expert-parameters entry opens a sub-wizard, and any other group records
 * its index on the model and auto-advances. Pressing Cancel instead starts a BackgroundWorker. The
 * worker writes the model's calibration parameters, and for some tachograph models the
 * preprogrammed calibration parameters, into XmlBuilder captures, then stops the model's comms
 * resources. The completion handler clears the busy state, rethrows any failure and otherwise
 * enables Previous and publishes an auto-previous message. The flags _saveAllComplete and
 * _saveInProgress are shared by Cancel and both worker handlers to decide whether another save
 * starts.
 */
#region Using_Directives
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Threading;
using System.Windows.Media;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;
using System.Globalization;
using System.Threading;
using System.Windows;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using DataCaptureForThirdParty;
using static DataCaptureForThirdParty.XmlBuilder;
#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ReadModifyGroupSelectionViewModel : PageViewModel, IReadModifyGroupSelectionViewModel
    {
        #region Constants
        /// <summary>
        /// Page index the Options getter writes back on every read, so readers always see page 0
        /// whatever page was set before.
        /// </summary>
        private readonly int _currentPage = 0;
        #endregion

        #region Fields
        private PaginatedObservableCollection<ICustomButton> _options;
        private ICustomButton _selectedMenuOption;
        private BackgroundWorker _bgThreadSaveAll;
        private bool _saveAllComplete;
        protected bool _saveInProgress;
        /// <summary>
        /// Culture of the thread that constructs the view model, captured by the field initializer
        /// and later applied to the save worker's thread as both its culture and UI culture.
        /// </summary>
        protected readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;
        #endregion

        #region Private Variables
        private bool _isPageLoading;
        private ITachoType _tachoType;
        private readonly ISettingsDataProvider _settingsProvider;
        private readonly IReadModifyModel _model;
        #endregion

        #region Properties
        public ITachoType CurrentTachoType
        {
            get
            {
                return _tachoType;
            }
            set
            {
                _tachoType = value;
                NotifyOfPropertyChange(() => CurrentTachoType);
            }
        }
        public PaginatedObservableCollection<ICustomButton> Options
        {
            get
            {                
                // Reading Options resets the page each time, so a page change made through the
                // collection lasts only until the next read of this property.
                _options.CurrentPage = _currentPage;
                return _options;
            }
            private set 
            {
                _options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }
        public ICustomButton SelectedMenuOption
        {
            get
            {
                return _selectedMenuOption;
            }
            set
            {
                _selectedMenuOption = value;
                NotifyOfPropertyChange(() => SelectedMenuOption);
            }
        }
        #endregion

        #region Constructor
        /// <summary>
        /// Takes the tachograph type from the settings provider once, so later changes there are
        /// not seen unless CurrentTachoType is set. Previous stays disabled until a save finishes,
        /// and the save worker is wired here, ahead of any Cancel.
        /// </summary>
        public ReadModifyGroupSelectionViewModel(IReadModifyModel model, ISettingsDataProvider settingsProvider)
        {
            _settingsProvider = settingsProvider ?? throw new ArgumentNullException("settingsProvider");
            _model = model ?? throw new ArgumentNullException("readModifyModel");

            CanPrevious = false;
            _tachoType = _settingsProvider.CurrentTacograph;
            HomeButtonAction = EnumHomeButtonAction.ShowButton;
            Description = WPResources.READAndMODIFYDATA;
            _bgThreadSaveAll = ConfigureThread(_bgThreadSaveAll, SaveAllBgThreadDoWork, SaveAllBgThreadCompleted);            
        }
        #endregion

        protected override System.Threading.Tasks.Task OnActivateAsync(CancellationToken cancellationToken)
        {
            // Next is disabled and the busy indicator hidden on every activation, before the base
            // activation runs.
            CanNext = false;
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
           
            return base.OnActivateAsync(cancellationToken);
        }
        public override void Populate()
        {
            // Buttons are built once per instance; later calls keep the existing collection and
            // skip ParentRefresh.
            if (_options != null) return;
            _options = new PaginatedObservableCollection<ICustomButton>();
            // The theme's button image sizes every button: width is the image width plus 50 before
            // scaling, height is the scaled image height.
            ImageSource buttonImage = (ImageSource)SharedResources.TryFindResource("1000_btn_up", null, "Fenmerex.WP.Themes");
            var buttonWidth = ScreenSize.ScaleWidth(buttonImage.Width + 50);
            var buttonHeight = ScreenSize.ScaleHeight(buttonImage.Height);
            
            foreach (ReadModifyParameterGroup group in _model.Groups)
            {
                // Disabled groups still get a button, with IsEnabled false, so every group keeps a
                // position in Options.
                _options.Add(new SelectableButton { AssociatedText = group.Name, Width = buttonWidth, Height = buttonHeight, IsEnabled = group.IsEnabled, Selected = false });
            }

            _options.PageSize = 15;
            Options.CurrentPage = 0;

            // The page is 0 here, so Next starts enabled only when TotalPages is above 1.
            CanNext = Options.CurrentPage < Options.TotalPages - 1;

            ParentRefresh();
        }
        public override bool Cancel()
        {
            Trace.WriteLine("Cancel pressed - running save thread");
            // A save starts only when none has completed and _saveInProgress is false; either way
            // the page then unregisters from the event aggregator and returns false.
            if (!_saveAllComplete && !_saveInProgress)
                RunSaveAllBgThread();

            EA.Publish(new UnregisterWizardFromEA(this));
            return false;
        }
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // A running save worker is asked to cancel and then disposed when the page
            // deactivates.
            DisposeThread(_bgThreadSaveAll);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        #region Command Methods
        public void OptionSelected(ICustomButton optionSelected)
        {
            // Buttons that are not SelectableButton are treated as no selection and raise an
            // SyleliaException.
            SelectedMenuOption = optionSelected as SelectableButton;

            if (SelectedMenuOption == null)
            {
                throw new SyleliaException("Selected Option was NULL", EnumErrorCode.RosyExtraVersion, new SyleliaAppExtendedExceptionInfo());
            }
            // Both sides are lowercased, so text differing only in case from the ExpertParameters
            // resource still opens the sub-wizard; no group index is recorded on that path.
            if (optionSelected.AssociatedText.ToLower() == WPResources.ExpertParameters.ToLower())
            {
                //show second page of selectivity - navigate to sub wizard
                EA.Publish(new InvokeOpenChoiceReadModifySubWizardMessage(_model));
            }
            else
            {
                CanNext = true;
                // IndexOf gives the button's position, which equals the group's index in
                // _model.Groups because Populate added one button per group in that order.
                _model.CurrentGroupIndex = Options.IndexOf(optionSelected);
                EA.Publish(new AutoAdvanceWizardMessage());
            }
        }
        #endregion

        #region Background Thread Methods
        /// <summary>
        /// Creates a worker only when none is passed, then enables cancellation and attaches both
        /// handlers; calling it again on the same worker would attach the handlers a second time.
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
        protected virtual void SaveAllBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // Starts as an empty list, so for tachograph models outside the fetch below the WP190
            // capture is still created, with no parameters.
            var protocols = new List<ReadModify>();

            // Applies the culture captured at construction, so formatting on the worker thread
            // matches the constructing thread.
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            _saveInProgress = false;

            // Cancellation is checked only once, before any work; a request made after this point
            // does not stop the save.
            if (_bgThreadSaveAll.CancellationPending)
            {
                e.Cancel = true;
            }                                               
            else
            {
                try
                {

                    #region Calling GetAll Read/Modify Parameters
                    // The UI culture is switched to en-GB only around the parameter fetch and
                    // restored at the end of this region.
                    var ci = Thread.CurrentThread.CurrentUICulture;
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB"); //Forcing Great Britain formats for File Save/Compare

                    // CalibrationParams is read once; the same list feeds both the escaping step
                    // and the WP188Post capture.
                    var oldParams = _model.CalibrationParams;

                    if (oldParams != null)
                    {
                        var datetimeparam = oldParams.FirstOrDefault(p => p.Type == ReadModifyParameterType.PLAIN_UNRESTRICTED_TEXT);
                        if (datetimeparam != null)
                        {
                            // Only the first plain unrestricted text parameter is escaped, in
                            // place on the model's own object, so "A&B" becomes "A&amp;B" in the
                            // capture and in the model. Cancel only starts the save while
                            // `_saveAllComplete` is false, and that flag is set only after a
                            // successful run.
                            datetimeparam.Value = datetimeparam.Value.Replace("&", "&amp;");
                        }
                    }


                    // True when the model is one of the four named in the negated test, or the
                    // Bulk model; for any other model no preprogrammed calibration parameters are
                    // fetched.
                    if (!(_tachoType.TachoId != EnumSupportedTachographModel.Fenmerex_SE5600_RTM
                     && _tachoType.TachoId != EnumSupportedTachographModel.Fenmerex_SE5600_MTM
                     && _tachoType.TachoId != EnumSupportedTachographModel.Fenmerex_SE5000_RTM_12V
                     && _tachoType.TachoId != EnumSupportedTachographModel.Fenmerex_SE5000_RTM_24V)
                     || _tachoType.TachoId == EnumSupportedTachographModel.Fenmerex_SE5000_Bulk)
                    {
                        protocols = _model.GetAllReadModifyParams(ReadModifyParameterGroupType.PREPROG_CALIB);
                    }

                    Thread.CurrentThread.CurrentUICulture = ci;
                    #endregion



                    if (oldParams != null)
                    {
                        // Each capture is started with CreateNew for its process name before
                        // parameters are added, so WP188Post gets every calibration parameter by
                        // name and value, escaped text included.
                        XmlBuilder.CreateNew(ProcessName.WP188Post);
                        foreach (ReadModify currentParam in oldParams)
                        {
                            XmlBuilder.AddParameter(ProcessName.WP188Post, currentParam.Name, currentParam.Value);
                        }
                        
                    }
                    if (protocols != null)
                    {
                        XmlBuilder.CreateNew(ProcessName.WP190);
                        foreach (ReadModify currentParam in protocols)
                        {
                            XmlBuilder.AddParameter(ProcessName.WP190, currentParam.Name, currentParam.Value);
                        }
                        
                    }
                    
                    // Both flags are set only when both captures were written without throwing;
                    // _saveAllComplete then stops Cancel from starting another save.
                    _saveInProgress = true;
                    _saveAllComplete = true;
                }
                catch (Exception ex)
                {                   
                    SyleliaException se = ex as SyleliaException;
                        // On a timeout SyleliaException the comms resources are left running; any
                        // other failure stops them. The rethrow reaches `SaveAllBgThreadCompleted`
                        // as `e.Error`.
                        if (!(se?.ErrorCode == EnumErrorCode.Timeout))
                        {
                            Trace.WriteLine("SaveAllBgThread finally stopping comms resources");
                            _model.StopCommsResources();
                        }
                    
                    throw;
                }

                // Comms resources are stopped here on success, and in the catch above for
                // non-timeout failures.
                Trace.WriteLine("SaveAllBgThread finally stopping comms resources");
                _model.StopCommsResources();

            }
        }
        /// <summary>
        /// Busy state, the worker and the indicator are all cleared before the error check, so they
        /// are reset even when this handler throws.
        /// </summary>
        protected virtual void SaveAllBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);
            BackgroundWorker worker = sender as BackgroundWorker;
            DisposeThread(worker);
            EA.Publish(new WizardContentBusyIndicatorMessage(false));

            if (e.Error != null)
            {
                // A TimeoutException is wrapped in a communication exception after a reset message
                // naming this class; any other error is rethrown as it is.
                if (e.Error is TimeoutException)
                {
                    EA.Publish(new ForceRenesasResetMessage(this.GetType().Name));
                    throw new SyleliaCommunicationException("Timeout", e.Error, EnumErrorCode.RosyExtraVersion, new SyleliaAppExtendedExceptionInfo());
                }
                else
                {
                    throw e.Error;
                }
            }

            // Reached on success and also on a cancelled run, since cancellation sets no error;
            // both end by enabling Previous and moving back.
            _saveInProgress = false;

            CanPrevious = true;
            EA.Publish(new AutoPreviousWizardMessage());
        }
        private void RunSaveAllBgThread()
        {
            // The worker is recreated only when the field is null; otherwise the constructor's
            // worker is reused.
            if (_bgThreadSaveAll == null)
                _bgThreadSaveAll = ConfigureThread(_bgThreadSaveAll, SaveAllBgThreadDoWork, SaveAllBgThreadCompleted);

            RunThread(_bgThreadSaveAll);
        }
        private void RunThread(BackgroundWorker worker)
        {            
            SetUIBusy(true);
            EA.Publish(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait));

            if (worker == null)
                throw new SyleliaException("Count not load data on background thread", EnumErrorCode.RosyExtraVersion, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Background worker is null", TachoType = _tachoType.TachoId });

            // A busy worker gets a cancellation request instead of a second start, since
            // RunWorkerAsync on a busy BackgroundWorker throws.
            if (worker.IsBusy) worker.CancelAsync();
            else worker.RunWorkerAsync();
        }
        protected void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread == null) return;

            // A running worker is asked to cancel before disposal; setting the parameter to null
            // does not change the caller's reference.
            if (workerThread.IsBusy) workerThread.CancelAsync();
            workerThread.Dispose();
            workerThread = null;
        }
        #endregion

        #region Private Methods
        private void SetUIBusy(bool isBusy)
        {
            _isPageLoading = isBusy;
            // Cancel is disabled while a save runs, so the UI cannot start another save through
            // Cancel meanwhile.
            CanCancel = !isBusy;
        }
        #endregion
    }
}
