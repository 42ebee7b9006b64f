/*
 * Lets the user view and edit parameters that a model supplies in groups, one screen page at a
 * time, with loading and saving done on background workers. A load worker fetches the current
 * group into readModifyParams, and its completion handler styles the items and paginates them into
 * Options for the view. Back and Next first step through the pages of the current group and then
 * ask the model for an adjacent group, which starts another load. Selecting an item opens a
 * keyboard sub-wizard or applies a list value, and the individual-save worker writes each edit.
 * Cancel runs a save-all whose completion moves the wizard back.
 */
namespace Fenmerex.WP.Applications.SE5000CS.Libraries.PL.ViewModels.Pages.MKIII
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Globalization;
    using System.Threading;
    using System.Windows.Media;
    using BL.Interfaces.Models;
    using Common.Controls.MKIIIButtonLib.Models;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.Helpers.CaliburnMicroExtensions;
    using Common.Services.Contracts.KLine.TachoProvider.DataModels;
    using Common.Services.Contracts.KLine.TachoProvider.DataProviders;
    using Common.XCut.DTO;
    using Common.XCut.Enum;
    using Frameworks.WizardFramework.Contracts.UI.ViewContexts;
    using Messages;
    using SyleliaExceptions = Common.XCut.SyleliaExceptions;
    using Frameworks.WizardFramework.Libraries.Messages;
    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
    using Common.Controls.ControlsXCut.KeyBoardControl.Enums;
    using Resources.Properties;
    using Interfaces;

    public class OEMPartNumberViewModel : PageViewModel, IOEMPartNumberViewModel
    {
        /// <summary>
        /// Both orientations show seven items per page; GetPageSize picks between them using the
        /// landscape flag.
        /// </summary>
        private const int MAX_PARAMETERS_PER_PAGE_LANDSCAPE = 7;
        private const int MAX_PARAMETERS_PER_PAGE_PORTRAIT = 7;

        /// <summary>
        /// Read once from the data provider in the constructor; its TachoId is attached to the
        /// error information raised by this page.
        /// </summary>
        private readonly ITachoType tachoType;

        /// <summary>
        /// The _model, set via DI
        /// </summary>
        protected readonly IOEMPartNumberModel model;
        /// <summary>
        /// Stays null until the first load finishes; Populate treats a non-null list as data
        /// already present and skips reloading. The workers replace it from background threads.
        /// </summary>
        protected List<ReadModify> readModifyParams;
        private BackgroundWorker bgThreadLoad;
        private BackgroundWorker bgThreadSaveAll;
        protected BackgroundWorker _bgThreadSaveIndividual;
        /// <summary>
        /// Set only after SaveChangedData returns without error; CanWizardMoveBackwards returns it,
        /// so the wizard leaves the page backwards only after a full save.
        /// </summary>
        private bool saveAllComplete;
        /// <summary>
        /// Together with saveAllComplete, stops Cancel from starting another save-all while a save
        /// is underway.
        /// </summary>
        protected bool saveInProgress;
        /// <summary>
        /// Mirrors the busy state set by SetUIBusy; while true, both navigation checks refuse to
        /// move and disable Back and Next.
        /// </summary>
        private bool isPageLoading;
        /// <summary>
        /// One-shot flags that tell ConvertToPageableCollection which page to open after a group
        /// change: the last page when going back, the first when going forward. Each is cleared
        /// once used.
        /// </summary>
        private bool movedToPreviousGroup;
        private bool movedToNextGroup;
        private PaginatedObservableCollection<ReadModify> parameterOptions = new PaginatedObservableCollection<ReadModify>();
        private bool landscape = true;

        private string parameterColHeading;
        private string parameterSettingColHeading;
        private string parameterValuesColHeading;
        /// <summary>
        /// Captured on the thread that builds the view model, so the workers can apply the same
        /// culture to their own threads before calling the model.
        /// </summary>
        protected readonly CultureInfo _ci = Thread.CurrentThread.CurrentCulture;

        // Method Definitions==================================
        /// <summary>
        /// Initializes a new instance of the <see cref="OEMPartNumberViewModel"/> class.
        /// </summary>
        /// <param name="model">The model.</param>
        /// <param name="pageViewContext">The page view context.</param>
        /// <param name="tachoType">The tacho data provider.</param>
        public OEMPartNumberViewModel(IOEMPartNumberModel model, IPageViewContext pageViewContext, ITachoDataProvider tachoType)
        {
            // tachoType is checked before model, so a null provider is reported even when model is
            // also null.
            if (tachoType == null)
                throw new ArgumentNullException("tachoType", "ReadModifyViewModel::Constructor");

            this.model = model ?? throw new ArgumentNullException("model", "ReadModifyViewModel::Constructor");

            this.tachoType = tachoType.GetTachoTypeFromDB();

            // Keeps the displayed collection's page in step with the model; the paging code here
            // changes model.CurrentPage and relies on this handler to move parameterOptions.
            model.CurrentPageChanged += (s, e) => parameterOptions.CurrentPage = e.CurrentPage;

            Description = WPResources.WPOEMPartNumbers;

            // Workers exist from construction onward; the Run methods recreate any that are null.
            ConfigureBackgroundWorkers();
        }

        public PaginatedObservableCollection<ReadModify> Options
        {
            get { return parameterOptions; }
            set
            {
                parameterOptions = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public string ParameterColHeading
        {
            get { return parameterColHeading; }
            set
            {
                parameterColHeading = value;
                NotifyOfPropertyChange(() => ParameterColHeading);
            }
        }

        public string ParameterSettingColHeading
        {
            get { return parameterSettingColHeading; }
            set
            {
                parameterSettingColHeading = value;
                NotifyOfPropertyChange(() => ParameterSettingColHeading);
            }
        }

        public string ParameterValuesColHeading
        {
            get { return parameterValuesColHeading; }
            set
            {
                parameterValuesColHeading = value;
                NotifyOfPropertyChange(() => ParameterValuesColHeading);
            }
        }

        /// <summary>
        /// Back first pages within the current group, then moves to the previous group. Example: on
        /// page 2 of a group, model.CurrentPage becomes 1 and the handler moves Options; on page 0
        /// with a previous group, that group is loaded in the background and opens on its last
        /// page.
        /// </summary>
        public override bool CanWizardMoveBackwards()
        {
            if (isPageLoading)
            {
                CanNext = false;
                CanPrevious = false;
                return false;
            }

            if (parameterOptions.CurrentPage > 0)
            {
                model.CurrentPage = model.CurrentPage - 1;
                NotifyOfPropertyChange(() => Options);
                CanNext = true;
            }
            else
            {
                bool newGroup = model.GetPreviousGroup();
                if (newGroup)
                {
                    movedToPreviousGroup = true;
                    RunLoadBgThread();                   
                    NotifyOfPropertyChange(() => Options);
                    CanNext = true;
                }
            }
            SetColumnLabels();
            
            CanPrevious = parameterOptions.CurrentPage != 0 || model.PreviousGroupExists;

            ParentRefresh();

            // Returning false keeps the wizard on this page; it steps back only once
            // saveAllComplete is true after a save-all.
            return saveAllComplete;
        }

        private bool DetermineCanPrevious()
        {
            return parameterOptions.CurrentPage != 0 || model.PreviousGroupExists;
        }

        /// <summary>
        /// Mirrors CanWizardMoveBackwards for Next, opening a newly loaded group on its first page.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            if (isPageLoading)
            {
                CanNext = false;
                CanPrevious = false;
                return false;
            }

            if (parameterOptions.CurrentPage < parameterOptions.TotalPages - 1)
            {
                model.CurrentPage = model.CurrentPage + 1;
                NotifyOfPropertyChange(() => Options);
                CanPrevious = true;
            }
            else
            {
                bool newGroup = model.GetNextGroup();
                if (newGroup)
                {
                    movedToNextGroup = true;
                    RunLoadBgThread();
                    NotifyOfPropertyChange(() => Options);
                    CanPrevious = true;
                }
            }
            SetColumnLabels();

            CanNext = DetermineCanNext();

            ParentRefresh();

            // Next never leaves this page through the wizard; it only pages or changes group here.
            return false;
        }

        /// <summary>
        /// With 3 pages and page 1 showing, 1 &lt; 2, so Next stays enabled; on page 2 it depends
        /// on whether the model reports a next group.
        /// </summary>
        private bool DetermineCanNext()
        {
            return parameterOptions.CurrentPage < parameterOptions.TotalPages - 1 || model.NextGroupExists;
        }

        /// <summary>
        /// Subscribes to the event aggregator on each call and resets both save flags, so a Cancel
        /// after returning to the page starts a save-all again.
        /// </summary>
        public override void Populate()
        {
            EA.Subscribe(this);

            saveAllComplete = false;
            saveInProgress = false;
            SetColumnLabels();

            try
            {
                // Data is already loaded: keep the existing list and page position instead of
                // asking the model again.
                if (readModifyParams != null)
                    return;

                CanNext = false;
                CanPrevious = false;

                // The load runs asynchronously, so the CanNext and Description set below use the
                // data present before the load; LoadBgThreadCompleted sets them again once the new
                // list arrives.
                RunLoadBgThread();

                CanNext = parameterOptions.CurrentPage < parameterOptions.TotalPages - 1 || model.NextGroupExists;

                Description = model.GroupTitle;
                ParentRefresh();
            }
            catch (Exception exception)
            {
                // Communication errors propagate without stopping comms resources; any other
                // failure stops them before the exception is rethrown.
                if (!(exception is SyleliaExceptions.SyleliaException syleliaException && syleliaException.ErrorCode == EnumErrorCode.ERR_COMMUNICATION))
                {
                    model.StopCommsResources();
                }
                throw;
            }
        }

        private void SetColumnLabels()
        {
            ParameterColHeading = WPResources.PARAMETER;
            ParameterSettingColHeading = WPResources.Setting;
            ParameterValuesColHeading = WPResources.WPParameters;
        }

        /// <summary>
        /// Cancels this instance.
        /// </summary>
        /// <returns></returns>
        public override bool Cancel()
        {
            Trace.WriteLine("Cancel pressed - running save thread");

            // The save-all starts only once; its completion handler publishes
            // AutoPreviousWizardMessage, which is what moves the wizard back.
            if (!saveAllComplete && !saveInProgress)
                RunSaveAllBgThread();

            EA.Publish<UnregisterWizardFromEA>(new UnregisterWizardFromEA(this));
            EA.Publish<UnregisterWizardFromEA>(new UnregisterWizardFromEA(this));
            // Returns false to the wizard framework; leaving the page is driven by the save-all
            // completion.
            return false;
        }
        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            // On deactivation the page stops receiving aggregator messages, and each of the three
            // workers is cancelled if running and then disposed.
            EA.Unsubscribe(this);

            DisposeThread(bgThreadLoad);
            DisposeThread(bgThreadSaveAll);
            DisposeThread(_bgThreadSaveIndividual);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Called when [error].
        /// </summary>
        /// <returns></returns>
        public override bool OnError()
        {
            // Returns true for every error without further handling.
            return true;
        }

        private int GetPageSize()
        {
            return landscape ? MAX_PARAMETERS_PER_PAGE_LANDSCAPE : MAX_PARAMETERS_PER_PAGE_PORTRAIT;
        }

        private void MapObjectToCollection()
        {   //map to UI display objects        
            // Does nothing until a load has produced a list.
            if (readModifyParams != null)
            {
                for (int i = 0; i < readModifyParams.Count; i++)
                {
                    bool isUnknownValid = false;                  
                    // Edited (dirty) parameters are shown bold in a highlight colour and all
                    // others in black at normal weight, so the user can see which values were
                    // changed.
                    if (readModifyParams[i].IsDirty || isUnknownValid)
                    {
                        readModifyParams[i].FColor = new SolidColorBrush(Color.FromArgb(255, 13, 135, 201)).ToString();
                        readModifyParams[i].FFontWeight = "Bold";
                    }
                    else
                    {
                        readModifyParams[i].FColor = new SolidColorBrush(Color.FromArgb(255, 0, 0, 0)).ToString();
                        readModifyParams[i].FFontWeight = "Normal";
                    }
                }

                // The new collection starts without the old page position;
                // ConvertToPageableCollection restores it from model.CurrentPage.
                parameterOptions = ConvertToPageableCollection(readModifyParams);
                NotifyOfPropertyChange(() => Options);
            }
        }

        /// <summary>
        /// Wraps the list in a paginated collection sized by GetPageSize, applies any pending
        /// group-change flag, and sets the page from the model. Example: moving back into a group
        /// whose collection reports 3 pages sets model.CurrentPage to 2; an empty group reporting 0
        /// pages gives 0 rather than -1.
        /// </summary>
        public PaginatedObservableCollection<ReadModify> ConvertToPageableCollection(List<ReadModify> readModifyParams)
        {
            PaginatedObservableCollection<ReadModify> paginatedReadModifyParams = new PaginatedObservableCollection<ReadModify>(readModifyParams);
            paginatedReadModifyParams.PageSize = GetPageSize();

            if (movedToPreviousGroup)
            {
                model.CurrentPage = (paginatedReadModifyParams.TotalPages == 0) ? 0 : paginatedReadModifyParams.TotalPages - 1;
                movedToPreviousGroup = false;
            }

            if (movedToNextGroup)
            {
                model.CurrentPage = 0;
                movedToNextGroup = false;
            }

            paginatedReadModifyParams.CurrentPage = model.CurrentPage;

            return paginatedReadModifyParams;
        }

        /// <summary>
        /// Builds the keyboard request for a free-text parameter and hands it to the keyboard
        /// sub-wizard through the event aggregator; the keyboard calls KeyboardEnterPressed when
        /// the user confirms.
        /// </summary>
        public void ParameterTextBoxSelected(string labelText, string text, int minParamLength, int maxParamLength, double minValue, double maxValue,
            KeyboardInputType keyboardType, KeyboardDataType paramDataType, KeyboardInputType parameterType = KeyboardInputType.ALP)
        {
            string defaultContent = "";
            defaultContent = text;

            // For the hardware number entry with a 28-character minimum, the user types exactly 19
            // characters into an empty field; CheckForVmEcuHwNum later prepends the fixed
            // 9-character prefix, which gives 28 again.
            if (labelText == WPResources.WPVehicleManufacturerHardwareNumber)
            {
                if (minParamLength == 28)
                {
                    minParamLength = 19;
                    maxParamLength = 19;
                    defaultContent = string.Empty;
                }
            }
            ParameterEx oemPartNumberParameter = new ParameterEx
            {
                MinParamLength = minParamLength,
                MaxParamLength = maxParamLength,
                ParameterType = parameterType,
                ParamIdentifier = labelText,
                ParamContent = String.Empty,
                MinParamValue = minValue,
                MaxParamValue = maxValue,
                DataType = paramDataType,
                CultureCode = model.CurrentLanguageCultureCode,
                EnterPressed = KeyboardEnterPressed,
                ValidationCallback = null,
                KeyboardType = keyboardType,
                DefaultContent = defaultContent
            };

            // Remembers which parameter is being edited; KeyboardEnterPressed and
            // CheckForVmEcuHwNum look it up by this name, so the identifier must equal the item's
            // Name.
            model.Parameter = ((Parameter)oemPartNumberParameter).ParamIdentifier;
            EA.Publish<InvokeKeyboardSubWizardMessage>(new InvokeKeyboardSubWizardMessage(oemPartNumberParameter));
        }

        public void KeyboardEnterPressed(string newPropertyValue)
        {
            // A name with no match raises an application error that carries the tacho id and the
            // parameter name.
            var parameterSet = readModifyParams.Find(param => param.Name.Equals(model.Parameter));
            if (parameterSet == null)
                throw new SyleliaExceptions.SyleliaException("Could not determine ReadModify parameter", EnumErrorCode.ERR_UNKNOWN,
                    new SyleliaExceptions.SyleliaAppExtendedExceptionInfo() { TachoType = tachoType.TachoId, SupportingData = "Parameter = " + model.Parameter.ToString() });

            // Only the value changes here; the individual-save worker then writes the list through
            // the model.
            parameterSet.Value = newPropertyValue;

            RunSaveIndividualBgThread();
        }

        public void OptionSelected(ReadModify clickedItem)
        {
            // Only items with metadata and no value list open the keyboard; value-list items go
            // through ValueListSelected, and any other item is ignored.
            if (clickedItem.Metadata != null && clickedItem.ValueList == null)
            {
                ParameterTextBoxSelected(clickedItem.Name, clickedItem.Value,
                    clickedItem.Metadata.MinParameterLength, clickedItem.Metadata.MaxParameterLength,
                    clickedItem.Metadata.MinValue, clickedItem.Metadata.MaxValue,
                    clickedItem.Metadata.KeyboardKeyboardInputType,
                    clickedItem.Metadata.DataType);
            }
        }

        public void ValueListSelected(ReadModify parameterSet, string valueListItem)
        {
            // A disabled list entry is ignored, while a label not found in the list is still
            // applied.
            var valueItem = parameterSet.ValueList.Find(vl => vl.LabelText.Equals(valueListItem));
            if (valueItem != null && !valueItem.Enabled)
                return;

            parameterSet.Value = valueListItem;
            model.Parameter = parameterSet.Name;
            RunSaveIndividualBgThread();
        }

        /// <summary>
        /// Called from the constructor while all three fields are null, so each worker is created
        /// and given its handlers once.
        /// </summary>
        public void ConfigureBackgroundWorkers()
        {
            bgThreadLoad = ConfigureThread(bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
            bgThreadSaveAll = ConfigureThread(bgThreadSaveAll, SaveAllBgThreadDoWork, SaveAllBgThreadCompleted);
            _bgThreadSaveIndividual = ConfigureThread(_bgThreadSaveIndividual,
                SaveIndividualBgThreadDoWork, SaveIndividualBgThreadCompleted);
        }

        /// <summary>
        /// Reuses a supplied worker or creates one, enables cancellation and attaches the handlers;
        /// calling it on a worker that is already configured would attach the handlers a second
        /// time.
        /// </summary>
        private BackgroundWorker ConfigureThread(BackgroundWorker worker,
                                                    DoWorkEventHandler doWork,
                                                    RunWorkerCompletedEventHandler workCompleted)
        {
            if (worker == null)
                worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += doWork;
            worker.RunWorkerCompleted += workCompleted;

            return worker;
        }

        /// <summary>
        /// Marks the page busy and shows the wait indicator before starting. If the worker is still
        /// running, this call only requests cancellation and starts no new run; the DoWork handlers
        /// check CancellationPending once, at their start.
        /// </summary>
        private void RunThread(BackgroundWorker worker)
        {
            SetUIBusy(true);
            EA.Publish<WizardContentBusyIndicatorMessage>(new WizardContentBusyIndicatorMessage(true, WPResources.PleaseWait, false));
            if (worker == null)
                throw new SyleliaExceptions.SyleliaException("Count not load data on background thread", EnumErrorCode.ERR_UNKNOWN,
                    new SyleliaExceptions.SyleliaAppExtendedExceptionInfo()
                    { SupportingData = "Background worker is null", TachoType = tachoType.TachoId });

            if (worker.IsBusy)
                worker.CancelAsync();
            else
                worker.RunWorkerAsync();
        }

        /// <summary>
        /// Each Run method recreates a missing worker before running it.
        /// </summary>
        public void RunLoadBgThread()
        {
            if (bgThreadLoad == null)
                bgThreadLoad = ConfigureThread(bgThreadLoad, LoadBgThreadDoWork, LoadBgThreadCompleted);
            RunThread(bgThreadLoad);
        }

        private void RunSaveAllBgThread()
        {
            if (bgThreadSaveAll == null)
                bgThreadSaveAll = ConfigureThread(bgThreadSaveAll, SaveAllBgThreadDoWork, SaveAllBgThreadCompleted);
            RunThread(bgThreadSaveAll);
        }

        protected void RunSaveIndividualBgThread()
        {
            if (_bgThreadSaveIndividual == null)
                _bgThreadSaveIndividual = ConfigureThread(_bgThreadSaveIndividual, SaveIndividualBgThreadDoWork, SaveIndividualBgThreadCompleted);
            RunThread(_bgThreadSaveIndividual);
        }

        #region background threads
        /// <summary>
        /// The background thread Do Work
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void LoadBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            // Applies the culture captured at construction to the worker thread, so the model runs
            // under the same culture as the page.
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            // When cancelled, comms resources are stopped and the list is left unchanged.
            if (bgThreadLoad.CancellationPending)
            {
                e.Cancel = true;
                model.StopCommsResources();
            }
            else
                readModifyParams = model.GetReadModifyParams();
        }

        protected virtual void SaveAllBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            // saveInProgress is cleared on entry and set again only just before the save starts.
            saveInProgress = false;

            if (bgThreadSaveAll.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                try
                {
                    CultureInfo oldculture = Thread.CurrentThread.CurrentUICulture;
                    Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
                    Thread.CurrentThread.CurrentUICulture = oldculture;
                    saveInProgress = true;

                    model.SaveChangedData(readModifyParams);

                    saveAllComplete = true;
                }
                catch (Exception ex)
                {
                    // On failure, comms resources are stopped unless the error is a communication
                    // error, and the exception is rethrown so that it reaches
                    // SaveAllBgThreadCompleted through e.Error.
                    if (!(ex is SyleliaExceptions.SyleliaException syleliaException && syleliaException.ErrorCode == EnumErrorCode.ERR_COMMUNICATION))
                    {
                        Trace.WriteLine("SaveAllBgThread finally stopping comms resources");
                        model.StopCommsResources();
                    }
                    throw;
                }
                // After a successful save, comms resources are stopped as well.
                Trace.WriteLine("SaveAllBgThread finally stopping comms resources");
                model.StopCommsResources();
            }

        }

        protected virtual void SaveIndividualBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            Thread.CurrentThread.CurrentUICulture = _ci;
            Thread.CurrentThread.CurrentCulture = _ci;

            saveInProgress = false;

            if (_bgThreadSaveIndividual.CancellationPending)
            {
                e.Cancel = true;
            }
            else
            {
                saveInProgress = true;

                try
                {
                    // A false result from the model triggers a reload of the list from the model;
                    // CanTachoSaveSingleParams returns true here, so the reload always follows a
                    // false result.
                    bool saveSingle = model.SaveReadModifyParams(readModifyParams);
                    // The hardware number is adjusted after the save and before any reload.
                    CheckForVmEcuHwNum();
                    if (!saveSingle && CanTachoSaveSingleParams())
                    {
                        readModifyParams = model.GetReadModifyParams();
                    }
                }
                catch (SyleliaExceptions.SyleliaException syleliaEx)
                {
                    // Same rule as the save-all worker: errors other than communication errors
                    // stop comms resources first, and the exception then reaches
                    // SaveIndividualBgThreadCompleted.
                    if (syleliaEx.ErrorCode != EnumErrorCode.ERR_COMMUNICATION)
                    {
                        model.StopCommsResources();
                    }

                    throw;
                }
            }
        }

        /// <summary>
        /// For the hardware number parameter just edited, with a 28-character minimum, prepends the
        /// fixed prefix to the entered value and clears IsDirty, so MapObjectToCollection shows it
        /// unhighlighted. Example: 19 typed characters plus the 9-character prefix give 28.
        /// </summary>
        private void CheckForVmEcuHwNum()
        {
            Trace.WriteLine("Entering CheckForVmEcuHwNum()");
            ReadModify vmHwNum = readModifyParams.Find(param => param.Name.Equals(model.Parameter));
            if (vmHwNum != null && vmHwNum.Type == ReadModifyParameterType.VmEcuHwNum && vmHwNum.Metadata.MinParameterLength == 28)
            {
                vmHwNum.Value = "TEA2+0101" + vmHwNum.Value;
                vmHwNum.IsDirty = false;
            }
        }

        private bool CanTachoSaveSingleParams()
        {
            return true;
        }

        protected virtual void LoadBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);

            // A worker error is rethrown here on completion, after the busy state has been
            // cleared.
            if (e.Error != null) throw e.Error;

            BackgroundWorker bgThread = sender as BackgroundWorker;
            DisposeThread(bgThread);

            // A list that is still null leaves the display unchanged apart from hiding the wait
            // indicator.
            if (readModifyParams != null)
            {
                MapObjectToCollection();
                CanPrevious = parameterOptions.CurrentPage != 0 || model.PreviousGroupExists;
                CanNext = parameterOptions.CurrentPage < parameterOptions.TotalPages - 1 || model.NextGroupExists;
                Description = model.GroupTitle;
                ParentRefresh();
            }
            EA.Publish<WizardContentBusyIndicatorMessage>(
                    new WizardContentBusyIndicatorMessage(false, null, false));
        }

        protected virtual void SaveAllBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);

            BackgroundWorker bgThread = sender as BackgroundWorker;
            DisposeThread(bgThread);
            EA.Publish<WizardContentBusyIndicatorMessage>(
                    new WizardContentBusyIndicatorMessage(false, null, false));

            if (e.Error != null)
            {
                // A timeout publishes a reset request naming this page type and then surfaces as a
                // communication exception; other errors are rethrown unchanged.
                if (e.Error is TimeoutException)
                {
                    EA.Publish<ForceRenesasResetMessage>(new ForceRenesasResetMessage(GetType().Name));
                    throw new SyleliaExceptions.SyleliaCommunicationException("Timeout", e.Error, EnumErrorCode.ERR_UNKNOWN, new SyleliaExceptions.SyleliaAppExtendedExceptionInfo());
                }
                throw e.Error;
            }
            saveInProgress = false;
            CanPrevious = true;

            // On success the wizard is told to step back automatically; CanWizardMoveBackwards now
            // returns true because saveAllComplete is set.
            EA.Publish<AutoPreviousWizardMessage>(
                new AutoPreviousWizardMessage());
        }

        protected virtual void SaveIndividualBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            SetUIBusy(false);

            saveInProgress = false;
            EA.Publish<WizardContentBusyIndicatorMessage>(
                    new WizardContentBusyIndicatorMessage(false, null, false));
            if (e.Error != null)
            {
                Trace.WriteLine(e.Error.Message);
                Trace.WriteLine(e.Error.StackTrace);
                throw e.Error;
            }

            BackgroundWorker bgThread = sender as BackgroundWorker;
            DisposeThread(bgThread);

            // Re-maps the list so edited items show bold and highlighted, and any reloaded list
            // replaces the display.
            MapObjectToCollection();
            ParentRefresh();
        }

        /// <summary>
        /// Requests cancellation if the worker is still running, then disposes it.
        /// </summary>
        protected void DisposeThread(BackgroundWorker workerThread)
        {
            if (workerThread == null) return;
            if (workerThread.IsBusy) workerThread.CancelAsync();
            workerThread.Dispose();
            workerThread = null;
        }
        #endregion
        /// <summary>
        /// While busy, Next, Previous and Cancel are disabled; clearing the busy state recomputes
        /// Next and Previous from the current page and the model's group flags.
        /// </summary>
        private void SetUIBusy(bool isBusy)
        {
            isPageLoading = isBusy;
            CanNext = isBusy == false && DetermineCanNext();
            CanPrevious = isBusy == false && DetermineCanPrevious();
            CanCancel = isBusy == false;
        }

    }
}
