/*
 * Reports the outcome of sending parameters to the connected tachograph. Populate does all the
 * work: it fetches the swap model from the IoC container and sets the target and source names. For
 * each side it chooses whether the digital or the analog/radio button is shown. It fills Options
 * with one row per entry in model.Faults, mapping each fault's inner exception message to a
 * translated text. The result message reports full success when no rows were added and partial
 * success otherwise.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using ResourceResx = Fenmerex.WP.Resources.Properties.WPResources;
using Context = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.ViewModels.Pages
{
    public class SwapWriteResultPageViewModel : PageViewModel
    {
        #region Fields

        /// <summary>
        /// Replaced in Populate by the instance resolved from IoC, so the constructor argument is
        /// only used until Populate runs.
        /// </summary>
        private ITachoSwapModel model;
        private string parameterColHeading;
        private string errorCauseColHeading;
        private string resultMessage;
        private string targetTacho;
        private string _sourceTachoName;
        private Visibility _digitalTachoButtonVisibility;
        private Visibility _analogRadioTachoButtonVisibility;
        private Visibility _digitalTargetTachoButtonVisibility;
        private Visibility _analogRadioTargetTachoButtonVisibility;

        #endregion Fields

        #region Properties
        public double LatestScrollVerticalOffset { get; set; }

        public string ResultMessage
        {
            get
            {
                return resultMessage;
            }
            set
            {
                resultMessage = value;
                NotifyOfPropertyChange(() => ResultMessage);
            }
        }

        /// <summary>
        /// The backing field is initialised at its declaration, so Options.Clear in Populate has a
        /// collection to work on from the first call.
        /// </summary>
        public ObservableCollection<ListLine> Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
                NotifyOfPropertyChange(() => Options);
            }
        }

        public string ParameterColHeading
        {
            get
            {
                return parameterColHeading;
            }
            set
            {
                parameterColHeading = value;
                NotifyOfPropertyChange(() => ParameterColHeading);
            }
        }

        public string ErrorCauseColHeading
        {
            get
            {
                return errorCauseColHeading;
            }
            set
            {
                errorCauseColHeading = value;
                NotifyOfPropertyChange(() => ErrorCauseColHeading);
            }
        }
        #endregion Properties

        #region Constructors and Finalizers


        public SwapWriteResultPageViewModel(ITachoSwapModel model)
        {
            this.model = model;
            Description = ResourceResx.TachoSwap;
            CanCancel = true;                 //List of Tachogrpahs page
            CanPrevious = true;               //Previous to Write page (i.e. Stored Data page)
            CanNext = false;
            CanFinish = true;

            this.HomeButtonAction = EnumHomeButtonAction.Hidden;
        }
        #endregion

        #region Overrides

        public override void Populate()
        {
            // Resolved from the container on every Populate, overwriting the constructor's
            // instance, so the values below come from whatever model IoC returns at that moment.
            model = Context.IoC.Get<ITachoSwapModel>();

            DataWrittenTo = string.Format(ResourceResx.DataTransferredTo, model.ConnectedTachoName);
            TargetTacho = model.ConnectedTachoName;

            Trace.WriteLine("[SOURCETACHO TYPE-Results]="+Enum.GetName(typeof(EnumSupportedTachographModel), model.SourceTachoType));
            SetSourceTachoName();
            SetSourceTachoButtonVisibility();
            // SetTargetTachoButtonVisibility dereferences model.Swap.TachoProvider.ConnectedTacho,
            // so a connected tachograph object must exist when Populate runs.
            SetTargetTachoButtonVisibility();

            {
                ParameterColHeading = ResourceResx.PARAMETER;
                ErrorCauseColHeading = ResourceResx.ERROR;
                
                // The page is kept when the user goes back and writes again, so only the last
                // write's faults are listed.
                Options.Clear();

                // The tuple elements are used as they are named: Value holds the parameter and Key
                // the exception recorded for it.
                foreach ((ITachoParameter Value, Exception Key) fault in model.Faults)
                {
                    ITachoParameter parameter = fault.Value;
                    Exception ex = fault.Key;
                    // Every fault exception must carry an InnerException, whose Message is the
                    // text GetUserFriendlyError matches. If that method throws, Populate stops
                    // with Options only partly filled and ResultMessage unchanged.
                    Options.Add(new ListLine(parameter.RDIDescription, GetUserFriendlyError(ex.InnerException.Message)));
                }
               
                // An empty list means no faults: 0 faults give the success text, while 2 faults
                // give the partial text plus the pointer to the details list.
                if (Options.Count == 0)
                    ResultMessage = ResourceResx.ParamsSuccessfullySentToTacho + ".";

                else
                    ResultMessage = ResourceResx.ParamsPartiallySentToTacho + ". "+ ResourceResx.DetailsBelow + ".";
            }

            // Refresh raises a change notification for every property, which is how DataWrittenTo,
            // whose private setter doesn't notify, reaches the view.
            this.Refresh();
        }

        /// <summary>
        /// Maps the exact message texts "19", "18" and "49" to translated explanations. Any other
        /// text throws SyleliaCommunicationException with NOT_IN_ERROR_TABLE instead of returning a
        /// fallback.
        /// </summary>
        private string GetUserFriendlyError(string message)
        {
            if (message == "19")
            {
                return ResourceResx.WPFriendlyError0x16;
            }
            if (message == "18")
            {
                return ResourceResx.WPFriendlyError0x0B;
            }
            if (message == "49")
            {
                return ResourceResx.WPFriendlyError0x20;
            }
            throw new SyleliaCommunicationException(EnumErrorCode.NOT_IN_ERROR_TABLE);
        }
        private ObservableCollection<ListLine> options = new ObservableCollection<ListLine>();

        /// <summary>
        /// One row of the fault list: Name carries the parameter's RDIDescription and Value the
        /// friendly error text, as Populate fills them.
        /// </summary>
        public class ListLine
        {
            public string Name { get; set; }
            public string Value { get; set; }

            public ListLine(string name, string value)
            {
                this.Name = name;
                this.Value = value;
            }
        }

        #endregion

        /// <summary>
        /// Only non-zero offsets are stored, so scrolling back to the top keeps the previous
        /// position instead of recording 0.
        /// </summary>
        public void ScrollChanged(ScrollChangedEventArgs e)
        {
            if (e.VerticalOffset != 0)
            {
                LatestScrollVerticalOffset = e.VerticalOffset;
            }
        }

        public string DataWrittenTo { get; private set; }
        public string TargetTacho {
            get { return targetTacho; }
            set
            {
                targetTacho = value;
                NotifyOfPropertyChange(() => TargetTacho);
            }
        }
        public string SourceTachoName
        {
            get { return _sourceTachoName; }
            set
            {
                _sourceTachoName = value;
                NotifyOfPropertyChange(() => SourceTachoName);
            }
        }
        public Visibility DigitalTachoButtonVisibility
        {
            get { return _digitalTachoButtonVisibility; }
            set
            {
                _digitalTachoButtonVisibility = value;
                NotifyOfPropertyChange(() => DigitalTachoButtonVisibility);
            }
        }
        public Visibility AnalogRadioTachoButtonVisibility
        {
            get { return _analogRadioTachoButtonVisibility; }
            set
            {
                _analogRadioTachoButtonVisibility = value;
                NotifyOfPropertyChange(() => AnalogRadioTachoButtonVisibility);
            }
        }

        /// <summary>
        /// Three source models (KIENZLE_RADIO, ST2400, KLE2606B_1_3C) show the analog/radio button,
        /// and every other value shows the digital button; the two visibilities are always
        /// opposite.
        /// </summary>
        private void SetSourceTachoButtonVisibility()
        {
            if (model.SourceTachoType == EnumSupportedTachographModel.KIENZLE_RADIO || model.SourceTachoType == EnumSupportedTachographModel.ST2400 ||
                model.SourceTachoType == EnumSupportedTachographModel.KLE2606B_1_3C)
            {
                DigitalTachoButtonVisibility = Visibility.Collapsed;
                AnalogRadioTachoButtonVisibility = Visibility.Visible;
            }
            else
            {
                DigitalTachoButtonVisibility = Visibility.Visible;
                AnalogRadioTachoButtonVisibility = Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Some display names come from resources and others are fixed strings; any model not
        /// listed gives an empty name.
        /// </summary>
        private void SetSourceTachoName()
        {
            switch (model.SourceTachoType)
            {
                case EnumSupportedTachographModel.SE5000_OPTO:
                    SourceTachoName = ResourceResx.SE5000;
                    break;
                case EnumSupportedTachographModel.SE5000_CONNEKT:
                    SourceTachoName = "SE5000_Connekt";
                    break;
                case EnumSupportedTachographModel.SMART_2:
                    SourceTachoName = "Smart_2";
                    break;
                case EnumSupportedTachographModel.ST2400:
                    SourceTachoName = ResourceResx.Str2400Series;
                    break;
                case EnumSupportedTachographModel.KLE2606B_1_3C:
                    SourceTachoName = "2200";
                    break;
                case EnumSupportedTachographModel.SMARTACH:
                    SourceTachoName = ResourceResx.Smartach;
                    break;
                case EnumSupportedTachographModel.EFKON:
                    SourceTachoName = ResourceResx.Efkon;
                    break;
                case EnumSupportedTachographModel.KIENZLE_RADIO:
                    SourceTachoName = ResourceResx.Kienzle1324;
                    break;
                case EnumSupportedTachographModel.DTCO:
                    SourceTachoName = ResourceResx.DTCO1381;
                    break;
                case EnumSupportedTachographModel.DTCO_1_1C:
                    SourceTachoName = "1381_1C";
                    break;
                case EnumSupportedTachographModel.DTCO_1_1C_V2:
                    SourceTachoName = "1381_1Cv2";
                    break;
                default:
                    SourceTachoName = string.Empty;
                    break;
            }
        }

        public Visibility DigitalTargetTachoButtonVisibility
        {
            get { return _digitalTargetTachoButtonVisibility; }
            set
            {
                _digitalTargetTachoButtonVisibility = value;
                NotifyOfPropertyChange(() => DigitalTargetTachoButtonVisibility);
            }
        }
        public Visibility AnalogRadioTargetTachoButtonVisibility
        {
            get { return _analogRadioTargetTachoButtonVisibility; }
            set
            {
                _analogRadioTargetTachoButtonVisibility = value;
                NotifyOfPropertyChange(() => AnalogRadioTargetTachoButtonVisibility);
            }
        }
        /// <summary>
        /// Same three-model rule as the source side, but applied to the TachoId of the tachograph
        /// connected through model.Swap rather than to SourceTachoType.
        /// </summary>
        private void SetTargetTachoButtonVisibility()
        {
            if (model.Swap.TachoProvider.ConnectedTacho.TachoId == EnumSupportedTachographModel.KIENZLE_RADIO || model.Swap.TachoProvider.ConnectedTacho.TachoId == EnumSupportedTachographModel.ST2400 ||
                model.Swap.TachoProvider.ConnectedTacho.TachoId == EnumSupportedTachographModel.KLE2606B_1_3C)
            {
                DigitalTargetTachoButtonVisibility = Visibility.Collapsed;
                AnalogRadioTargetTachoButtonVisibility = Visibility.Visible;
            }
            else
            {
                DigitalTargetTachoButtonVisibility = Visibility.Visible;
                AnalogRadioTargetTachoButtonVisibility = Visibility.Collapsed;
            }
        }
    }
}
