/*
 * Drives a wizard page that reads a digital tachograph's sensor settings over a device link and
 * lets the user change the second-source-of-motion options. The constructor checks the connected
 * tachograph type and parses its version. When the view loads, one BackgroundWorker opens comms
 * and reads the settings into a shared field, and its completion handler fills the grid on the UI
 * thread. Each button action loads an IDigitalSensorSetting with a parameter kind and a value; a
 * second worker writes it to the device and re-reads the settings, ending in the same grid
 * refresh. The adaption factor is entered on an on-screen number pad and scaled by 8000 between
 * display and device units. Cancel stops both workers, pumping messages until they finish, before
 * closing comms and disposing the model.
 */
using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Resources.Properties;
using DataCaptureForThirdParty;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SensorSettings1381ViewModel : PageViewModel, ISensorSettingsDigitalViewModel
    {
        #region Fields
        /// <summary>
        /// Re-entry guard for UpdateSensor. It is set when a write starts and cleared only by
        /// ConfigureWindowForEndBackgroundThread or OnViewLoaded, so a second button press while a
        /// write is in progress is ignored.
        /// </summary>
        private bool updatingSensor;
        private int updateZIndex;
        private readonly ISensorSettingsDigitalModel sensorSettingsModel;
        /// <summary>
        /// Last settings read from the device. Both workers write it on their background threads,
        /// and PopulateGrid and PairSensor read it on the UI thread after a worker completes. It
        /// stays null until the first read finishes.
        /// </summary>
        private ISensorSettings sensorSettings;
        /// <summary>
        /// The pending write request. The button actions set its parameter kind and value,
        /// UpdateSensorSettingsDoWork hands it to the model, and ClearSetting resets it once the
        /// grid is shown again.
        /// </summary>
        private IDigitalSensorSetting digitalSensorSetting;
        private NumPadViewModel keyboard;
        /// <summary>
        /// Digits typed on the number pad, appended one key at a time by KeyPressed; reset to empty
        /// whenever the pad is opened or closed.
        /// </summary>
        private string numberEntered;
        private readonly ISensorPairDigitalModel sensorPairDigitalModel;
        private readonly ITachoType connectedTachograph;
        /// <summary>
        /// Parsed once in the constructor; a value of 3 or more makes the SetIMSCAN methods send
        /// the OutputXmlLabel variants of the second-source options.
        /// </summary>
        private double connectedTachographVersion;
        /// <summary>
        /// Values written to the Show* properties to show or hide parts of the page; Cancel
        /// compares ShowPinPad with ShowElement to tell whether the number pad is open.
        /// </summary>
        private const string HideElement = "Hidden";
        private const string ShowElement = "Visible";
        /// <summary>
        /// Set once the worker events are subscribed, so later calls to ConfigureBackgroundProcess
        /// do not attach the handlers again, which would run each DoWork and completion handler
        /// twice.
        /// </summary>
        private bool threadsConfigured;
        /// <summary>
        /// Number pad created lazily by CreateKeyboard and reused afterwards, so its event handlers
        /// are attached only once.
        /// </summary>
        private NumPadViewModel numPadViewModel;
        private string progressMessage = string.Empty;
        /// <summary>
        /// Reads the settings when the view loads; the worker below writes one setting and then
        /// re-reads.
        /// </summary>
        private readonly BackgroundWorker getSensorSetting = new BackgroundWorker();
        private readonly BackgroundWorker updateSensorSetting = new BackgroundWorker();
        private double gridOpacity = 1.0;
        private string header1 = string.Empty;
        private string header2 = string.Empty;
        private string header3 = string.Empty;
        private string pairSender = string.Empty;
        private string pairSenderActual = string.Empty;
        private string pairSenderCommand = string.Empty;
        private string senderType = string.Empty;
        private string senderTypeActual = string.Empty;
        private string senderTypeEncrypted = string.Empty;
        private string imsEnableValue = string.Empty;
        private string imsValue = string.Empty;
        private string adaptionFactorValue = string.Empty;
        private string showPinPad = HideElement;
        private string showGrid = HideElement;
        private string showSecondSource = HideElement;
        #endregion

        #region Constructor
        /// <summary>
        /// Wires the workers, hides the home button, fetches the write request object and validates
        /// the tachograph before setting labels; any failed check throws, so no page is built.
        /// </summary>
        public SensorSettings1381ViewModel(ISensorSettingsDigitalModel model)
        {
            sensorSettingsModel = model;
            sensorPairDigitalModel = model.SensorPairModel;
            
			// OnViewLoaded calls this again, and the threadsConfigured flag makes that second call
			// return at once.
			ConfigureBackgroundProcess();

			// disable the home button on the 1381 menus please
			base.HomeButtonAction = EnumHomeButtonAction.HiddenButton;

			//Connect to DA classes
			digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();

            // Construction fails with a SyleliaException when the model rejects the connected
            // tachograph.
            if (!sensorSettingsModel.ValidateTachoType())
            {
                // Unsupported Tacho
                throw new SyleliaException("Incorrect Tacho Connected", EnumErrorCode.WP_SV_TACHOTYPE, new SyleliaAppExtendedExceptionInfo());
            }

            // Check Tacho Version for Multi-Axel Support
            connectedTachograph = sensorSettingsModel.ConnectedTachograph;
            // The version must be a plain number with at most a decimal point, read with the
            // invariant culture. "3.0" gives 3 and "2.1" gives 2.1, while a sign, a thousands
            // separator or surrounding spaces make the parse fail and the constructor throw.
            if (!double.TryParse(connectedTachograph.Version, NumberStyles.AllowDecimalPoint, CultureInfo.InvariantCulture, out connectedTachographVersion))
            {
                // Failed to parse DTCO1381 connected for version number
                throw new SyleliaException(
                    string.Format(
                        "Failure trying to parse an DTCO1381 version number of: {0}.",
                        connectedTachograph.Version),
                    EnumErrorCode.WP_SV_REQD_FIELD_MISSING);
            }

            // Only fixed labels are set here; the device-dependent values are filled in later by
            // PopulateGrid.
            TranslatePageLabels();
        }

        protected override void OnViewLoaded(object view)
        {
            // Order matters: the page is hidden behind the busy indicator and Next is disabled
            // before the read starts. RunWorkerAsync throws InvalidOperationException if the read
            // worker is still busy from an earlier load.
            ConfigureBackgroundProcess();
            ConfigureWindowForBackgroundThread();
            AllowWizardNext(false);
            // Resets the write guard so a flag still set from earlier does not block the buttons
            // on this load.
            updatingSensor = false;
            getSensorSetting.RunWorkerAsync();
        }
        #endregion

        //-------------------------------------------
        // Properties
        //-------------------------------------------
        #region DMAD Properties
        public double GridOpacity
        {
            get
            {
                return gridOpacity;
            }
            set
            {
                gridOpacity = value;
                NotifyOfPropertyChange(() => GridOpacity);
            }
        }

        public NumPadViewModel Keyboard
        {
            get
            {
                return keyboard;
            }
            set
            {
                keyboard = value;
                NotifyOfPropertyChange(() => Keyboard);
            }
        }

        public int UpdateZIndex
        {
            get
            {
                return updateZIndex;
            }
            set
            {
                updateZIndex = value;
                NotifyOfPropertyChange(() => UpdateZIndex);
            }
        }

        public string ProgressMessage
        {
            get
            {
                return progressMessage;
            }
            set
            {
                progressMessage = value;
                NotifyOfPropertyChange(() => ProgressMessage);
            }
        }

        public string ShowPinPad
        {
            get
            {
                return showPinPad;
            }
            set
            {
                showPinPad = value;
                NotifyOfPropertyChange(() => ShowPinPad);
            }
        }

        public string ShowGrid
        {
            get
            {
                return showGrid;
            }
            set
            {
                showGrid = value;
                NotifyOfPropertyChange(() => ShowGrid);
            }
        }

        public string ShowSecondSource
        {
            get
            {
                return showSecondSource;
            }
            set
            {
                showSecondSource = value;
                NotifyOfPropertyChange(() => ShowSecondSource);
            }
        }

        public string Header1
        {
            get
            {
                return header1;
            }
            set
            {
                header1 = value;
                NotifyOfPropertyChange(() => Header1);
            }
        }

        public string Header2
        {
            get
            {
                return header2;
            }
            set
            {
                header2 = value;
                NotifyOfPropertyChange(() => Header2);
            }
        }

        public string Header3
        {
            get
            {
                return header3;
            }
            set
            {
                header3 = value;
                NotifyOfPropertyChange(() => Header3);
            }
        }
        public string PairSender
        {
            get
            {
                return pairSender;
            }
            set
            {
                pairSender = value;
                NotifyOfPropertyChange(() => PairSender);
            }
        }

        public string PairSenderActual
        {
            get
            {
                return pairSenderActual;
            }
            set
            {
                pairSenderActual = value;
                NotifyOfPropertyChange(() => PairSenderActual);
            }
        }

        public string PairSenderCommand
        {
            get
            {
                return pairSenderCommand;
            }
            set
            {
                pairSenderCommand = value;
                NotifyOfPropertyChange(() => PairSenderCommand);
            }
        }

        public string SenderType
        {
            get
            {
                return senderType;
            }
            set
            {
                senderType = value;
                NotifyOfPropertyChange(() => SenderType);
            }
        }

        public string SenderTypeActual
        {
            get
            {
                return senderTypeActual;
            }
            set
            {
                senderTypeActual = value;
                NotifyOfPropertyChange(() => SenderTypeActual);
            }
        }

        public string SenderTypeEncrypted
        {
            get
            {
                return senderTypeEncrypted;
            }
            set
            {
                senderTypeEncrypted = value;
                NotifyOfPropertyChange(() => SenderTypeEncrypted);
            }
        }

        public string IMSEnableValue
        {
            get
            {
                return imsEnableValue;
            }
            set
            {
                imsEnableValue = value;
                NotifyOfPropertyChange(() => IMSEnableValue);
            }
        }

        public string IMSValue
        {
            get
            {
                return imsValue;
            }
            set
            {
                imsValue = value;
                NotifyOfPropertyChange(() => IMSValue);
            }
        }

        public string AdaptionFactorValue
        {
            get
            {
                return adaptionFactorValue;
            }
            set
            {
                adaptionFactorValue = value;
                NotifyOfPropertyChange(() => AdaptionFactorValue);
            }
        }
        #endregion

        //-------------------------------------------
        // Private Methods
        //-------------------------------------------
        #region Private Methods
        private void AllowWizardNext(bool allowNext)
        {
            // CanNext is set and then the parent is refreshed so the wizard re-reads it. Every
            // call in this class passes false.
            CanNext = allowNext;
            ParentRefresh();
        }

        private void ConfigureWindowForBackgroundThread()
        {
            // Hides every content area and shows the wizard's busy indicator with the translated
            // wait text while a worker talks to the device.
            ShowSecondSource = HideElement;
            ShowPinPad = HideElement;
            ShowGrid = HideElement;
			ProgressMessage = Utils.Translate("PleaseWait");
            EA.Publish(new WizardContentBusyIndicatorMessage(true, ProgressMessage));
        }

        private void ConfigureWindowForEndBackgroundThread()
        {
            // The second-source panel is shown again only when the tachograph supports it.
            // ConfigureWindowForBackgroundThread hid it, so on other tachographs it stays hidden.
            if (sensorSettingsModel.ConnectedTachographSupportsSecondSourceOfMotion())
            {
                ShowSecondSource = ShowElement;
            }
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            ShowPinPad = HideElement;
            ShowGrid = ShowElement;
            ProgressMessage = string.Empty;

            // Clears the write request after a read or write completes, so the next button starts
            // from an empty setting.
            digitalSensorSetting.ClearSetting();
            
            // Allows writes again now that the worker has finished.
            updatingSensor = false;
        }

        private void ConfigureWindowForNumberPad()
        {
            // Swaps the grid for the number pad and clears any earlier digits; the second-source
            // panel is hidden while the pad is up.
            ShowSecondSource = HideElement;
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            ShowPinPad = ShowElement;
            ShowGrid = HideElement;
            numberEntered = string.Empty;

        }

        private void ConfigureWindowAfterNumberPad()
        {
            // Returns from the number pad to the grid, discarding the typed digits and the pending
            // write request. The pad's CANCEL button and Cancel both use it.
            if (sensorSettingsModel.ConnectedTachographSupportsSecondSourceOfMotion())
            {
                ShowSecondSource = ShowElement;
            }
            numberEntered = string.Empty;
            digitalSensorSetting.ClearSetting();
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            ShowPinPad = HideElement;
            ShowGrid = ShowElement;
         }

		private void TranslatePageLabels()
        {
            Description = Utils.Translate("Sensor") + " " + Utils.Translate("Setting");
            Header1 = Utils.Translate("PARAMETER");
            Header2 = Utils.Translate("Setting");
            Header3 = Utils.Translate("WPParameters");
			PairSender = Utils.Translate("PairSender");
			PairSenderCommand = Utils.Translate("Pair");
			SenderType = Utils.Translate("SenderType");
            SenderTypeEncrypted = Utils.Translate("Encrypted");
		}

        /// <summary>
        /// Copies the last read settings into the bound values. When the tachograph has no second
        /// source of motion nothing changes, so whatever values were there before remain.
        /// </summary>
        private void PopulateGrid(bool secondSourceSupported)
        {
            // update
            if(secondSourceSupported)
            {
                // Assigned through the property, so a change notification is raised for
                // SenderTypeActual.
                SenderTypeActual = Utils.Translate(KLineSensorTypesResource.ReturnKLineSensorTypesResource(sensorSettings.SensorType));
                // The IMS option text uses the current UI culture because the XML flag is false
                // here.
                IMSEnableValue = ReturnTranslatedSecondSourceIMSEnabledString(sensorSettings.SecondSourceOfMotion.IMSEnable);
                IMSValue = ReturnTranslatedSecondSourceIMSString(sensorSettings.SecondSourceOfMotion.SecondSourceIMS, false);

                // The device stores the factor scaled by 8000, so it is divided back and truncated
                // to four decimals. A raw 12345 gives 1.543125, times 10000 is 15431.25, floored
                // to 15431, shown as 1.5431. ToString uses the current culture's decimal
                // separator.
                double adaptionFactor = sensorSettings.SecondSourceOfMotion.IMSAdaptionFactor;
                adaptionFactor /= 8000.0;
                adaptionFactor = Math.Floor(adaptionFactor * 10000);
                AdaptionFactorValue = (adaptionFactor / 10000.0).ToString();
            }
        }
        private void ConfigureBackgroundProcess()
        {
            if (threadsConfigured) return;

            getSensorSetting.WorkerSupportsCancellation = true;
            getSensorSetting.DoWork += GetSensorSettingsDoWork;
            getSensorSetting.RunWorkerCompleted += GetSensorSettingsRunWorkerCompleted;

            // Update Sensor
            updateSensorSetting.WorkerSupportsCancellation = true;
            // ReportProgress, called in UpdateSensorSettingsDoWork, throws
            // InvalidOperationException unless this is set.
            updateSensorSetting.WorkerReportsProgress = true;
            updateSensorSetting.DoWork += UpdateSensorSettingsDoWork;
            updateSensorSetting.RunWorkerCompleted += UpdateSensorSettingsRunWorkerCompleted;

            threadsConfigured = true;
        }

        private void UpdateSensor()
        {
            // Starts an asynchronous write of digitalSensorSetting; the guard makes a second call
            // do nothing until the first write's completion or a new view load clears it. The busy
            // screen hides the grid and the pin pad before the worker starts.
            if (updatingSensor == true) return;
            updatingSensor = true;
            AllowWizardNext(false);
            ConfigureWindowForBackgroundThread();
            updateSensorSetting.RunWorkerAsync();
        }
        #endregion

        //-------------------------------------------
        // Public Methods
        //-------------------------------------------
        #region Public Methods
        public void PairSensor()
        {
            // Close Comms to hand over to Pair Routine
            sensorSettingsModel.CloseComms();

            // Send Pair Kick off to Sensor Pair Digital Wizard
            EA.Publish(new SensorPairDigitalWizardRequestMessage(sensorPairDigitalModel));
            /* CR39889 */
            sensorPairDigitalModel.SensorType = sensorSettings.SensorType;
            // Gives the pair model the sensor type and the en-GB second-source label. This reads
            // sensorSettings, so a read must have completed before pairing. It runs after the
            // pairing request has been published.
            sensorPairDigitalModel.SecondSourceOfMotion = ReturnTranslatedSecondSourceIMSString(sensorSettings.SecondSourceOfMotion.SecondSourceIMS, true);
            /* End: CR39889 */
        }

        /// <summary>
        /// Maps a second-source option to its resource label. The plain and OutputXmlLabel variants
        /// of each option give the same label, and any other value gives the NoResource text.
        /// </summary>
        private string ReturnTranslatedSecondSourceIMSString(EnumSecondSourceOfMotionIMSOptions value, bool bIsForXmlOutput = false)
        {
            string retval = string.Format(WPResources.NoResource);
            // The UI culture is saved by name and rebuilt afterwards. For an XML label the thread
            // switches to en-GB so the resource properties read below resolve for en-GB whatever
            // the user's language, then switches back.
            string previousUiCulture = Thread.CurrentThread.CurrentUICulture.ToString();

            if (bIsForXmlOutput)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
            }

            switch(value) {
                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionDSI:
                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionDSIOutputXmlLabel:
                    retval = WPResources.WPCAN1AxleSpeed;
                    break;
                
                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionExtendedDSI:
                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionExtendedDSIOutputXmlLabel:
                    retval = WPResources.WPCAN2AxleSpeed;
                    break;

                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoDSI:
                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoDSIOutputXmlLabel:
                    retval = WPResources.WPCAN1Geoloc;
                    break;

                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoExtendedDSI:
                case EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoExtendedDSIOutputXmlLabel:
                    retval = WPResources.WPCAN2Geoloc;
                    break;


            }
            if (bIsForXmlOutput)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(previousUiCulture);
            }
            return retval;
        }

        private string ReturnTranslatedSecondSourceIMSEnabledString(bool value)
        {
            // The NoResource default is always replaced, by the Enable text for true or the
            // Disable text for false.
            string retval = string.Format(WPResources.NoResource);

            if (value)
            {
                retval = string.Format(WPResources.Enable);
            }
            else
            {
                retval = string.Format(WPResources.Disable);
            }

            return retval;
        }
        #endregion


        #region BackgroundProcessing methods
        /// <summary>
        /// Runs on a worker thread: opens comms, then reads the settings into the shared field.
        /// Cancellation is checked before each step, so Cancel can stop it between device calls but
        /// not during one.
        /// </summary>
        private void GetSensorSettingsDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (worker == null) return;
            if ((worker.CancellationPending == true))
            {
                e.Cancel = true;
            }
            else
            {
                // Comms stay open after the read; Cancel, PairSensor or a failed worker closes
                // them.
                sensorSettingsModel.StartComms();
                if ((worker.CancellationPending == true))
                {
                    e.Cancel = true;
                }
                else
                {
                    sensorSettings = sensorSettingsModel.ReturnSensorSettings();
                    if ((worker.CancellationPending == true))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // do nothing
                    }
                }
            }
        }

        private void GetSensorSettingsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. A worker exception closes comms and is rethrown here, so it
            // surfaces on the UI thread.
            if (e.Error != null)
            {
                sensorSettingsModel.CloseComms();
                throw e.Error;
            }
            // A cancelled read leaves the page as it is; only a finished read fills the grid and
            // drops the busy screen.
            if (e.Cancelled == false)
            {
                bool secondSourceSupported = sensorSettingsModel.ConnectedTachographSupportsSecondSourceOfMotion();
                PopulateGrid(secondSourceSupported);
                AllowWizardNext(false);
                ConfigureWindowForEndBackgroundThread();
            }
        }

        /// <summary>
        /// Writes the pending setting, reports progress, then re-reads the settings so the grid
        /// shows what the device now holds, checking for cancellation between each step.
        /// </summary>
        private void UpdateSensorSettingsDoWork(object sender, DoWorkEventArgs e)
        {
            var worker = sender as BackgroundWorker;
            if (worker == null) return;
            if ((worker.CancellationPending == true))
            {
                e.Cancel = true;
            }
            else
            {
                // Update Sensor settings
                sensorSettingsModel.SensorSettingUpdate(digitalSensorSetting);
                if ((worker.CancellationPending == true))
                {
                    e.Cancel = true;
                }
                else
                {
                    updateSensorSetting.ReportProgress(0);
                    if ((worker.CancellationPending == true))
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // Refresh sensorSettings
                        sensorSettings = sensorSettingsModel.ReturnSensorSettings();
                        if ((worker.CancellationPending == true))
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            // do nothing
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Same completion path as the read: on error, close comms and rethrow. Only a write that
        /// was not cancelled refreshes the grid and clears the write guard.
        /// </summary>
        private void UpdateSensorSettingsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
            {
                sensorSettingsModel.CloseComms();
                throw e.Error;
            }
            if (e.Cancelled == false)
            {
                bool secondSourceSupported = sensorSettingsModel.ConnectedTachographSupportsSecondSourceOfMotion();
                PopulateGrid(secondSourceSupported);
                AllowWizardNext(false);
                ConfigureWindowForEndBackgroundThread();
            }
        }
        #endregion

        //-------------------------------------------
        // Keyboard controls
        //-------------------------------------------
        #region Keyboard controls
        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
            // The pad is created and its handlers subscribed only on the first call, so the limits
            // and culture come from that first parameter. Later calls reuse it and just clear its
            // content.
            if (numPadViewModel == null)
            {
                numPadViewModel = new NumPadViewModel(parameter, CultureInfo.CurrentCulture.Name);
                numPadViewModel.ButtonPressed += ButtonPressed;
                numPadViewModel.KeyPressed += KeyPressed;
                numPadViewModel.InitKeys();
            }
            numPadViewModel.OutputContent = string.Empty;
            numPadViewModel.ResetFields();
            numPadViewModel.Refresh();
            return numPadViewModel;
        }

        private void KeyPressed(object sender, EventArgs e)
        {
            // The sender must be a Letter or the cast throws; its current content is appended to
            // the typed digits.
            var key = (Letter)sender;
            numberEntered += key.CurrentContent;
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var btn = (ActionButton)sender;
            // ENTER with digits converts them to the device scale and starts a write. ENTER with
            // nothing typed is ignored and the pad stays open.
            if (btn.Action == BtnAction.ENTER)
            {
                if (numberEntered != string.Empty)
                {
                    // Parsed with the current culture, multiplied by 8000 and rounded up to a
                    // whole ushort. 1.5431 gives 12344.8, ceiling 12345, which PopulateGrid shows
                    // again as 1.5431. The pad limits 0.0001 and 8.031 map to 1 and 64248, inside
                    // the ushort range.
                    double newValue = Convert.ToDouble(numberEntered);
                    newValue *= 8000;
                    newValue = Math.Ceiling(newValue);
                    digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.SecondSourceOfMotionAdaptionFactorParameter;
                    digitalSensorSetting.BigSettingValue = (ushort)newValue;
                    AllowWizardNext(false);
                    // UpdateSensor's busy screen hides the pad. The write uses the setting object
                    // fetched by SetIMSAdaptionFactor.
                    UpdateSensor();
                }
            }
            if (btn.Action == BtnAction.CANCEL)
            {
                ConfigureWindowAfterNumberPad();
            }
            if (btn.Action == BtnAction.CLEAR_ONE_CHAR)
            {
                // Backspace removes the last digit from both the pad display and numberEntered,
                // keeping them in step; it does nothing when the entry is empty.
                if (numberEntered.Length > 0)
                {
                    numPadViewModel.Delete();
                    numberEntered = numberEntered.Substring(0, numberEntered.Length - 1);
                    numPadViewModel.OutputContent = numberEntered;
                }
            }
        }
        #endregion


        #region Button Actions
        public void SetIMSOn()
        {
            // Each action fetches a fresh setting object from the container and gives it the
            // parameter kind and a value, here 1 from Convert.ToByte(true).
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.SecondSourceOfMotionIMSEnableParameter;
            digitalSensorSetting.SettingValue = Convert.ToByte(true);
            UpdateSensor();
        }

        public void SetIMSOff()
        {
            // Same as SetIMSOn, with the value 0.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.SecondSourceOfMotionIMSEnableParameter;
            digitalSensorSetting.SettingValue = Convert.ToByte(false);
            UpdateSensor();
        }

        #region Xml Output

        public void SetIMSCAN1AxleSpeed()
        {
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.SecondSourceOfMotionIMSUpdate;
            // Tachographs of version 3 or later are sent the OutputXmlLabel variant of the option;
            // earlier ones get the plain variant.
            if (connectedTachographVersion >= 3)
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionDSIOutputXmlLabel;
            }
            else
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionDSI;
            }
            // The write runs in the background. The en-GB label of the plain option is recorded in
            // the DMAD1381 output right after UpdateSensor returns, without waiting for the
            // device, and the label is the same for either variant sent.
            UpdateSensor();

            /* Start Addition: CR39968 */
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.DMAD1381, "SecondSourceOfMotion", ReturnTranslatedSecondSourceIMSString(EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionDSI, true));
            /* End Addition: CR39968 */
        }

        public void SetIMSCAN2AxleSpeed()
        {
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.SecondSourceOfMotionIMSUpdate;
            if (connectedTachographVersion >= 3)
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionExtendedDSIOutputXmlLabel;
            }
            else
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionExtendedDSI;
            }
            // As in SetIMSCAN1AxleSpeed, the en-GB label is recorded as soon as the write has been
            // started.
            UpdateSensor();
            /* Start Addition: CR39968 */
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.DMAD1381, "SecondSourceOfMotion", ReturnTranslatedSecondSourceIMSString(EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionExtendedDSI, true));
            /* End Addition: CR39968 */
        }

        public void SetIMSCAN1Geoloc()
        {
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.SecondSourceOfMotionIMSUpdate;
            if (connectedTachographVersion >= 3)
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoDSIOutputXmlLabel;
            }
            else
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoDSI;
            }
            // As in SetIMSCAN1AxleSpeed, the en-GB label is recorded as soon as the write has been
            // started.
            UpdateSensor();
            /* Start Addition: CR39968 */
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.DMAD1381, "SecondSourceOfMotion", ReturnTranslatedSecondSourceIMSString(EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoDSI, true));
            /* End Addition: CR39968 */
        }

        public void SetIMSCAN2Geoloc()
        {
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.SecondSourceOfMotionIMSUpdate;
            if (connectedTachographVersion >= 3)
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoExtendedDSIOutputXmlLabel;
            }
            else
            {
                digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoExtendedDSI;
            }
            // As in SetIMSCAN1AxleSpeed, the en-GB label is recorded as soon as the write has been
            // started.
            UpdateSensor();
            /* Start Addition: CR39968 */
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.DMAD1381, "SecondSourceOfMotion", ReturnTranslatedSecondSourceIMSString(EnumSecondSourceOfMotionIMSOptions.SecondSourceOfMotionIMSOptionGeoExtendedDSI, true));
            /* End Addition: CR39968 */
        }
        #endregion

        public void SetIMSAdaptionFactor()
        {
            // Only opens the number pad. The write starts from ButtonPressed on ENTER and uses the
            // setting fetched here; up to 6 characters between 0.0001 and 8.031 are allowed.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            ConfigureWindowForNumberPad();
            var newParameter = new Parameter
            {
                ParamContent = string.Empty,
                MaxParamLength = 6,
                MaxParamValue = 8.031,
                MinParamValue = 0.0001,
                DataType = Common.Controls.ControlsXCut.KeyBoardControl.Enums.KeyboardDataType.NumericFloatAllowed
            };
            
            Keyboard = CreateKeyboard(newParameter);
        }
        #endregion

        /// <summary>
        /// Returns false to keep the wizard on this page when the number pad is open, closing the
        /// pad instead. Otherwise it stops both workers and releases the device before returning
        /// true.
        /// </summary>
        public override bool Cancel()
        {
            if (ShowPinPad == ShowElement)
            {
                // we need to station back on the selection
                ConfigureWindowAfterNumberPad();
                return false;
            }
            
            // The write worker is stopped first. CancelAsync only sets a flag that DoWork checks
            // between device calls, so the wait below lasts until the current call returns.
            if (updateSensorSetting.IsBusy)
            {
                if (!updateSensorSetting.CancellationPending)
                {
                    updateSensorSetting.CancelAsync();
                }
            }
            // DoEvents pumps the message queue so the worker's completion, raised on the UI
            // thread, can run. Without it IsBusy would stay true and this loop would not end.
            while (updateSensorSetting.IsBusy)
            {
                Application.DoEvents();
            }

            if (getSensorSetting.IsBusy)
            {
                if (!getSensorSetting.CancellationPending)
                {
                    getSensorSetting.CancelAsync();
                }
            }
            while (getSensorSetting.IsBusy)
            {
                Application.DoEvents();
            }
            
            // Close Comms
            sensorSettingsModel.CloseComms();
            // Comms are closed and the model disposed only after both workers have ended, so no
            // worker uses the link after it is released.
            sensorSettingsModel.Dispose();
            return true;
        }
    }
}
