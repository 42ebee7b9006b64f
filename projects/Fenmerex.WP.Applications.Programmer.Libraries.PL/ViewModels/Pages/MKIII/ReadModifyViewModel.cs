/*
 * Loads a model's read/modify parameters on a background worker, shows them in a paged collection,
 * and edits one parameter at a time by publishing sub-wizard messages on the event aggregator.
 * Previous and Next are intercepted: they move between pages of the current group, or ask the
 * model for the adjacent group and reload it. Both handlers return false, so the wizard itself
 * never leaves this page. Edits come back through KeyboardEnterPressed or ValueListSelected, which
 * write into readModifyParams and start the save worker. The save worker's completion restyles
 * changed rows and rebuilds the paged collection. The _isPageLoading flag, set through SetUIBusy,
 * blocks navigation while a worker runs, and a non-null readModifyParams makes Populate skip
 * reloading.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System.Windows.Controls;
using System.Diagnostics;
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Media;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using System.ComponentModel;
using System.Globalization;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl;


namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class ReadModifyViewModel : PageViewModel, IReadModifyViewModel
    {
		#region constants

        /// <summary>
        /// Both page sizes are 100, and landscape is only ever true here, so GetPageSize always
        /// yields 100.
        /// </summary>
        private const int MAX_PARAMETERS_PER_PAGE_LANDSCAPE = 100;
        private const int MAX_PARAMETERS_PER_PAGE_PORTRAIT = 100; 

        #endregion

        #region fields

        /// <summary>
        /// Resolved once in the constructor from the data provider, and used for exception details
        /// and for CanTachoSaveSingleParams.
        /// </summary>
        private readonly ITachoType _tachoType;
		
        /// <summary>
        /// The paged view of readModifyParams. MapObjectToCollection replaces it wholesale rather
        /// than editing it in place.
        /// </summary>
        private PaginatedObservableCollection<ReadModify> _parameterOptions = new PaginatedObservableCollection<ReadModify>();

        public BackgroundWorker bgThreadLoad = null;
        /// <summary>
        /// True while a load or save worker runs. The navigation handlers check it and refuse to
        /// move.
        /// </summary>
        private bool _isPageLoading = false;
        /// <summary>
        /// One-shot flag set when Previous enters the preceding group. ConvertToPageableCollection
        /// uses it to open that group on its last page and then clears it.
        /// </summary>
        private bool _movedToPreviousGroup = false;
        /// <summary>
        /// One-shot flag set when Next enters the following group. ConvertToPageableCollection uses
        /// it to open that group on page 0 and then clears it.
        /// </summary>
        private bool _movedToNextGroup = false;

        protected BackgroundWorker bgThreadSaveIndividual = null;
        /// <summary>
        /// Set true once the save worker passes its cancellation check, and false again on
        /// completion and in Populate.
        /// </summary>
        protected bool saveInProgress = false;
        /// <summary>
        /// Working copy of the current group's parameters. Null means nothing is loaded: Populate
        /// then reloads, while Cancel and a failed save reset it to null.
        /// </summary>
        protected List<ReadModify> readModifyParams = null;
        protected readonly IReadModifyModel model = null;
        private readonly bool landscape = true;
        /// <summary>
        /// Captured by the field initializer on the constructing thread, then copied onto each
        /// worker thread so that formatting and resource lookups there use the same culture.
        /// </summary>
        protected readonly CultureInfo ci = System.Threading.Thread.CurrentThread.CurrentCulture;
        private string parameterColHeading;
        private string parameterSettingColHeading;
        private string parameterValuesColHeading;
        /// <summary>
        /// Offset the view scrolls back to. It is zero after page turns and re-mapping, and takes
        /// the last scroll offset when an option is opened.
        /// </summary>
        private double postToScrollBackTo;
        #endregion

        #region ctor

        /// <summary>
        /// Initializes a new instance
        /// </summary>
        /// <param name="model">Model that is the data backend for this view model</param>
        /// <param name="pageViewContext">View context for this view model</param>
        public ReadModifyViewModel(IReadModifyModel model, IPageViewContext pageViewContext, ITachoDataProvider tachoType)
        {
            // A null model is rejected before any event subscription.
            this.model = model ?? throw new ArgumentNullException("model", "ReadModifyViewModel::Constructor");
            // Throws ArgumentNullException when the provider's lookup returns null, not when the
            // provider itself is null.
            this._tachoType = tachoType.GetTachoTypeFromDB() ?? throw new ArgumentNullException("tachoType", "ReadModifyViewModel::Constructor");
            this.HomeButtonAction = EnumHomeButtonAction.Reset;
            // The model owns the page number: when the navigation handlers change
            // model.CurrentPage, this handler moves the visible page.
            this.model.CurrentPageChanged += new EventHandler<CurrentPageChangedArgs>((s, e) => this.ParameterOptions.CurrentPage = e.CurrentPage);
            this.Description = Resources.Properties.WPResources.READAndMODIFYDATA;
            // Both workers get their handlers wired once here. The Run methods only rebuild a
            // worker if its field is null.
            ConfigureBackgroundWorkers();
        }

        #endregion

        #region props

        /// <summary>
        /// Bound to the view so that it can restore the list position after returning from a
        /// sub-wizard.
        /// </summary>
        public double PosToScrollBackTo
        {
            get => postToScrollBackTo;
            set
            {
                postToScrollBackTo = value;
                NotifyOfPropertyChange(() => PosToScrollBackTo);
            }
        }

        /// <summary>
        /// Updated by ScrollChanged, which keeps only nonzero offsets.
        /// </summary>
        public double LatestScrollVerticalOffset { get; set; }

        public PaginatedObservableCollection<ReadModify> ParameterOptions
		{
			get
			{
                return this._parameterOptions;
			}
			set
			{
                this._parameterOptions = value;
                this.NotifyOfPropertyChange(() => this.ParameterOptions);
			}
		}

		public string ParameterColHeading
		{
			get
			{
				return this.parameterColHeading;
			}
			set
			{
				this.parameterColHeading = value;
				this.NotifyOfPropertyChange(() => this.ParameterColHeading);
			}
		}

		public string ParameterSettingColHeading
		{
			get
			{
				return this.parameterSettingColHeading;
			}
			set
			{
				this.parameterSettingColHeading = value;
				this.NotifyOfPropertyChange(() => this.ParameterSettingColHeading);
			}
		}

		public string ParameterValuesColHeading
		{
			get
			{
				return this.parameterValuesColHeading;
			}
			set
			{
				this.parameterValuesColHeading = value;
				this.NotifyOfPropertyChange(() => this.ParameterValuesColHeading);
			}
		}
        #endregion

        #region methods - movement

        /// <summary>
        /// Handles Previous. On a page after the first, it steps back one page. On the first page,
        /// it asks the model for the previous group and loads it asynchronously. For example, at
        /// CurrentPage 2 it moves to 1; at 0 with a previous group, the load later lands on that
        /// group's last page. It always returns false, so the wizard stays on this page.
        /// </summary>
        public override bool CanWizardMoveBackwards()
        {
            PosToScrollBackTo = 0;
            // While a worker runs, both buttons are disabled and the request is ignored.
            if (_isPageLoading)
            {
                CanNext = false;
                CanPrevious = false;
                return false;
            }

            if (this._parameterOptions.CurrentPage > 0)
            {
                // This goes through the model, whose CurrentPageChanged event updates
                // ParameterOptions.CurrentPage.
                this.model.CurrentPage--;
                this.NotifyOfPropertyChange(() => this.ParameterOptions);
                this.CanNext = true;
            }
            else if (this.model.GetPreviousGroup())
            {
                _movedToPreviousGroup = true;
                // The load is asynchronous: ParameterOptions is replaced only in
                // LoadBgThreadCompleted, which also recomputes CanPrevious and CanNext.
                this.RunLoadBgThread();
                this.NotifyOfPropertyChange(() => this.ParameterOptions);
                this.CanNext = true;
            }
			// GetPreviousGroup may have changed the group type, so the headings are refreshed.
			SetColumnLabels();
            this.CanPrevious = this._parameterOptions.CurrentPage != 0 || this.model.PreviousGroupExists;
            this.ParentRefresh();

            return false;
        }

        /// <summary>
        /// False only on page 0 of the first group.
        /// </summary>
        private bool DetermineCanPrevious()
        {
            return (this._parameterOptions.CurrentPage != 0 || this.model.PreviousGroupExists);
        }

        /// <summary>
        /// Handles Next, the mirror of CanWizardMoveBackwards. Before the last page it steps
        /// forward one page; on the last page it asks the model for the next group and loads it,
        /// starting at page 0. For example, with TotalPages 3, index 1 advances to 2, while index 2
        /// requests the next group. It always returns false.
        /// </summary>
        public override bool CanWizardMoveForward()
        {
            PosToScrollBackTo = 0;
            if (_isPageLoading)
            {
                CanNext = false;
                CanPrevious = false;
                return false;
            }

            if (this._parameterOptions.CurrentPage < this._parameterOptions.TotalPages - 1)
            {
                this.model.CurrentPage++;
                this.NotifyOfPropertyChange(() => this.ParameterOptions);
                this.CanPrevious = true;
            }
            else if (this.model.GetNextGroup())
            {
                _movedToNextGroup = true;
                this.RunLoadBgThread();
                this.NotifyOfPropertyChange(() => this.ParameterOptions);
                this.CanPrevious = true;
            }
			SetColumnLabels();
            this.CanNext = DetermineCanNext();
            this.ParentRefresh();

            return false;
        }

        private bool DetermineCanNext()
        {
            // With an empty collection, TotalPages - 1 is -1 or lower, so only NextGroupExists
            // decides.
            return (this._parameterOptions.CurrentPage < this._parameterOptions.TotalPages - 1 || this.model.NextGroupExists);
        }

        #endregion

        #region methods - PageViewModel
        /// <summary>
        /// Called when the page is shown. If parameters are already loaded, for example when
        /// returning from a sub-wizard, it keeps them and their unsaved edits. Otherwise it
        /// disables navigation and starts the load worker. The CanNext set right after reflects the
        /// not-yet-replaced collection until LoadBgThreadCompleted recomputes it.
        /// </summary>
        public override void Populate()
        {
            this.saveInProgress = false;
            SetColumnLabels();
            try
            {
                if (this.readModifyParams != null)
                    return;

                this.CanNext = false;
                this.CanPrevious = false;

                this.RunLoadBgThread();

                this.CanNext = (this._parameterOptions.CurrentPage < this._parameterOptions.TotalPages - 1 || this.model.NextGroupExists);
                this.Description = this.model.GroupTitle;
                this.ParentRefresh();
            }
            catch (Exception ex)
            {
                SyleliaException syleliaException = ex as SyleliaException;
                // Any failure other than a CAN timeout stops the model's communication resources
                // without disposing the model. Every exception is rethrown.
                if (syleliaException == null || syleliaException.ErrorCode != EnumErrorCode.EC2101VehicleCommunicationCanTimeout)
                {
                    this.model.StopCommsResourcesWithoutDispose();
                }
                throw;
            }
        }

		/// <summary>
		/// The seal group gets seal-record headings; every other group type gets the generic
		/// parameter headings.
		/// </summary>
		private void SetColumnLabels()
		{
            switch (this.model.GroupType)
            {
                case ReadModifyParameterGroupType.TachoSealParameters:

                    this.ParameterColHeading = Resources.Properties.WPResources.WPSealRecord;
                    this.ParameterSettingColHeading = Resources.Properties.WPResources.WPSealNumber;
                    this.ParameterValuesColHeading = Resources.Properties.WPResources.WPOptions;
                    break;
                default:
                    this.ParameterColHeading = Resources.Properties.WPResources.PARAMETER;
                    this.ParameterSettingColHeading = Resources.Properties.WPResources.Setting;
                    this.ParameterValuesColHeading = Resources.Properties.WPResources.WPParameters;
                    break;
            }
        }

        /// <summary>
        /// Passes the current list, which may be null, to the model's SaveChangedData. It then
        /// drops local state so that the next Populate reloads from the model.
        /// </summary>
        public override bool Cancel()
        {
            this.model.SaveChangedData(this.readModifyParams);
            this.readModifyParams = null;
            this.ParameterOptions.Clear();
            return base.Cancel();
        }

        protected override System.Threading.Tasks.Task OnDeactivateAsync(bool close, System.Threading.CancellationToken cancellationToken)
        {
            // Workers that are still busy get a cancellation request before being disposed.
            DisposeThread(bgThreadLoad);
            DisposeThread(bgThreadSaveIndividual);
            return base.OnDeactivateAsync(close, cancellationToken);
        }

        /// <summary>
        /// Disposes the model itself, unlike the StopCommsResourcesWithoutDispose calls elsewhere,
        /// and makes Home remove this page.
        /// </summary>
        public override bool OnError()
        {
            this.model.Dispose();
            this.HomeButtonAction = EnumHomeButtonAction.HomeAndRemove;
            return true;
        }

        #endregion

        #region private helpers

        private int GetPageSize()
        {
            return (this.landscape ? MAX_PARAMETERS_PER_PAGE_LANDSCAPE : MAX_PARAMETERS_PER_PAGE_PORTRAIT);
        }

        /// <summary>
        /// Styles each row before paging it. Changed rows (IsDirty) become blue and bold. In the
        /// seal group, the row at model.IndexOfLastEditedSubParameter is highlighted too, even if
        /// it is not dirty. All other rows are black and normal. It does nothing while the list is
        /// null.
        /// </summary>
        private void MapObjectToCollection()
        {
            if (readModifyParams != null)
            {
                for (int i = 0; i < readModifyParams.Count; i++)
                {
                    var dummy = false;
                    // The seal group is recognised here by comparing the translated group title
                    // case-insensitively, not by GroupType.
                    if (model.GroupTitle.ToLower() == Resources.Utils.Translate("WPTachoSealParameters").ToLower())
                    {
                        if (model.IndexOfLastEditedSubParameter == i)
                        {
                            dummy = true;
                        }
                    }

                    if (readModifyParams[i].IsDirty || dummy)
                    {
                        // The brush is parsed from hex and stored as its string form, because the
                        // item holds colours as strings.
                        readModifyParams[i].FColor = (new BrushConverter().ConvertFrom("#FF0D87C9")).ToString();
                        readModifyParams[i].FFontWeight = "Bold";
                    }
                    else
                    {
                        readModifyParams[i].FColor = (new BrushConverter().ConvertFrom("#FF000000")).ToString();
                        readModifyParams[i].FFontWeight = "Normal";
                    }
                }
                // The rebuilt collection starts at the top, so the stored scroll position is
                // reset.
                PosToScrollBackTo = 0;
                this.ParameterOptions = ConvertToPageableCollection(this.readModifyParams);
                
            }
        }

        /// <summary>
        /// Chooses the page for a freshly built collection. After moving to the previous group it
        /// is the last page, for example TotalPages 2 gives page 1, or 0 when empty. After moving
        /// to the next group it is page 0. Otherwise the model's current page is kept, so a save or
        /// reload stays where the user was.
        /// </summary>
        public PaginatedObservableCollection<ReadModify> ConvertToPageableCollection(List<ReadModify> readModifyParams)
        {
            var _p = new PaginatedObservableCollection<ReadModify>((IEnumerable<ReadModify>)readModifyParams);
            _p.PageSize = this.GetPageSize();
            if (this._movedToPreviousGroup)
            {
                this.model.CurrentPage = _p.TotalPages == 0 ? 0 : _p.TotalPages - 1;
                this._movedToPreviousGroup = false;
            }
            if (_movedToNextGroup)
            {
                this.model.CurrentPage = 0;
                this._movedToNextGroup = false;
            }
            // Set directly on the new collection, because the CurrentPageChanged handler targets
            // the collection that ParameterOptions still holds.
            _p.CurrentPage = this.model.CurrentPage;
            return _p;
        }

        /// <summary>
        /// Opens the keyboard, or the L-factor sub-wizard, for a plain parameter. The default
        /// content depends on the label: the next calibration date is today plus two years minus
        /// one day, time is zero-padded hours and minutes (9:05 becomes "09:05"), date is today,
        /// and anything else keeps the current text. Dates use the short date format with '/'
        /// turned into '.'.
        /// </summary>
        public void ParameterTextBoxSelected(string labelText, string text, int minParamLength, int maxParamLength, double minValue, double maxValue, KeyboardInputType keyboardType, KeyboardDataType paramDataType, KeyboardInputType parameterType = KeyboardInputType.Undefined)
        {
          

            string defaultContent = "";
            if (labelText == Resources.Properties.WPResources.NextCalibrationDate)
            {
                DateTime date = DateTime.Now;
                date = date.AddYears(2);
                date = date.AddDays(-1);
                defaultContent = date.ToShortDateString().Replace('/', '.');

            }
            else if (labelText == Resources.Properties.WPResources.WPTime)
            {
                defaultContent = DateTime.Now.TimeOfDay.Hours.ToString().PadLeft(2,'0') + ":" + DateTime.Now.TimeOfDay.Minutes.ToString().PadLeft(2, '0');
            }
            else if (labelText == Resources.Properties.WPResources.WPDate)
            {
                DateTime date = DateTime.Now;
                defaultContent = date.ToShortDateString().Replace('/', '.');
            }
            else
                defaultContent = text;

            if (labelText == Resources.Properties.WPResources.WPVehicleManufacturerHardwareNumber)
            {
                // A 28-character ECU hardware number is typed as 19 characters. CheckForVmEcuHwNum
                // later prepends a 9-character prefix: 9 + 19 = 28.
                if (minParamLength == 28)
                {
                    minParamLength = 19;
                    maxParamLength = 19;
                    defaultContent = string.Empty;
                }
            }

            // An all-zero date is replaced by today's date as the default.
            if (text == "00.00.0000")
            {
                defaultContent = DateTime.Now.ToShortDateString().Replace('/', '.');  
            }

            // The DSRC serial number must be exactly 10 characters and starts empty.
            if (labelText == Resources.Properties.WPResources.WPDsrcSerialNumber)
            {
                minParamLength = 10;
                maxParamLength = 10;
                defaultContent = string.Empty;
            }
            if (labelText == Resources.Properties.WPResources.WPChanoNumber)
            {
                defaultContent = string.Empty;
            }
            // The L factor goes through its own selection sub-wizard, with the same parameter
            // settings the keyboard would get.
            if (labelText.Equals(Resources.Properties.WPResources.WPLFactor))
            {
                var parameter = new ParameterEx()
                {
                    MinParamLength = minParamLength,
                    MaxParamLength = maxParamLength,
                    ParameterType = parameterType,
                    ParamIdentifier = labelText,
                    ParamContent = "",
                    MinParamValue = minValue,
                    MaxParamValue = maxValue,
                    DataType = paramDataType,
                    CultureCode = this.model.CurrentLanguageCultureCode,
                    EnterPressed = KeyboardEnterPressed,
                    ValidationCallback = this.GetValidationCallbackMethod(labelText),
                    KeyboardType = keyboardType,
                    DefaultContent = defaultContent
                };
                var model = new LFactorSelectionModel()
                {
                    LFactorParameter = parameter
                };

                EA.Publish(new InvokeLFactorSelectionSubWizardMessage(model));
            }
            else
            {
                
                var parameter = new ParameterEx()
                {
                    MinParamLength = minParamLength,
                    MaxParamLength = maxParamLength,
                    ParameterType = parameterType,
                    ParamIdentifier = labelText,
                    ParamContent = "",
                    MinParamValue = minValue,
                    MaxParamValue = maxValue,
                    DataType = paramDataType,
                    CultureCode = this.model.CurrentLanguageCultureCode,
                    EnterPressed = KeyboardEnterPressed,
                    ValidationCallback = this.GetValidationCallbackMethod(labelText),
                    KeyboardType = keyboardType,
                    DefaultContent = defaultContent
                };
                EA.Publish(new InvokeKeyboardSubWizardMessage(parameter));
            }
            // Records which parameter is being edited. KeyboardEnterPressed and CheckForVmEcuHwNum
            // look the row up by this name.
            this.model.Parameter = labelText;
        }

        /// <summary>
        /// Overload for bit-field parameters: it opens the checkbox list sub-wizard, with the
        /// current text as the default.
        /// </summary>
        public void ParameterTextBoxSelected(string labelText, string text, List<CheckboxData> paramData, List<CheckboxWarning> paramWarnings)
        {
            var parameter = new ParameterEx()
            {
                PageTitle = labelText,
                ParamIdentifier = labelText,
                BitFieldParameterData = paramData,
                BitFieldParameterWarnings = paramWarnings,
                DefaultContent = text,
                EnterPressed = KeyboardEnterPressed
            };
            this.model.Parameter = parameter.ParamIdentifier;
            EA.Publish(new InvokeCheckboxListSubWizardMessage(parameter));
        }


        /// <summary>
        /// Overload that opens a warning sub-wizard showing the given message. ValueListSelected
        /// uses it for the DAF choice on DSRC communications.
        /// </summary>
        public void ParameterTextBoxSelected(string labelText, string text, string warningMsg)
        {
            var parameter = new ParameterEx()
            {
                PageTitle = labelText,
                ParamIdentifier = labelText,
                DefaultContent = text,
                ParamContent = text,
                WarningMessage = warningMsg,
                EnterPressed = KeyboardEnterPressed
            };
            this.model.Parameter = parameter.ParamIdentifier;
            EA.Publish(new InvokeWarningSubWizardMessage(parameter));
        }



        /// <summary>
        /// Only the seal group gets a validator (a duplicate seal check); every other group gets
        /// null.
        /// </summary>
        private Func<string, string> GetValidationCallbackMethod(string paramLabel)
        {
            Func<string, string> result = null;

            switch (this.model.GroupType)
            {
                case ReadModifyParameterGroupType.TachoSealParameters:
                    result = this.ValidateTachoSealEntry;
                    break;
            }
            return result;
        }

        /// <summary>
        /// Rejects a seal number already held by any row, comparing case-insensitively, so "ab12"
        /// clashes with "AB12". It returns the in-use message on a clash, or string.Empty
        /// otherwise.
        /// </summary>
        private string ValidateTachoSealEntry(string arg)
        {
            string result = string.Empty;
            foreach (var item in this.readModifyParams)
            {
                if (item.Value.ToUpperInvariant() == arg.ToUpperInvariant())
                {
                    result = Resources.Properties.WPResources.WPSealSerialNumberInUse;
                }
            }
            return result;
        }

        /// <summary>
        /// Callback from the sub-wizards with the entered value. In the seal group, the row index
        /// comes from the first digit run in model.Parameter, 1-based, so a label ending in 3
        /// selects index 2. The first character of the value is an equipment type digit that
        /// renames the row, and the rest becomes the stored value. In other groups, the row is the
        /// one whose Name equals model.Parameter. A save then follows.
        /// </summary>
        public void KeyboardEnterPressed(string newPropertyValue)
        {
            ReadModify item;
            if (this.model.GroupTitle.ToLower() == Resources.Properties.WPResources.WPTachoSealParameters.ToLower())
            {
                Regex regex = new Regex(@"\d+");
                int index = Int32.Parse(regex.Match(this.model.Parameter).Value) - 1;

                item = this.readModifyParams[index];

                int newType = 0;
                
                // Digits 1 to 5 pick an equipment name; any other leading character leaves the
                // name unchanged but is still stripped.
                newType = newPropertyValue[0] - '0';
                switch (newType)
                {
                    case 1:
                        ParameterOptions[index].Name = Resources.Utils.Translate(EnumEquipmentType.EnumEquipTypeDriverCard.ToString());
                        break;
                    case 2:
                        ParameterOptions[index].Name = Resources.Utils.Translate(EnumEquipmentType.EnumEquipTypeWorkshopCard.ToString());
                        break;
                    case 3:
                        ParameterOptions[index].Name = Resources.Utils.Translate(EnumEquipmentType.EnumEquipTypeMotionSensor.ToString());
                        break;
                    case 4:
                        ParameterOptions[index].Name = Resources.Utils.Translate(EnumEquipmentType.EnumEquipTypeTachographVu.ToString());
                        break;
                    case 5:
                        ParameterOptions[index].Name = Resources.Utils.Translate(EnumEquipmentType.EnumEquipTypeK2Sensor.ToString());
                        break;
                }
                newPropertyValue = newPropertyValue.Substring(1);

            }
            else
            {
               
                item = this.readModifyParams.Find((ReadModify param) => param.Name.Equals(this.model.Parameter));
            }

            // Raised when the non-seal lookup finds no row named like model.Parameter.
            if (item == null)
                throw new SyleliaException("Could not determine ReadModify parameter", EnumErrorCode.UndefinedError, new SyleliaAppExtendedExceptionInfo()
                {
                    TachoType = this._tachoType.TachoId,
                    SupportingData = "Parameter = " + this.model.Parameter.ToString()
                });

            item.Value = newPropertyValue;

            
            this.RunSaveIndividualBgThread();
        }

        /// <summary>
        /// Remembers the scroll offset, then opens an editor only for items that have metadata and
        /// no value list. Value-list items go through ValueListSelected instead.
        /// </summary>
        public void OptionSelected(ReadModify clickedItem)
        {
            PosToScrollBackTo = LatestScrollVerticalOffset;
            if (clickedItem.Metadata != null && clickedItem.ValueList == null)
            {
                if (!clickedItem.Metadata.ParameterIsBitField)
                {
                    ParameterTextBoxSelected(clickedItem.Name, clickedItem.Value, clickedItem.Metadata.MinParameterLength, clickedItem.Metadata.MaxParameterLength, clickedItem.Metadata.MinValue, clickedItem.Metadata.MaxValue, clickedItem.Metadata.KeyboardKeyboardInputType, clickedItem.Metadata.DataType);
                }
                else
                {
                    ParameterTextBoxSelected(clickedItem.Name, clickedItem.Value, clickedItem.Metadata.BitFieldParameterData, clickedItem.Metadata.BitFieldParameterWarnings);
                }
            }
        }

        public void ScrollChanged(ScrollChangedEventArgs e)
        {
            // Only nonzero offsets are kept, so the last real position survives a reset to the
            // top.
            if(e.VerticalOffset != 0)
            {
                this.LatestScrollVerticalOffset = e.VerticalOffset;
            }
        }

        /// <summary>
        /// Handles a choice from a row's value list. The seal group offers keyboard entry, QR entry
        /// (which does nothing) and record deletion. The DAF choice on DSRC communications first
        /// shows a warning. Every other choice is written directly and saved, unless its list item
        /// is disabled.
        /// </summary>
        public void ValueListSelected(ReadModify parameterSet, string valueListItem)
        {
            if (this.model.GroupTitle.ToLower() == Resources.Properties.WPResources.WPTachoSealParameters.ToLower())
            {
                if(valueListItem == Resources.Properties.WPResources.WPKeyboardEntry)
                {
                    // Builds a label such as "<seal number text> 3" from the type name.
                    // KeyboardEnterPressed later reads the digits back from it to find the row.
                    var parname = parameterSet.Type.ToString().Replace("Seal",Resources.Properties.WPResources.WPSealNumber + " ");
                    ParameterTextBoxSelected(parname, string.Empty, 10, 10, 0, 255, KeyboardInputType.Seal10DigitsNumeric, KeyboardDataType.Hexadecimal, KeyboardInputType.Seal10DigitsNumeric);
                }
                else if (valueListItem == Resources.Properties.WPResources.WPQrCodeEntry)
                {
                }
                else if (valueListItem == Resources.Properties.WPResources.WPDeleteRecord)
                {
                    string deletedSealNumber = "??????????";
                    Regex regex = new Regex(@"\d+");
                    // The row index comes from the digits in the type name, 1-based, so a type
                    // ending in 3 gives index 2.
                    int index = Int32.Parse(regex.Match(parameterSet.Type.ToString()).Value) - 1;


                    // A deleted record keeps its position, filled with a ten-character placeholder
                    // value and the unused-position name.
                    this.readModifyParams[index].Value = deletedSealNumber;
                    this.readModifyParams[index].Name = Resources.Properties.WPResources.WPUnusedMeaningSealPositionNoUsed;

                    RunSaveIndividualBgThread();
                }

            }
            else if (parameterSet.Type == ReadModifyParameterType.CurrentDsrcCommuncations && valueListItem == "DAF")
            {
                // A disabled DAF item is ignored. An enabled one is not saved here: the warning
                // sub-wizard returns through KeyboardEnterPressed.
                ReadModify.ValueListItem currentVL = parameterSet.ValueList.Find(vl => vl.LabelText.Equals(valueListItem));
                if (currentVL != null && !currentVL.Enabled)
                    return;

                ParameterTextBoxSelected(parameterSet.Name, valueListItem, Resources.Properties.WPResources.WPSpeedMeanFilterWarning);
            }
            else
            {
                var _vli = parameterSet.ValueList.Find(vl => vl.LabelText.Equals(valueListItem));
                if (_vli != null && !_vli.Enabled)
                    return;

                parameterSet.Value = valueListItem;
                RunSaveIndividualBgThread();
            }
        }

        #endregion

        #region background worker helpers

        /// <summary>
        /// Wires both workers to their DoWork and completion handlers. It runs from the
        /// constructor.
        /// </summary>
        public void ConfigureBackgroundWorkers()
		{
            bgThreadLoad = ConfigureThread(bgThreadLoad, this.LoadBgThreadDoWork, this.LoadBgThreadCompleted);
            bgThreadSaveIndividual = ConfigureThread(bgThreadSaveIndividual, this.SaveIndividualBgThreadDoWork, this.SaveIndividualBgThreadCompleted);
		}

		/// <summary>
		/// Creates the worker if needed, enables cancellation and subscribes the handlers. Each
		/// call adds another subscription to the worker passed in.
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

        /// <summary>
        /// Marks the page busy and shows the busy indicator, then starts the worker. If the worker
        /// is already running, the call only requests cancellation instead of queueing a second
        /// run. A null worker raises SyleliaException after the page is already marked busy.
        /// </summary>
        private void RunThread(BackgroundWorker worker)
		{
			this.SetUIBusy(true);

            EA.Publish(new WizardContentBusyIndicatorMessage(true, Resources.Properties.WPResources.PleaseWait));

            if (worker == null)
                throw new SyleliaException("Count not load data on background thread", EnumErrorCode.UndefinedError, new SyleliaAppExtendedExceptionInfo() { SupportingData = "Background worker is null", TachoType = _tachoType.TachoId });

			if (worker.IsBusy)
				worker.CancelAsync();
			else
				worker.RunWorkerAsync();
		}

        public void RunLoadBgThread()
        {
            if (bgThreadLoad == null)
                bgThreadLoad = ConfigureThread(bgThreadLoad, this.LoadBgThreadDoWork, this.LoadBgThreadCompleted);

            this.RunThread(bgThreadLoad);
        }

        protected void RunSaveIndividualBgThread()
        {
            if (bgThreadSaveIndividual == null)
                bgThreadSaveIndividual = ConfigureThread(bgThreadSaveIndividual, this.SaveIndividualBgThreadDoWork, this.SaveIndividualBgThreadCompleted);

            this.RunThread(bgThreadSaveIndividual);
        }

        /// <summary>
        /// Runs on the worker thread. Cancellation is checked only before the model call; a pending
        /// cancel stops communications and ends the run. The calibration group also hands its list
        /// to model.CalibrationParams.
        /// </summary>
        protected virtual void LoadBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;

            if (this.bgThreadLoad.CancellationPending)
            {
                e.Cancel = true;
                model.StopCommsResourcesWithoutDispose();
                return;
            }

            // Clears the visible list while loading; the completion handler installs the new
            // collection.
            this.ParameterOptions = new PaginatedObservableCollection<ReadModify>();

            readModifyParams = this.model.GetReadModifyParams();
            if (model.GroupType == ReadModifyParameterGroupType.Calibration)
            {
                model.CalibrationParams = readModifyParams;
            }
        }

        /// <summary>
        /// Runs on the worker thread. The whole list goes to the model. If the model reports that
        /// DSRC does not need inspecting and this tacho accepts single-parameter writes, the list
        /// is reloaded from the model to show the device's values.
        /// </summary>
        protected virtual void SaveIndividualBgThreadDoWork(object sender, DoWorkEventArgs e)
        {
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
            this.saveInProgress = false;
            if (this.bgThreadSaveIndividual.CancellationPending)
            {
                e.Cancel = true;
                return;
            }
            this.saveInProgress = true;

            try
            {
                bool lMustInspectDsrc = this.model.SaveReadModifyParams(this.readModifyParams);
                CheckForVmEcuHwNum();

                //if this was sent to the tacho, then make sure it gets reloaded
                if (!lMustInspectDsrc && CanTachoSaveSingleParams())
                {
                    readModifyParams = model.GetReadModifyParams();
                }
            }
            catch (SyleliaException ex)
            {
                // A CAN timeout keeps the list and communications. Any other error stops
                // communications and drops the list, so the next Populate reloads. The exception
                // reaches the completion handler through e.Error.
                if (ex.ErrorCode != EnumErrorCode.EC2101VehicleCommunicationCanTimeout)
                {
                    this.model.StopCommsResourcesWithoutDispose();
                    this.readModifyParams = null;
                }
                throw;
            }
        }

        /// <summary>
        /// Applies only to the parameter named by model.Parameter. An ECU hardware number whose
        /// metadata requires 28 characters but holds fewer gets the fixed 9-character prefix, for
        /// example 19 + 9 = 28. IsDirty is then cleared, so the row is not highlighted.
        /// </summary>
        private void CheckForVmEcuHwNum()
        {
            Trace.WriteLine("Entering CheckForVmEcuHwNum()");
            ReadModify item = this.readModifyParams.Find((ReadModify param) => param.Name.Equals(this.model.Parameter));
            if (item == null)
                return;

            if (item.Type == ReadModifyParameterType.VehicleManufacturerEcuHardwareNumber && item.Metadata.MinParameterLength == 28
                && item.Value != null && item.Value.Length < item.Metadata.MinParameterLength)
            {
                item.Value = "TEA2+0101" + item.Value;
                item.IsDirty = false;
            }
        }

        /// <summary>
        /// The three listed models return false, and the save worker then skips its reload. Any
        /// other model returns true.
        /// </summary>
        private bool CanTachoSaveSingleParams()
        {
            switch (_tachoType.TachoId)
            {
                case EnumSupportedTachographModel.ES15_R100:
                case EnumSupportedTachographModel.Estomat_Tax:
                case EnumSupportedTachographModel.OT15_YF34R549:
                    System.Diagnostics.Trace.WriteLine($"[METHOD RETURNING FALSE] {GetType().Name}.CanTachoSaveSingleParams() : tacho={_tachoType.TachoId.ToString()} which does not support single param writes.");
                    return false;
                default:
                    return true; //default covers all other tacho types - we dont know if the tachos support single params - so assume true!
            }
        }

        /// <summary>
        /// Clears the busy state first, so the navigation flags are recomputed even when the
        /// worker's error is rethrown. On success it disposes the worker, maps the list into a new
        /// paged collection, and refreshes the navigation flags and the group title.
        /// </summary>
        protected virtual void LoadBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            this.SetUIBusy(false);
            if (e.Error != null)
                throw e.Error;

            BackgroundWorker worker = sender as BackgroundWorker;
			this.DisposeThread(worker);

			if (this.readModifyParams != null)
			{
				this.MapObjectToCollection();
				this.CanPrevious = this._parameterOptions.CurrentPage != 0 || this.model.PreviousGroupExists;
				this.CanNext = (this._parameterOptions.CurrentPage < this._parameterOptions.TotalPages - 1 || this.model.NextGroupExists);
				this.Description = this.model.GroupTitle;
				this.ParentRefresh();
			}

            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));
        }

        /// <summary>
        /// Clears the busy state and hides the indicator before checking for an error, so both
        /// happen even when the error is rethrown. On success it re-maps the list, which restyles
        /// edited rows and resets the scroll position.
        /// </summary>
        protected virtual void SaveIndividualBgThreadCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			this.SetUIBusy(false);
			this.saveInProgress = false;

            EA.Publish(new WizardContentBusyIndicatorMessage(false, null));

            if (e.Error != null)
            {
                Trace.WriteLine(e.Error.Message);
                Trace.WriteLine(e.Error.StackTrace);
                throw e.Error;
            }
			BackgroundWorker worker = sender as BackgroundWorker;

			this.DisposeThread(worker);

			this.MapObjectToCollection();
            this.ParentRefresh();
		}

		/// <summary>
		/// Requests cancellation if the worker is still running, then disposes it.
		/// </summary>
		protected void DisposeThread(BackgroundWorker workerThread)
		{
			if (workerThread == null)
				return;

			if (workerThread.IsBusy)
				workerThread.CancelAsync();

			workerThread.Dispose();
			workerThread = null;
		}

        #endregion

        /// <summary>
        /// While busy, Next, Previous and Cancel are all disabled. When idle, Cancel is enabled and
        /// Next and Previous are recomputed from the current collection and the model's group
        /// flags.
        /// </summary>
        private void SetUIBusy(bool isBusy)
        {
            _isPageLoading = isBusy;
            this.CanNext = (!isBusy && DetermineCanNext());
            this.CanPrevious = (!isBusy && DetermineCanPrevious());
            this.CanCancel = !isBusy;
        }

    }
}
