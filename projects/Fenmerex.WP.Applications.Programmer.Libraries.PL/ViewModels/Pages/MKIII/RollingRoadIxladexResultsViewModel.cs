/*
 * Presents the rolling road results and lets the user choose whether to send them to the
 * tachograph. Populate builds a third-party XML record from the model's W and L factor lists and
 * captures a single UTC timestamp, which is both displayed and later copied into the model on
 * send. The properties format per-wheel L values, up to six W values, averages and DIL switch
 * settings, and show or hide parts by tachograph type. Sending enables Next and auto-advances;
 * declining, cancelling or an error clears the model's calculated values. The page subscribes to
 * the event aggregator while active and unsubscribes when it deactivates.
 */
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;
using ResultsXml = DataCaptureForThirdParty.XmlBuilder;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class RollingRoadIxladexResultsViewModel :
       PageViewModel,
       Interfaces.IRollingRoadIxladexResultsViewModel,
       IHandle<DigiPrintPressedMessage>
    {
        /// <summary>
        /// Indexes into model.LFactors: the front wheels sit at 0 and 1, and the rear wheels at 2
        /// and 3 exist only when the list is longer than two.
        /// </summary>
        private const int FLPos = 0;
        private const int FRPos = 1;
        private const int RLPos = 2;
        private const int RRPos = 3;

        /// <summary>
        /// Indexes into model.WFactors: entries 0 to 2 are read without a count check, so the list
        /// must hold at least three values, while entries 3 to 5 are read only when it holds more
        /// than three.
        /// </summary>
        private const int W1Pos = 0;
        private const int W2Pos = 1;
        private const int W3Pos = 2;
        private const int W4Pos = 3;
        private const int W5Pos = 4;
        private const int W6Pos = 5;

        public string Title { get; set; }
        
        /// <summary>
        /// Initial text brush, replaceable through ForegroundColor, whose setter notifies the view.
        /// </summary>
        Brush foregroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0D87C9"));

        private IRollingRoadIxladexModel model;
        /// <summary>
        /// Captured once per Populate, so the displayed time and the time written to the model on
        /// send are the same instant even if the user waits.
        /// </summary>
        private DateTime utcTimeNow;

        public RollingRoadIxladexResultsViewModel(IRollingRoadIxladexModel model)
        {
            Trace.WriteLine(GetType().Name + " Constructor");
            // A null model throws here, because Populate and every getter dereference it.
            this.model = model ?? throw new ArgumentNullException("model");
            Description = Resources.Utils.Translate("WPIxladexResults");
            HomeButtonAction = EnumHomeButtonAction.SimulatedHome;
        }

        /// <summary>
        /// The model's factor lists must already be filled before this runs, because the XML record
        /// reads them. The timestamp is taken after the XML is built and before base.Populate.
        /// </summary>
        public override void Populate()
        {
            Trace.WriteLine(GetType().Name + " Populate()");
            CanDigiPrint = true;
            CreateXMLResultsFile();
            utcTimeNow = DateTime.UtcNow;
            base.Populate();
        }

        protected async override Task OnActivateAsync(CancellationToken cancellationToken)
        {
            Trace.WriteLine(GetType().Name + " OnActivate()");
            CanNext = false;
            // Subscription is paired with the Unsubscribe in OnDeactivateAsync, so
            // DigiPrintPressedMessage is delivered only while this page is active.
            EA.Subscribe(this);
            await base.OnActivateAsync(cancellationToken);
        }

        protected async override Task OnDeactivateAsync(bool close, CancellationToken cancellationToken)
        {
            Trace.WriteLine(GetType().Name + "OnDeactivate()");
            Trace.WriteLine("close = " + close.ToString());
            EA.Unsubscribe(this);
            await base.OnDeactivateAsync(close, cancellationToken);
        }

        public override bool OnError()
        {
            Trace.WriteLine(GetType().Name + "OnError()");
            // Calculated values are cleared before the base handling, so a later pass through the
            // wizard does not start from stale factors; Cancel does the same.
            model.ClearCalculatedValues();
            return base.OnError();
        }

        public override bool Cancel()
        {
            Trace.WriteLine(GetType().Name + "Cancel()");
            model.ClearCalculatedValues();
            return base.Cancel();
        }



        /// <summary>
        /// For front only vehicles. Or DF1 which doesn't have a REAR panel
        /// </summary>
        public Visibility Show2ndAxle
        {
            get
            {
                // Hidden rather than Collapsed keeps the rear panel's layout space, so the front
                // values do not shift when there is no rear axle.
                if (model.RearAxleMeasured) return Visibility.Visible;
                return Visibility.Hidden;
            }
        }
        /// <summary>
        /// For MKIIIi DF2 which has low speed extra results
        /// </summary>
        public Visibility ShowLowSpeedMeasurements
        {
            get
            {
                // Only exactly six W factors shows the extra rows; a list of four or five leaves
                // them hidden even though W4Text to W6Text would read them.
                if (model.WFactors.Count == 6) return Visibility.Visible;
                else return Visibility.Hidden;
            }
        }
        public Visibility ShowDilSwitchSettings
        {
            get
            {
                return model.CurrentTachographHasDilSwitches ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        public Visibility ShowSendToTachographButtons
        {
            get
            {
                return GetShowSendToTachographButtonsVisibility();
            }
        }

        public Visibility ShowNextCalibrationDueDate
        {
            get
            {
                return GetShowCalibrationDueVisibility();
            }
        }

        public Visibility ShowUTCDateTime
        {
            get
            {
                // Requires both the calibration due section to be visible and a non-1C tachograph.
                // For example, a 1314 tachograph collapses the calibration section and therefore
                // this too.
                return GetShowCalibrationDueVisibility() == Visibility.Visible && !model.CurrentTachographIs1C ? Visibility.Visible : Visibility.Collapsed;
            }
        }


        public string DilSwitchText
        {
            get
            {
                // Each switch adds " n " for on or " _ " for off, with n zero-based. For example,
                // {true, false, true} gives " 0  _  2 ", which is then inserted into the
                // DILSWSettings format. An empty array inserts an empty string.
                bool[] switchValues = model.GetDilSwitchSettings();
                string settings = "";
                for (int i = 0; i < switchValues.Length; i++)
                {
                    settings += switchValues[i] ? String.Format(" {0} ", i.ToString(CultureInfo.InvariantCulture)) : " _ ";
                }
                return String.Format(Resources.Properties.WPResources.DILSWSettings, settings);
            }
        }

        public string SendDataText
        {
            get
            {
                // Same M1N1 choice of unit versus tachograph wording as the confirmation page
                // uses.
                if (model.CurrentTachographIsM1N1) return Resources.Properties.WPResources.WPSendSettingToUnit;
                return Resources.Properties.WPResources.SendTheseSettingsToTheTachograph;
            }
        }

        public Brush ForegroundColor
        {
            get
            {
                return foregroundColor;
            }
            set
            {
                foregroundColor = value;
                // Notifies the view so a replaced brush is redrawn; assigning the field directly
                // would not.
                NotifyOfPropertyChange(() => ForegroundColor);
            }
        }

        public string FrontLeftWheelText
        {
            get
            {
                // Reads index 0 without a count check, so at least one L factor must exist when
                // this is bound; FrontRightWheelText likewise needs two.
                return Resources.Properties.WPResources.WPIxladexLFrontLeftAve + " = " + model.LFactors[FLPos].ToString();
            }
        }
        public string FrontRightWheelText
        {
            get
            {
                return Resources.Properties.WPResources.WPIxladexLFrontRightAve + " = " + model.LFactors[FRPos].ToString();
            }
        }
        public string RearLeftWheelText
        {
            get
            {
                // Without rear values, the label is still shown with nothing after " = " instead
                // of throwing.
                if (model.LFactors.Count > RLPos)
                {
                    return Resources.Properties.WPResources.WPIxladexLRearLeftAve + " = " + model.LFactors[RLPos].ToString();
                }
                else
                {
                    return Resources.Properties.WPResources.WPIxladexLRearLeftAve + " = ";
                }
            }
        }
        public string RearRightWheelText
        {
            get
            {
                if (model.LFactors.Count > RLPos)
                {
                    return Resources.Properties.WPResources.WPIxladexLRearRightAve + " = " + model.LFactors[RRPos].ToString();
                }
                else
                {
                    return Resources.Properties.WPResources.WPIxladexLRearRightAve + " = ";
                }
            }
        }
        public string W1Text
        {
            get
            {
                // W1 to W3 are read without a count check, which relies on the at-least-three rule
                // noted on the W position constants.
                return "W 1 = " + model.WFactors[W1Pos].ToString();
            }
        }
        public string W2Text
        {
            get
            {
                return "W 2 = " + model.WFactors[W2Pos].ToString();
            }
        }
        public string W3Text
        {
            get
            {
                return "W 3 = " + model.WFactors[W3Pos].ToString();
            }
        }
        public string W4Text
        {
            get
            {
                // With three or fewer W factors, the label shows with an empty value.
                if (model.WFactors.Count > W4Pos)
                {
                    return "W 4 = " + model.WFactors[W4Pos].ToString();
                }
                else
                {
                    return "W 4 = ";
                }
            }
        }
        public string W5Text
        {
            get
            {
                if (model.WFactors.Count > W4Pos)
                {
                    return "W 5 = " + model.WFactors[W5Pos].ToString();
                }
                else
                {
                    return "W 5 = ";
                }
            }
        }
        public string W6Text
        {
            get
            {
                if (model.WFactors.Count > W4Pos)
                {
                    return "W 6 = " + model.WFactors[W6Pos].ToString();
                }
                else
                {
                    return "W 6 = ";
                }
            }
        }
        public string LAve
        {
            get
            {
                // The average comes from the model's own calculation, not from the individual
                // values shown on this page.
                return Resources.Properties.WPResources.WPIxladexLAverage + " = "
                + GetAverageLFactor().ToString();
            }
        }

        public string WAve
        {
            get
            {
                return Resources.Properties.WPResources.WPIxladexWAverage + " = "
                + GetAverageWFactor().ToString();
            }
        }

        /// <summary>
        /// Thin wrappers that return the model's ushort averages unchanged.
        /// </summary>
        private ushort GetAverageLFactor()
        {
            return model.CalculateAverageLFactor();
        }
        private ushort GetAverageWFactor()
        {
            return model.CalculateAverageWFactor();
        }

        public string UtcTimeAndDate
        {
            get
            {
                // Shows the instant captured in Populate, not the current time, with the label and
                // the value on separate lines.
                return Resources.Properties.WPResources.WPIxladexTimeAndDateUTC + " = " + Environment.NewLine 
                    + utcTimeNow.ToLongTimeString() + " - " + utcTimeNow.ToShortDateString();
            }
        }

        public String NextCalibDate
        {
            get
            {
                // Same content as the confirmation page's date line, but with a line break after
                // the label.
                return Resources.Properties.WPResources.NextCalibrationDate + " = " + Environment.NewLine + model.GetNextCalibDate;
            }
        }

        public void DoNotSendResultsToTachograph()
        {
            // Values are cleared before the simulated home message is published, so nothing
            // calculated survives the user declining to send.
            model.ClearCalculatedValues();
            EA.Publish(new WizardSimulatedHomePressedMessage());
        }
        public void SendResultsToTachograph()
        {
            // The timestamp is copied into the model before the send call, and before
            // auto-advance, so a later page that reads model.UtcTimeDate sees the shown time.
            model.UtcTimeDate = utcTimeNow;
            model.SendResultsToTachograph();
            // Next is enabled before the auto-advance message is published, because
            // OnActivateAsync turned it off.
            CanNext = true;
            EA.Publish(new AutoAdvanceWizardMessage());
        }


        #region Visibilities


        Visibility GetShowSendToTachographButtonsVisibility()
        {
            // Buttons show only when the tachograph has no DIL switches, is not Actia and is not
            // 1314; any one of these flags collapses them.
            return !model.CurrentTachographHasDilSwitches && !model.CurrentTachographIsActia && !model.CurrentTachographIs1314 ? Visibility.Visible : Visibility.Collapsed;
        }
        Visibility GetShowCalibrationDueVisibility()
        {
            // Collapsed for 1314 tachographs or for DIL-switch tachographs that are not Actia. For
            // example, DIL switches with Actia stays Visible, while DIL switches without Actia
            // collapses.
            return (model.CurrentTachographHasDilSwitches && !model.CurrentTachographIsActia) || model.CurrentTachographIs1314 ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

        /// <summary>
        /// Starts a fresh RollingRoadResults record and adds parameters in a fixed order. W01 to
        /// W03 are always added, and W04 to W06 are added when there are more than three W factors.
        /// LFL and LFR are always added, and LRL and LRR are added when there are more than two L
        /// factors. Finally come DIS, carrying the ERROR resource text, and LSP. For example, six W
        /// factors and two L factors give W01 to W06, LFL, LFR, DIS, and LSP set to "1".
        /// </summary>
        private void CreateXMLResultsFile()
        {
            const string SwitchError = "DIS";
            const string Wheel4Factor = "LSP";
            const string Wheel4Val = "1";
            const string NoWheel4Factor = "0";


            const string tagW1 = "W01";
            const string tagW2 = "W02";
            const string tagW3 = "W03";
            const string tagW4 = "W04";
            const string tagW5 = "W05";
            const string tagW6 = "W06";

            const string tagLFL = "LFL";
            const string tagLFR = "LFR";
            const string tagLRL = "LRL";
            const string tagLRR = "LRR";



            ResultsXml.CreateNew(ResultsXml.ProcessName.RollingRoadResults);
            ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagW1, model.WFactors[W1Pos].ToString());
            ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagW2, model.WFactors[W2Pos].ToString());
            ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagW3, model.WFactors[W3Pos].ToString());
            if (model.WFactors.Count > W4Pos)
            {
                ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagW4, model.WFactors[W4Pos].ToString());
                ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagW5, model.WFactors[W5Pos].ToString());
                ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagW6, model.WFactors[W6Pos].ToString());
            }

            ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagLFL, model.LFactors[FLPos].ToString());
            ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagLFR, model.LFactors[FRPos].ToString());
            if (model.LFactors.Count > RLPos)
            {
                ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagLRL, model.LFactors[RLPos].ToString());
                ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, tagLRR, model.LFactors[RRPos].ToString());
            }
            ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, SwitchError, Resources.Properties.WPResources.ERROR);
            // LSP follows the same more-than-three-W-factors test that decides whether W04 to W06
            // were written, so the flag and those parameters agree.
            ResultsXml.AddParameter(ResultsXml.ProcessName.RollingRoadResults, Wheel4Factor, model.WFactors.Count > W4Pos ? Wheel4Val : NoWheel4Factor);
        }

        public Task HandleAsync(DigiPrintPressedMessage message, CancellationToken cancellationToken)
        {
            return Task.CompletedTask;
        }
    }
}
