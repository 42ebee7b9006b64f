/*
 * Shows a tachograph's stored parameters on a wizard page, one parameter group at a time and at
 * most ten rows per screen. At construction, date-type display values in the model are rewritten
 * with a culture-dependent separator. When the view loads, GetStoredData raises a busy indicator
 * and fills the first screen on a pool thread. Paging state is three fields: the 0-based group
 * index, the 1-based sub-page number and the current group's sub-page count. SetDataPage and
 * SetSubDataPage turn that state into CurrentParameterSetSubDataPage, Description and the
 * Next/Previous flags, while NextDataPage and PreviousDataPage step through it across group
 * boundaries.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.TachographSwap.Libraries.UI.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using ResourceResx = Fenmerex.WP.Resources.Properties.WPResources;
using Context = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages
{
    public class SwapViewStoredDataPageViewModel : PageViewModel, IDataPageViewModel, ITachoSwapDataPage
    {
        // Fields
        private readonly ITachoSwapViewParameterSetModel _model;
        /// <summary>
        /// Parameters of the group at _dataPageIndex. They are loaded only when SetDataPage runs on
        /// sub-page 1 and are reused for that group's later sub-pages.
        /// </summary>
        private IList<ITachoParameter> _currentParameterSetDataPage;
        /// <summary>
        /// Recomputed from the screen's row count whenever CurrentParameterSetSubDataPage is set: 1
        /// for an even count, 0 for an odd one.
        /// </summary>
        private int _alternationIndex;
        private Visibility _viewDataGridVisibility;
        private Visibility _viewDataActionWaitIndicatorVisibility;
        /// <summary>
        /// Rows of the current screen, each paired with its 0-based position on that screen (0 to
        /// 9), not its position in the group.
        /// </summary>
        private ObservableCollection<Tuple<ITachoParameter, int>> _currentParameterSetSubDataPage;
        private ISwapViewStoredDataPageView _view;

        /// <summary>
        /// Datechange done for LL14 project wherein the laguage dependant dateparamters are displayed
        /// in different format
        /// </summary>
        DateTimeConversion dc = new DateTimeConversion();
        // Begin Dynamic Tacho
        private int _dataPageIndex;
        /// <summary>
        /// 1-based sub-page within the current group, from 1 to _dataSubPageCount; the value 1 is
        /// what makes SetDataPage reload the group.
        /// </summary>
        private int _dataSubPageNo;
        /// <summary>
        /// Number of ten-row screens in the current group, rounded up; recomputed each time a group
        /// is loaded.
        /// </summary>
        private int _dataSubPageCount;
        // End Dynamic Tacho

        #region Constructors and Finalizers

        public SwapViewStoredDataPageViewModel(ITachoSwapViewParameterSetModel model)
        {
            // The model must also implement ITachoSwapModel: the next line casts it to write a
            // fixed string into ConnectedTachoName, and that cast throws InvalidCastException
            // otherwise.
            _model = model;
            ((ITachoSwapModel)_model).ConnectedTachoName = "nowInChainedWizard";

            // Date change done for LL14
            SetDateFormatForDateParameters();

            // Begin Dynamic Tacho
            _dataPageIndex = 0;
            // Starting on sub-page 1 makes the first SetDataPage call load group 0 and compute its
            // real sub-page count.
            _dataSubPageNo = 1;
            _dataSubPageCount = 1;
            // End Dynamic Tacho

            this.CanCancel = true;
            this.CanPrevious = true;               // allow navigation to Stored Data Page
            // At this point _dataSubPageCount is still 1, so Next depends only on whether a later
            // group exists. DoGetStoredData recomputes it once the real sub-page count is known.
            this.CanNext = this.GetCanNextForDataPage();
            this.CanFinish = true;
            //Begin Dynamic Tacho
            //Previous Data disabled as this method will be called on activate of ViewModel
            CanDataPagePrevious = false; 
            // End Dynamic Tacho

            this.HomeButtonAction = EnumHomeButtonAction.Hidden;
        }
        #endregion

        public object Model
        {
            get
            {
                return _model;
            }
        }

        // Begin Dynamic Tacho
        public bool CanDataPagePrevious { get; private set; }
        
        /// <summary>
        /// For date-type RDIs in every group, replaces each '.' in DisplayValue with the separator
        /// DateTimeConversion returns for key "S". The model's parameter objects are changed in
        /// place, so another view model built on the same model would apply the replacement again
        /// to already-converted text.
        /// </summary>
        private void SetDateFormatForDateParameters()
        {
            for (int i = 0; i < _model.GroupedTachoParameterSet.Count; i++)
            {
                var currentParameterSetDataPage = _model.GroupedTachoParameterSet[i];
                for (int j = 0; j < currentParameterSetDataPage.Parameters.Count; j++)
                {
                    // The same numeric RDI is checked against two enums by two independent
                    // switches, so either list can match a parameter.
                    switch ((KlineDigitalRDITypes)currentParameterSetDataPage.Parameters[j].RDI)
                    {
                        case KlineDigitalRDITypes.ClockCalibrationLastSuccessfulDateTime:
                        case KlineDigitalRDITypes.ClockCalibrationLastComparedDateTime:
                        case KlineDigitalRDITypes.TimeAdjustmentBackwardsLastDateTime:
                        case KlineDigitalRDITypes.MechanicalgPresenceCounter:
                        case KlineDigitalRDITypes.VuPowerSupplyLastDateTime:
                        case KlineDigitalRDITypes.SealedPartLastDateTime:
                        case KlineDigitalRDITypes.ControlCardInsertionLastDateTime:
                        case KlineDigitalRDITypes.ControlCardCommunicationLastDateTimeWhileInserted:
                        case KlineDigitalRDITypes.VehicleSpeedLostPeriod:
                        case KlineDigitalRDITypes.VehicleSpeedActivationLastDateTime:
                            System.Diagnostics.Debug.WriteLine(string.Format("RDI: {0}. ", (KlineDigitalRDITypes)currentParameterSetDataPage.Parameters[j].RDI));
                            currentParameterSetDataPage.Parameters[j].DisplayValue = currentParameterSetDataPage.Parameters[j].DisplayValue.Replace(".", dc.GetValueForCulture("S"));
                            break;
                        default:
                            break;
                    }
                    switch ((KlineRDITypes)currentParameterSetDataPage.Parameters[j].RDI)
                    {
                        case KlineRDITypes.CalibrationDate:
                        case KlineRDITypes.LastCalibrationDate:
                        case KlineRDITypes.LastTimeAdjustmentDate:
                        case KlineRDITypes.LastPowerSupplyDate:
                            currentParameterSetDataPage.Parameters[j].DisplayValue = currentParameterSetDataPage.Parameters[j].DisplayValue.Replace(".", dc.GetValueForCulture("S"));
                            break;
                        default:
                            break;
                    }
                }
            }
        }
        #region Overrides

        /// <summary>
        /// Loading waits for the view: the grid is shown and the wait indicator hidden before
        /// GetStoredData starts the worker.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            base.OnViewLoaded(view);
            _view = (ISwapViewStoredDataPageView)view;

            ViewDataActionWaitIndicatorVisibility = Visibility.Collapsed;
            ViewDataGridVisibility = Visibility.Visible;

            GetStoredData();
        }
        #endregion

        public ObservableCollection<Tuple<ITachoParameter, int>> CurrentParameterSetSubDataPage
        {
            get
            {
                return _currentParameterSetSubDataPage;
            }
            set
            {
                _currentParameterSetSubDataPage = value;
                NotifyOfPropertyChange(() => CurrentParameterSetSubDataPage);
                // A null collection throws here when Count is read. Example: a last screen of 3
                // rows gives 0, a full screen of 10 gives 1.
                AlternationIndex = CurrentParameterSetSubDataPage.Count % 2 == 0 ? 1 : 0;
            }
        }

        public int AlternationIndex
        {
            get { return _alternationIndex; }
            set
            {
                _alternationIndex = value;
                NotifyOfPropertyChange(() => AlternationIndex);
            }
        }

        public string ConnectedTachoName { get; private set; }

        public Visibility ViewDataGridVisibility
        {
            get { return _viewDataGridVisibility; }
            set
            {
                _viewDataGridVisibility = value;
                NotifyOfPropertyChange(() => ViewDataGridVisibility);
            }
        }

        public Visibility ViewDataActionWaitIndicatorVisibility
        {
            get { return _viewDataActionWaitIndicatorVisibility; }
            set
            {
                _viewDataActionWaitIndicatorVisibility = value;
                NotifyOfPropertyChange(() => ViewDataActionWaitIndicatorVisibility);
            }
        }

        /// <summary>
        /// Mirrors CanNext, so data-page Next follows the same later-sub-page-or-later-group rule.
        /// </summary>
        public bool CanDataPageNext
        {
            get
            {
                return this.CanNext;
            }
        }

        #region Stored Data

        /// <summary>
        /// Turns the busy indicator on, then runs DoGetStoredData and AfterGetStoredData on a pool
        /// task. DoGetStoredData catches its own exceptions and publishes
        /// ThreadingExceptionMessage, so the faulted continuation only sees failures outside that
        /// try block.
        /// </summary>
        public void GetStoredData()
        {
            BeforeGetStoredData();
            // Read on the calling thread because the pool thread has its own culture;
            // DoGetStoredData applies it before SetDataPage runs.
            var currentCulture = Thread.CurrentThread.CurrentCulture;

            Task.Factory.StartNew(() =>
                {
                    DoGetStoredData(currentCulture);
                    AfterGetStoredData();
                })
                .ContinueWith(t =>
                {
                    if (t.Exception != null)
                        Context.EA.Publish(new DisplayExceptionToUserMessage(t.Exception, Common.XCut.Enum.EnumAppCode.TachographSwap));
                },
                TaskContinuationOptions.OnlyOnFaulted);
        }

        // Separation of concerns.
        private void BeforeGetStoredData()
        {

            Context.EA.Publish(new WizardContentBusyIndicatorMessage(isBusy: true,
                                                                     message: ResourceResx.PleaseWait));
        }

        private void DoGetStoredData(CultureInfo currentCulture)
        {
            try
            {
                // Make sure the main thread that called this asynchornous task has the correct curernt culture.
                Thread.CurrentThread.CurrentUICulture = currentCulture;
                Thread.CurrentThread.CurrentCulture = currentCulture;

                //Begin Dynamic Tacho
                SetDataPage(_dataPageIndex);
                this.CanNext = GetCanNextForDataPage();
                //End Dynamic Tacho
            }
            catch (Exception ex)
            {
                Trace.WriteLine("[THREADED EXCEPTION] SwapViewStoredDataPageViewModel.DoGetStoredData()");
                Trace.WriteLine("Publishing Threaded Exception Message for Application Handler.------------------------------");
                Context.EA.Publish<ThreadingExceptionMessage>(new ThreadingExceptionMessage(this, ex));
            }
        }

        private void AfterGetStoredData()
        {
            Context.EA.Publish(new WizardContentBusyIndicatorMessage(isBusy: false));
        }

        // Begin Dynamic Tacho
        private void SetDataPage(int index, bool previousDataPageNav = false)
        {
            // Only sub-page 1 reloads the group; later sub-pages reuse the cached list, which is
            // why NextDataPage resets _dataSubPageNo to 1 before changing group.
            if (_dataSubPageNo == 1)
            {
                _currentParameterSetDataPage = _model.GroupedTachoParameterSet[index].Parameters;
                int TachoParameterCount = _currentParameterSetDataPage.Count;
                // Ceiling division by 10: 23 parameters give 23/10 = 2, plus 1 for the remainder
                // 3, so 3 sub-pages; exactly 20 give 2; an empty group gives 0.
                _dataSubPageCount = TachoParameterCount/ 10;        //Max 10 tachoparameter on a page
                _dataSubPageCount += ((TachoParameterCount % 10) > 0) ? 1 : 0;

                // Coming back from the following group lands on this group's last sub-page, e.g.
                // sub-page 3 for 23 parameters.
                if (previousDataPageNav == true)
                    _dataSubPageNo = _dataSubPageCount;
                else
                    _dataSubPageNo = 1;
            }
            SetSubDataPage();
            this.Description = _model.GroupedTachoParameterSet[index].Type.ToString().Translate(); //LL09
            //Enable previous data button if more data or previous datapage exists
            CanDataPagePrevious = _dataPageIndex > 0 || _dataSubPageNo > 1;
        }

        /// <summary>
        /// Builds the screen for _dataSubPageNo from the cached list. With 23 parameters, sub-page
        /// 1 skips 0 and takes 10, while sub-page 3 skips 20 and takes Math.Min(10, 3) = 3.
        /// </summary>
        private void SetSubDataPage()
        {
            //10 items per subdatapage (below values are all 0 based)
            var skip = ((_dataSubPageNo - 1) * 10);
            //if last datapage is shorter then need to handle number of rows taken
            var take = (skip == 0) ? ((_currentParameterSetDataPage.Count > 10) ? 10 : _currentParameterSetDataPage.Count) : Math.Min(10, _currentParameterSetDataPage.Count - skip);

            var returnedSet = _currentParameterSetDataPage.Skip(skip).Take(take).Select(x => x);
            var subDataSet = new ObservableCollection<Tuple<ITachoParameter, int>>();

            int index = 0;
            foreach (var tachoParameter in returnedSet)
            {
                subDataSet.Add(new Tuple<ITachoParameter, int>(tachoParameter, index));
                index++;
            }
            CurrentParameterSetSubDataPage = subDataSet;
        }

        private bool GetCanNextForDataPage()
        {
            // True while a later sub-page or a later group exists. With 3 groups, on group 2 at
            // sub-page 3 of 3, both tests fail and Next is disabled.
            return (_dataPageIndex < _model.GroupedTachoParameterSet.Count - 1 || _dataSubPageNo < _dataSubPageCount);
        }

        /// <summary>
        /// Runs synchronously, unlike the first load. Precondition: CanNext is true, since past the
        /// last screen _dataPageIndex would step beyond the last group.
        /// </summary>
        public void NextDataPage()
        {
            if (_dataSubPageNo < _dataSubPageCount)
            {
                _dataSubPageNo++;
                SetDataPage(_dataPageIndex);
            }
            else
            {
                // Reset before changing group so SetDataPage reloads the new group and its
                // sub-page count.
                _dataSubPageNo = 1;
                _dataPageIndex++;
                SetDataPage(_dataPageIndex);
            }
            this.CanNext = GetCanNextForDataPage();
        }

        /// <summary>
        /// Precondition: CanDataPagePrevious is true; on the first screen of group 0 the index
        /// would drop to -1.
        /// </summary>
        public void PreviousDataPage()
        {
            if (_dataSubPageNo > 1)
            {
                _dataSubPageNo--;
                SetDataPage(_dataPageIndex);
            }
            else
            {
                // _dataSubPageNo is still 1 here, so SetDataPage reloads the earlier group and,
                // with the flag set, jumps to its last sub-page.
                _dataPageIndex--;
                SetDataPage(_dataPageIndex, true);
            }
            this.CanNext = GetCanNextForDataPage();
        }
        // End Dynamic Tacho
        #endregion
    }
}
