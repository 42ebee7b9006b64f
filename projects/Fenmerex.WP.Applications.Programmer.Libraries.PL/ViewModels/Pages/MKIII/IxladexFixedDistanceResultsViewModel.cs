using Caliburn.Micro;
using DataCaptureForThirdParty;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Ixladex Fixed Distance Results view model class.
    /// </summary>
    public class IxladexFixedDistanceResultsViewModel : PageViewModel, IIxladexFixedDistanceResultsViewModel, IHandle<DigiPrintPressedMessage>
    {
        private DateTime utcTimeNow;
        private readonly IIxladexFixedDistanceModel model;
        private string wFactor1;
        private string wFactor2;
        private string wFactor3;
        private Visibility showWFactorMeasurements;
        private Visibility showWheelMeasurements;
        private Visibility show2NdAxleMeasurements;

        /// <summary>
        /// The brush is parsed once per instance from a fixed ARGB string; setting ForegroundColor
        /// raises a change notification.
        /// </summary>
        private Brush foregroundColor = new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF0D87C9"));

        /// <summary>
        /// Initializes a new instance of the <see cref="IxladexFixedDistanceResultsViewModel" /> class.
        /// </summary>
        public IxladexFixedDistanceResultsViewModel(IIxladexFixedDistanceModel model)
        {
            Trace.WriteLine(GetType().Name + " Constructor");
            // Check the BL is valid
            this.model = model ?? throw new ArgumentNullException("model");

            // Visibility properties initialisation
            this.ShowWFactorMeasurements = Visibility.Hidden;
            this.ShowWheelMeasurements = Visibility.Hidden;
            this.Show2ndAxleMeasurements = Visibility.Hidden;

            // Runs once, in the constructor. The W texts are cached as strings at this point, so
            // later changes to WFactors are not reflected in W1Text to W3Text.
            this.ConfigurePageForAutomaticTest();

            // Set the View Model Description Property
            this.Description = "Results";

            this.CanNext = false;
            this.CanDigiPrint = true;
        }

        /// <summary>
        /// Configures the page for automatic test.
        /// </summary>
        private void ConfigurePageForAutomaticTest()
        {
            // populate the pulse factors
            if (this.model.WFactors.Count > 0)
            {
                // Guarded only by Count > 0, yet indexes 1 and 2 are read.
                this.wFactor1 = this.model.WFactors[0].ToString();
                this.wFactor2 = this.model.WFactors[1].ToString();
                this.wFactor3 = this.model.WFactors[2].ToString();

                this.ShowWFactorMeasurements = Visibility.Visible;
            }

            // populate the wheel factor measurements
            if (this.model.LFactors[0] > 0)
            {
                this.ShowWheelMeasurements = Visibility.Visible;

                // populate the axle measurements
                if (this.model.LFactors[2] > 0)
                {
                    this.Show2ndAxleMeasurements = Visibility.Visible;
                }
            }           
        }

        /// <summary>
        /// Performs processes that need to be carried out when this wizard page is displayed.
        /// E.g. perform initialisation, load data for display, etc
        /// </summary>
        public override void Populate()
        {
            Trace.WriteLine(GetType().Name + " Populate()");
            // The XML record is rebuilt every time the page is populated. The UTC time is captured
            // afterwards and reused by SendResultsToTachograph, so the time shown on screen is the
            // one written to the tacho.
            this.CreateXMLResultsFile();
            this.utcTimeNow = DateTime.UtcNow;  // get utc time now now for medium term
            base.Populate();
        }

        /// <summary>
        /// Called when the wizard has been cancelled && CanWizardCancel is true.
        /// </summary>
        /// <returns>Boolean, true to cancel the wizard, false to re-show the current page</returns>
        public override bool Cancel()
        {
            // Status bar options indicate that the wizard session has been cancelled

            // If there is a fault existing in the comms buffer, send the cancelled and ready commands to the tacho
            this.model.StopCommsResources();

            // Dispose of the BL communications resources
            this.model.Dispose();

            return base.Cancel();
        }

        #region Binders

        /// <summary>
        /// Gets or sets the W factor visibility
        /// </summary>
        public Visibility ShowWFactorMeasurements
        {
            get
            {
                return this.showWFactorMeasurements;
            }

            set
            {
                this.showWFactorMeasurements = value;
            }
        }

        /// <summary>
        /// Gets or sets the show wheel measurements visibility
        /// </summary>
        public Visibility ShowWheelMeasurements
        {
            get
            {
                return this.showWheelMeasurements;
            }

            set
            {
                this.showWheelMeasurements = value;
            }
        }

        /// <summary>
        /// Gets or sets the show 2nd axle measurements visibility
        /// </summary>
        public Visibility Show2ndAxleMeasurements
        {
            get
            {
                return this.show2NdAxleMeasurements;
            }

            set
            {
                this.show2NdAxleMeasurements = value;
            }
        }

        /// <summary>
        /// Gets a value indicating whether to show the Dil Switch Settings
        /// </summary>
        public Visibility ShowDilSwitchSettings
        {
            get 
            {
                if (this.model.CurrentTachographHasDilSwitches)
                {
                    return Visibility.Visible;
                }
                else
                {
                    return Visibility.Collapsed;
                }             
            }
        }

        /// <summary>
        /// Gets a value indicating whether showing the Send To Tachograph buttons
        /// </summary>
        public Visibility ShowSendToTachographButtons
        {
            get
            {
                return this.GetShowSendToTachographButtonsVisibility();
            }
        }

        /// <summary>
        /// Gets a value indicating whether showing the next calibration due date.
        /// </summary>
        public Visibility ShowNextCalibrationDueDate
        {
            get
            {
                return this.GetShowCalibrationDueVisibility();
            }
        }

        /// <summary>
        /// Gets a value indicating whether showing the UTC Date/Time.
        /// </summary>
        public Visibility ShowUTCDateTime
        {
            get
            {
                // UTC is shown under the same rule as the calibration due date, and additionally
                // hidden for 1C tachographs.
                return this.GetShowCalibrationDueVisibility() == Visibility.Visible && !this.model.CurrentTachographIs1C ? Visibility.Visible : Visibility.Collapsed;
            }
        }

        /// <summary>
        /// Gets the Dil switch settings
        /// </summary>
        public string DilSwitchText
        {
            get
            {
                bool[] dilSwitchSettings = this.model.GetDilSwitchSettings();

                string text = string.Empty;
                
                for (int item = 0; item < dilSwitchSettings.Length; item++)
                {
                    // Set switches show their index and clear ones show an underscore. For
                    // example, [true, false, true] gives " 0  _  2 ".
                    text = text + ((dilSwitchSettings[item] == true) ? " " + item.ToString(CultureInfo.InvariantCulture) + " " : " _ ");
                }

                return String.Format(WPResources.DILSWSettings, text);
            }
        }

        /// <summary>
        /// Gets the send data text
        /// </summary>
        public string SendDataText
        {
            get
            {
                if (this.model.CurrentTachographIsM1N1)
                {
                    return WPResources.WPSendSettingToUnit;
                }
                else
                {
                    return WPResources.SendTheseSettingsToTheTachograph;
                }                
            }
        }

        /// <summary>
        /// Gets or sets the font color
        /// </summary>
        public Brush ForegroundColor
        {
            get
            {
                return this.foregroundColor;
            }

            set
            {
                this.foregroundColor = value;
                NotifyOfPropertyChange(() => this.ForegroundColor);
            }
        }

        /// <summary>
        /// Gets the Front Left Wheel text
        /// </summary>
        public string FrontLeftWheelText
        {
            get
            {
                return WPResources.WPIxladexLFrontLeftAve + " = " + this.model.LFactors[0];
            }
        }

        /// <summary>
        /// Gets the Front Right Wheel text
        /// </summary>
        public string FrontRightWheelText
        {
            get
            {
                return WPResources.WPIxladexLFrontRightAve + " = " + this.model.LFactors[1];
            }
        }

        /// <summary>
        /// Gets the Rear Left Wheel text
        /// </summary>
        public string RearLeftWheelText
        {
            get
            {
                // Only when more than two L factors exist are the rear values appended; otherwise
                // the label ends with "= ".
                if (this.model.LFactors.Count > 2)
                {
                    return WPResources.WPIxladexLRearLeftAve + " = " + this.model.LFactors[2];
                }
                else
                {
                    return WPResources.WPIxladexLRearLeftAve + " = ";
                }
            }
        }

        /// <summary>
        /// Gets the Rear Right Wheel text
        /// </summary>
        public string RearRightWheelText
        {
            get
            {
                if (this.model.LFactors.Count > 2)
                {
                    // This reads index 3 under the same Count > 2 guard used for index 2.
                    return WPResources.WPIxladexLRearRightAve + " = " + this.model.LFactors[3];
                }
                else
                {
                    return WPResources.WPIxladexLRearRightAve + " = ";
                }
            }
        }

        /// <summary>
        /// Gets the W1 text
        /// </summary>
        public string W1Text
        {
            get
            {
                return "W 1 = " + this.wFactor1;
            }
        }

        /// <summary>
        /// Gets the W2 text
        /// </summary>
        public string W2Text
        {
            get
            {
                return "W 2 = " + this.wFactor2;
            }
        }

        /// <summary>
        /// Gets the W3 text
        /// </summary>
        public string W3Text
        {
            get
            {
                return "W 3 = " + this.wFactor3;
            }
        }

        /// <summary>
        /// Gets the l Ave text
        /// </summary>
        public string LAve
        {
            get
            {
                return WPResources.WPIxladexLAverage + " = " + this.GetAverageLFactor();
            }
        }

        /// <summary>
        /// Gets the w Ave text
        /// </summary>
        public string WAve
        {
            get
            {
                return WPResources.WPIxladexWAverage + " = " + this.GetAverageWFactor();
            }
        }

        /// <summary>
        /// Gets the UTC time and date text
        /// </summary>
        public string UtcTimeAndDate
        {
            get
            {
                return WPResources.WPIxladexTimeAndDateUTC + " = " 
                    + Environment.NewLine 
                    + this.utcTimeNow.ToLongTimeString() + " - " + this.utcTimeNow.ToShortDateString();
            }
        }

        /// <summary>
        /// Gets the next calibration date text
        /// </summary>
        public string NextCalibDate
        {
            get
            {
                return WPResources.NextCalibrationDate + " = " 
                    + Environment.NewLine 
                    + this.model.GetNextCalibDate;
            }
        }

        #endregion

        #region Button Handler Methods

        /// <summary>
        /// Calculates and Gets the average l factor from the l factor list.
        /// </summary>
        /// <returns>Returns the average l factor.</returns>
        private ushort GetAverageLFactor()
        {            
            return this.model.CalculateAverageLFactor();
        }

        /// <summary>
        /// Calculates and Gets the average w factor from the w factor list.
        /// </summary>
        /// <returns>Returns the average w factor.</returns>
        private ushort GetAverageWFactor()
        {           
            return this.model.CalculateAverageWFactor();
        }

        /// <summary>
        /// Handles the No Button Click event.
        /// Releases the communications resources and ends the wizard.
        /// </summary>
        public void DoNotSendResultsToTachograph()
        {
            // If there is a fault existing in the comms buffer, send the cancelled and ready commands to the tacho
            this.model.StopCommsResources();
            this.model.Dispose();

            // CanFinish must be set before WizardFinishedMessage is published, so the wizard
            // accepts the finish.
            this.CanFinish = true;
            EA.Publish(new WizardFinishedMessage());
        }

        /// <summary>
        /// Handles the Yes Button Click event.
        /// </summary>
        public void SendResultsToTachograph()
        {
            // The time captured in Populate is handed to the model before sending, so the
            // confirmation page shows the same time that was sent.
            this.model.UtcTimeDate = this.utcTimeNow;
            this.model.SendResultsToTachograph();

            this.CanNext = true;
            // CanNext is set before AutoAdvanceWizardMessage is published, so the automatic
            // advance to the confirmation page is allowed.
            EA.Publish(new AutoAdvanceWizardMessage());
        }

        /// <summary>
        /// Gets the show send to tachograph buttons visibility
        /// Only applies to Non DILSW Tachos and Actias
        /// </summary>
        /// <returns>Visibility of Buttons</returns>
        private Visibility GetShowSendToTachographButtonsVisibility()
        {
            // The send buttons are shown only for tachographs that have no DIL switches and are
            // neither Actia nor 1314.
            return ((!this.model.CurrentTachographHasDilSwitches) && (!this.model.CurrentTachographIsActia) && (!this.model.CurrentTachographIs1314)) ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// Gets the show calibration due date Visibilty
        /// Only applies to Non DILSW Tachos
        /// </summary>
        /// <returns>Visibility of calibration due</returns>
        private Visibility GetShowCalibrationDueVisibility()
        {
            // The due date is collapsed for DIL-switch tachographs other than Actia, and for 1314;
            // it is visible in every other case.
            return ((this.model.CurrentTachographHasDilSwitches) && (!this.model.CurrentTachographIsActia)) || (this.model.CurrentTachographIs1314) ? Visibility.Collapsed : Visibility.Visible;
        }

        #endregion

        #region XMLFile Creation Methods

        /// <summary>
        /// Creates the output XML results file.
        /// </summary>
        private void CreateXMLResultsFile()
        {
            Trace.WriteLine(GetType().Name + " > CreateXMLResultsFile entered...");

            // Starts a new record for this process. The parameters below are added to it under
            // fixed keys.
            XmlBuilder.CreateNew(XmlBuilder.ProcessName.IxladexMeasureFixedDistance);

            //  if the number of wfactor's is non zero add the w factors 
            if (this.model.WFactors.Count > 0)
            {
                Trace.WriteLine(GetType().Name + " > CreateXMLResultsFile > Writing WFactor measurements...");

                // Guarded only by Count > 0, yet indexes 1 and 2 are read.
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.IxladexMeasureFixedDistance, "W01", this.model.WFactors[0].ToString());
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.IxladexMeasureFixedDistance, "W02", this.model.WFactors[1].ToString());
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.IxladexMeasureFixedDistance, "W03", this.model.WFactors[2].ToString());
            }

            // if the front wheel factors have been measured add the front wheel factors
            if (this.model.HaveMeasuredFrontLFactors)
            {
                Trace.WriteLine(GetType().Name + " > CreateXMLResultsFile > Writing LFactor Front measurements...");

                XmlBuilder.AddParameter(XmlBuilder.ProcessName.IxladexMeasureFixedDistance, "LFL", this.model.LFactors[0].ToString());
                XmlBuilder.AddParameter(XmlBuilder.ProcessName.IxladexMeasureFixedDistance, "LFR", this.model.LFactors[1].ToString());

                // if the rear wheel factors have been measured add the rear wheels
                if (this.model.HaveMeasuredRearLFactors)
                {
                    Trace.WriteLine(GetType().Name + " > CreateXMLResultsFile > Writing LFactor Rear measurements...");

                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.IxladexMeasureFixedDistance, "LRL", this.model.LFactors[2].ToString());
                    XmlBuilder.AddParameter(XmlBuilder.ProcessName.IxladexMeasureFixedDistance, "LRR", this.model.LFactors[3].ToString());
                }
            }
        }      

        #endregion

        /// <summary>
        /// Handles the DigiPrintPressedMessage message.
        /// This message is no longer used. Only here for backwards compatability from a time when this message was sent to the Parent Wizard Message Handler if DigiPrint was not supported.
        /// </summary>
        /// <param name="message">DigiPrintPressedMessage message</param>
        /// <param name="cancellationToken">cancellationToken</param>
        /// <returns>Task object</returns>
        public Task HandleAsync(DigiPrintPressedMessage message, CancellationToken cancellationToken)
        {
            // The handler accepts the message and does nothing, so receiving it has no effect on
            // this page.
            return Task.CompletedTask;
        }
    }
}
