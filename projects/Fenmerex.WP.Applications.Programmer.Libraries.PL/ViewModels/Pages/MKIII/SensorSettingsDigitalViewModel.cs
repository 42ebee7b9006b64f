/*
 * Reads a digital sensor's settings from the connected tachograph through
 * ISensorSettingsDigitalModel, shows them in a grid, and writes changes back. Loading the view
 * starts the getSensorSetting BackgroundWorker, which opens comms and fetches ISensorSettings. Its
 * completion handler fills the bound strings and shows the grid. The second-source and
 * vehicle-type actions put a request into the shared digitalSensorSetting object and hand it to
 * UpdateSensor, whose worker sends it, reads the settings back and refreshes the grid the same
 * way. The speed factor path first opens a number pad whose key and button events build up
 * numberEntered. Cancel waits for both workers to finish before closing comms and disposing the
 * model.
 */
using System;
using System.Globalization;
using System.ComponentModel;
using System.Threading;
using System.Windows;

using DataCaptureForThirdParty;

using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.WpUtilTypes;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

using Fenmerex.WP.Common.Helpers.UI_Utils;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;

using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

using Fenmerex.WP.Applications.Programmer.Libraries.BL;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;

using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Every bound property raises NotifyOfPropertyChange so the view rebinds, except
    /// IsCanMessageAllowed. Panel visibility is driven by the HideElement and ShowElement strings,
    /// not by booleans.
    /// </summary>
    public class SensorSettingsDigitalViewModel : PageViewModel, ISensorSettingsDigitalViewModel
    {
        /// <summary>
        /// Variables
        /// </summary>
        /// 

        readonly ISensorSettingsDigitalModel sensorSettingsModel;

        /// <summary>
        /// Stops UpdateSensor from starting a second run while one is in progress. It is set in
        /// UpdateSensor and cleared in OnViewLoaded and in ConfigureWindowForEndBackgroundThread.
        /// </summary>
        private bool updatingSensor;
        private int updateZIndex;

        /// <summary>
        /// Holds the last settings read from the device. It is null until the first read finishes.
        /// The DoWork handlers assign it on a worker thread, and PopulateGrid and PairSensor read
        /// it on the UI thread.
        /// </summary>
        ISensorSettings sensorSettings;
        /// <summary>
        /// Holds the pending write request. Most actions replace it with a fresh instance from IoC
        /// before filling it in. UpdateSensorSettingsDoWork sends it, and it is cleared once a run
        /// ends or the pad closes.
        /// </summary>
        IDigitalSensorSetting digitalSensorSetting;

        /// <summary>
        /// Keyboard is the property the view binds to, while numPadViewModel is the single pad
        /// instance that CreateKeyboard builds once and then reuses.
        /// </summary>
        private NumPadViewModel keyboard;
        private NumPadViewModel numPadViewModel;
        /// <summary>
        /// Digits typed on the pad, built up by KeyPressed. It is emptied whenever the pad opens or
        /// closes, so a new entry never carries over old digits.
        /// </summary>
        string numberEntered;

        private string progressMessage = string.Empty;
        private double gridOpacity = 1.0;

        readonly ISensorPairDigitalModel sensorPairDigitalModel;

        /// <summary>
        /// These strings match the names of the WPF Visibility members Hidden and Visible. Cancel
        /// compares ShowPinPad against ShowElement to tell whether the pad is open.
        /// </summary>
        const string HideElement = "Hidden";
        const string ShowElement = "Visible";

        /// <summary>
        /// Two workers so that reading and writing have separate handlers. Both report
        /// cancellation, and Cancel waits on both before comms are closed.
        /// </summary>
        readonly BackgroundWorker getSensorSetting = new BackgroundWorker();
        readonly BackgroundWorker updateSensorSetting = new BackgroundWorker();
        /// <summary>
        /// ConfigureBackgroundProcess is called from both the constructor and OnViewLoaded. Without
        /// this flag each call would attach the handlers again, and DoWork and RunWorkerCompleted
        /// would run once per attachment.
        /// </summary>
        bool threadsConfigured;

        private bool c3Enabled;
        /// <summary>
        /// Copied from the last PopulateGrid call. It decides whether
        /// ReturnTranslatedSecondSourceString shows Disabled text or "n/a" for a disabled second
        /// source. It stays false until a read completes.
        /// </summary>
        private bool _bIsSecondSourceSupported;
        /// <summary>
        /// Set by PopulateGrid from the device's CAN message value. It decides whether
        /// SetHeavyVehicle and SetLightVehicle send their request.
        /// </summary>
        private bool isCanMessageAllowed;
        private string header1 = string.Empty;
        private string header2 = string.Empty;
        private string header3 = string.Empty;
        private string pairSender = string.Empty;
        private string pairSenderActual = string.Empty;
        private string pairSenderCommand = string.Empty;
        private string senderType = string.Empty;
        private string senderTypeActual = string.Empty;
        private string senderTypeEncrypted = string.Empty;
        private string secondMotion = string.Empty;
        private string secondMotionActual = string.Empty;
        private string secondMotionDisabled = string.Empty;
        private string secondMotionACanOnly = string.Empty;
        private string secondMotionCCanOnly = string.Empty;
        private string secondMotionACanCCan = string.Empty;
        private string secondMotionC3 = string.Empty;
        private string canMessage = string.Empty;
        private string canMessageActual = string.Empty;
        private string secondMotionHeavyVehicle = string.Empty;
        private string secondMotionLightVehicle = string.Empty;
        private string c3SpeedFactor = string.Empty;
        private string c3SpeedFactorActual = string.Empty;
        private string c3SpeedFactorSet = string.Empty;
        private string showPinPad = HideElement;
        private string showGrid = HideElement;
        private string showSecondSource = HideElement;

        public SensorSettingsDigitalViewModel(ISensorSettingsDigitalModel model)
        {
            sensorSettingsModel = model;
            // Keeps the pair model so PairSensor can pass it along with the wizard request message
            // and fill in the current sensor type.
            sensorPairDigitalModel = model.SensorPairModel;

            // The workers get their handlers before the tacho check, so they are ready even though
            // OnViewLoaded repeats the call.
            ConfigureBackgroundProcess();

            HomeButtonAction = Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums.EnumHomeButtonAction.Cancel;

            

            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();

            // Check that we have the correct Tacho
            if(!sensorSettingsModel.ValidateTachoType())
            {
                // A wrong tacho type aborts construction with a WrongObject SyleliaException,
                // before any label is translated or comms are started.
                throw new SyleliaException("Incorrect Tacho Connected",
                   Fenmerex.WP.Common.XCut.Enum.EnumErrorCode.WrongObject, new SyleliaAppExtendedExceptionInfo());
            }

            TranslatePageLabels();
        }

        /// <summary>
        /// The view is put into the busy state and Next is disabled before the read starts.
        /// updatingSensor is cleared so that later updates are not blocked. RunWorkerAsync throws
        /// InvalidOperationException if getSensorSetting is still busy from an earlier load.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            ConfigureBackgroundProcess();
            ConfigureWindowForBackgroundThread();

            AllowWizardNext(false);

            updatingSensor = false;
            getSensorSetting.RunWorkerAsync();
        }

        /// <summary>
        /// Properties
        /// </summary>
        public bool C3Enabled
        {
            get { return c3Enabled; }

            set
            {
                c3Enabled = value;
                NotifyOfPropertyChange(() => C3Enabled);
            }
        }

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
            get { return keyboard; }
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
            get { return showPinPad; }
            set
            {
                showPinPad = value;
                NotifyOfPropertyChange(() => ShowPinPad);
            }
        }

        public string ShowGrid
        {
            get { return showGrid; }
            set
            {
                showGrid = value;
                NotifyOfPropertyChange(() => ShowGrid);
            }
        }

        public string ShowSecondSource
        {
            get { return showSecondSource; }
            set
            {
                showSecondSource = value;
                NotifyOfPropertyChange(() => ShowSecondSource);
            }
        }

        public string Header1
        {
            get { return header1; }
            set
            {
                header1 = value;
                NotifyOfPropertyChange(() => Header1);
            }
        }

        public string Header2
        {
            get { return header2; }
            set
            {
                header2 = value;
                NotifyOfPropertyChange(() => Header2);
            }
        }

        public string Header3
        {
            get { return header3; }
            set
            {
                header3 = value;
                NotifyOfPropertyChange(() => Header3);
            }
        }

        public string PairSender
        {
            get { return pairSender; }
            set
            {
                pairSender = value;
                NotifyOfPropertyChange(() => PairSender);
            }
        }

        public string PairSenderActual
        {
            get { return pairSenderActual; }
            set
            {
                pairSenderActual = value;
                NotifyOfPropertyChange(() => PairSenderActual);
            }
        }

        public string PairSenderCommand
        {
            get { return pairSenderCommand; }
            set
            {
                pairSenderCommand = value;
                NotifyOfPropertyChange(() => PairSenderCommand);
            }
        }

        public string SenderType
        {
            get { return senderType; }
            set
            {
                senderType = value;
                NotifyOfPropertyChange(() => SenderType);
            }
        }

        public string SenderTypeActual
        {
            get { return senderTypeActual; }
            set
            {
                senderTypeActual = value;
                NotifyOfPropertyChange(() => SenderTypeActual);
            }
        }

        public string SenderTypeEncrypted
        {
            get { return senderTypeEncrypted; }
            set
            {
                senderTypeEncrypted = value;
                NotifyOfPropertyChange(() => SenderTypeEncrypted);
            }
        }

        public string SecondMotion
        {
            get { return secondMotion; }
            set
            {
                secondMotion = value;
                NotifyOfPropertyChange(() => SecondMotion);
            }
        }

        public string SecondMotionActual
        {
            get { return secondMotionActual; }
            set
            {
                secondMotionActual = value;
                NotifyOfPropertyChange(() => SecondMotionActual);
            }
        }

        public string SecondMotionDisabled
        {
            get { return secondMotionDisabled; }
            set
            {
                secondMotionDisabled = value;
                NotifyOfPropertyChange(() => SecondMotionDisabled);
            }
        }

        public string SecondMotionACanOnly
        {
            get { return secondMotionACanOnly; }
            set
            {
                secondMotionACanOnly = value;
                NotifyOfPropertyChange(() => SecondMotionACanOnly);
            }
        }

        public string SecondMotionCCanOnly
        {
            get { return secondMotionCCanOnly; }
            set
            {
                secondMotionCCanOnly = value;
                NotifyOfPropertyChange(() => SecondMotionCCanOnly);
            }
        }

        public string SecondMotionACanCCan
        {
            get { return secondMotionACanCCan; }
            set
            {
                secondMotionACanCCan = value;
                NotifyOfPropertyChange(() => SecondMotionACanCCan);
            }
        }

        public string SecondMotionC3
        {
            get { return secondMotionC3; }
            set
            {
                secondMotionC3 = value;
                NotifyOfPropertyChange(() => SecondMotionC3);
            }
        }

        public string CanMessage
        {
            get { return canMessage; }
            set
            {
                canMessage = value;
                NotifyOfPropertyChange(() => CanMessage);
            }
        }

        public string CanMessageActual
        {
            get { return canMessageActual; }
            set
            {
                canMessageActual = value;
                NotifyOfPropertyChange(() => CanMessageActual);
            }
        }
        public string SecondMotionHeavyVehicle
        {
            get { return secondMotionHeavyVehicle; }
            set
            {
                secondMotionHeavyVehicle = value;
                NotifyOfPropertyChange(() => SecondMotionHeavyVehicle);
            }
        }
        public string SecondMotionLightVehicle
        {
            get { return secondMotionLightVehicle; }
            set
            {
                secondMotionLightVehicle = value;
                NotifyOfPropertyChange(() => SecondMotionLightVehicle);
            }
        }

        public string C3SpeedFactor
        {
            get { return c3SpeedFactor; }
            set
            {
                c3SpeedFactor = value;
                NotifyOfPropertyChange(() => C3SpeedFactor);
            }
        }
        public string C3SpeedFactorActual
        {
            get { return c3SpeedFactorActual; }
            set
            {
                c3SpeedFactorActual = value;
                NotifyOfPropertyChange(() => C3SpeedFactorActual);
            }
        }
        public string C3SpeedFactorSet
        {
            get { return c3SpeedFactorSet; }
            set
            {
                c3SpeedFactorSet = value;
                NotifyOfPropertyChange(() => C3SpeedFactorSet);
            }
        }
        /// <summary>
        /// Unlike the other properties, the setter raises no change notification, because the value
        /// only gates the vehicle-type actions and nothing binds to it for display.
        /// </summary>
        public bool IsCanMessageAllowed
        {
            get { return isCanMessageAllowed; }
            set
            {
                isCanMessageAllowed = value;
            }
        }
        /// <summary>
        /// Methods
        /// </summary>
        /// <param name="allowNext"></param>
        private void AllowWizardNext(bool allowNext)
        {
            // CanNext is set first, and ParentRefresh is called afterwards so the change is taken
            // up.
            CanNext = allowNext;
            ParentRefresh();
        }

        /// <summary>
        /// draws just window
        /// </summary>
        private void ConfigureWindowForBackgroundThread()
        {
            // Hides the grid, pad and second-source section and publishes a busy indicator with
            // the PleaseWait text while a worker runs.
            ShowSecondSource = HideElement;
            EA.Publish(new WizardContentBusyIndicatorMessage(true, Fenmerex.WP.Resources.Properties.WPResources.PleaseWait, false));
            ShowPinPad = HideElement;
            ShowGrid = HideElement;
        }

        /// <summary>
        /// resets window after thread ends  
        /// </summary>
        private void ConfigureWindowForEndBackgroundThread()
        {
            // The second-source section is shown again only when the tacho supports it, and
            // otherwise stays hidden from the busy state. The request is cleared and
            // updatingSensor is reset here, so a later UpdateSensor call can run.
            if (sensorSettingsModel.ConnectedTachographSupportsSecondSourceOfMotion())
            {
                ShowSecondSource = ShowElement;
            }
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            ShowPinPad = HideElement;
            ShowGrid = ShowElement;
            ProgressMessage = string.Empty;
            digitalSensorSetting.ClearSetting();
            updatingSensor = false;
        }

        /// <summary>
        /// draws just window
        /// </summary>
        private void ConfigureWindowForNumberPad()
        {
            // The busy indicator is switched off because the pad needs input. numberEntered is
            // emptied so the entry starts blank.
            ShowSecondSource = HideElement;
            EA.Publish(new WizardContentBusyIndicatorMessage(false));
            ShowPinPad = ShowElement;
            ShowGrid = HideElement;
            numberEntered = string.Empty;
        }

        /// <summary>
        /// resets window after thread ends  
        /// </summary>
        private void ConfigureWindowAfterNumberPad()
        {
            // Closes the pad without sending anything. The half-built request is cleared, and
            // updatingSensor is left as it was.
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
            // SecondMotionC3 set here is later compared with the translated device value in
            // PopulateGrid, so both must go through Utils.Translate in the same culture.
            Description = Utils.Translate("Sensor") + " " + Utils.Translate("Setting");

            Header1 = Utils.Translate("PARAMETER");
            Header2 = Utils.Translate("Setting");
            Header3 = Utils.Translate("WPParameters");

            PairSender = Utils.Translate("PairSender");
            PairSenderCommand = Utils.Translate("Pair");

            SenderType = Utils.Translate("SenderType");
            SenderTypeEncrypted = Utils.Translate("Encrypted");

            SecondMotion = Utils.Translate("Str2NdSourceOfMotion");
            SecondMotionDisabled = Utils.Translate("Disabled");
            SecondMotionACanOnly = Utils.Translate("ACANONLY");
            SecondMotionCCanOnly = Utils.Translate("CCANONLY");
            SecondMotionACanCCan = Utils.Translate("ACANAndCCAN");
            SecondMotionC3 = Utils.Translate("C3ENABLED");

            CanMessage = Fenmerex.WP.Resources.Properties.WPResources.Str2NdSourceOfMotionCANMsg;
            SecondMotionHeavyVehicle = Fenmerex.WP.Resources.Properties.WPResources.WPHeavyVehicle;
            SecondMotionLightVehicle = Fenmerex.WP.Resources.Properties.WPResources.WPLightVehicle;

            C3SpeedFactor = Utils.Translate("C3SpeedFactor");
        }

        private void PopulateGrid(bool secondSourceSupported)
        {
            _bIsSecondSourceSupported = secondSourceSupported;

            // The sensor type is always shown, but the second-source, CAN message and speed factor
            // fields are only filled when the tacho supports a second source. Otherwise they keep
            // their previous text.
            SenderTypeActual = Utils.Translate(KLineSensorTypesResource.ReturnKLineSensorTypesResource(sensorSettings.SensorType));
            if (secondSourceSupported)
            {
                SecondMotionActual = Utils.Translate(SecondSourceOfMotionSupportedResource.ReturnSecondSourceOfMotionSupportedResource(sensorSettings.SecondSourceOfMotion.SecondSourceOfMotionEnabled));
                // C3 mode is found by comparing translated texts. C3Enabled becomes true only when
                // the resource name returned for the device value translates to the same text as
                // the C3ENABLED label.
                if (SecondMotionActual == SecondMotionC3)
                {
                    C3Enabled = true;
                    C3SpeedFactorSet = Fenmerex.WP.Resources.Properties.WPResources.WPSetSpeedFactor;
                }
                else
                {
                    C3Enabled = false;
                    C3SpeedFactorSet = Utils.Translate("Disabled");
                }
                // HeavyVehicles and LightVehicles are translated and make IsCanMessageAllowed
                // true. The raw value 255 is translated too, but it sets the flag false. Any other
                // value shows the resource text untranslated and also sets it false. For example,
                // HeavyVehicles allows the vehicle actions, while 255 blocks them.
                if (sensorSettings.SecondSourceOfMotion.CANBusMessage == EnumSecondSourceOfMotionCANMessage.LightVehicles ||
                    sensorSettings.SecondSourceOfMotion.CANBusMessage == EnumSecondSourceOfMotionCANMessage.HeavyVehicles ||
                    (int)sensorSettings.SecondSourceOfMotion.CANBusMessage == 255)
                {
                    CanMessageActual = Utils.Translate(SecondSourceOfMotionCANMessageResource.ReturnSecondSourceOfMotionSupportedResource(sensorSettings.SecondSourceOfMotion.CANBusMessage));
                    IsCanMessageAllowed = !((int)sensorSettings.SecondSourceOfMotion.CANBusMessage == 255);
                }
                else
                {
                    CanMessageActual = SecondSourceOfMotionCANMessageResource.ReturnSecondSourceOfMotionSupportedResource(sensorSettings.SecondSourceOfMotion.CANBusMessage);
                    IsCanMessageAllowed = false;
                }
                // Formatted with the invariant culture so the shown speed factor does not change
                // with the UI culture.
                C3SpeedFactorActual = sensorSettings.SecondSourceOfMotion.C3SpeedFactor.ToString(CultureInfo.InvariantCulture);
            }
        }

        private void ConfigureBackgroundProcess()
        {
            // Returns at once after the first call, so handlers are attached exactly once per
            // instance.
            if (threadsConfigured) return;

            getSensorSetting.WorkerSupportsCancellation = true;
            getSensorSetting.DoWork += GetSensorSettingsDoWork;
            getSensorSetting.RunWorkerCompleted += GetSensorSettingsRunWorkerCompleted;

            updateSensorSetting.WorkerSupportsCancellation = true;
            // ReportProgress is called in UpdateSensorSettingsDoWork, and BackgroundWorker throws
            // InvalidOperationException from ReportProgress unless this is true.
            updateSensorSetting.WorkerReportsProgress = true;
            updateSensorSetting.DoWork += UpdateSensorSettingsDoWork;
            updateSensorSetting.RunWorkerCompleted += UpdateSensorSettingsRunWorkerCompleted;

            threadsConfigured = true;
        }

        /// <summary>
        /// The flag is set before the worker starts, so a second click during a run returns here
        /// without sending anything. The busy view hides the pad and grid until the completion
        /// handler restores them.
        /// </summary>
        private void UpdateSensor()
        {
            if (updatingSensor) return;
            updatingSensor = true;

            AllowWizardNext(false);
            ConfigureWindowForBackgroundThread();

            updateSensorSetting.RunWorkerAsync();
        }

        /// <summary>
        /// Action method
        /// </summary>
        public void  PairSensor()
        {
            // Comms are closed before the pairing wizard is requested. The pair model then gets
            // the sensor type and the English second-source text. sensorSettings must already have
            // been read, or this fails with a null reference.
            sensorSettingsModel.CloseComms();

            EA.Publish(new SensorPairDigitalWizardRequestMessage(sensorPairDigitalModel));
            sensorPairDigitalModel.SensorType = sensorSettings.SensorType;
            sensorPairDigitalModel.SecondSourceOfMotion = ReturnTranslatedSecondSourceString(sensorSettings.SecondSourceOfMotion.SecondSourceOfMotionEnabled, true);
        }

        /// <summary>
        /// When bIsForXmlOutput is true, the thread's UI culture is switched to en-GB so the
        /// resource properties give English text, then restored from the saved culture name. The
        /// default NoResource text is read before the switch, so for a value not in the switch it
        /// stays in the UI language.
        /// </summary>
        private string ReturnTranslatedSecondSourceString(EnumSecondSourceOfMotionSupported value, bool bIsForXmlOutput = false)
        {
            // Gets SecondMotionValue and converts to read string
            string translatedValue = String.Format(Fenmerex.WP.Resources.Properties.WPResources.NoResource);

            string uiCulture = Thread.CurrentThread.CurrentUICulture.ToString();
            if (bIsForXmlOutput)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo("en-GB");
            }

            switch (value)
            {
                case EnumSecondSourceOfMotionSupported.Disabled:
                    // "n/a" is returned when the last populated grid did not support a second
                    // source, or before any grid was populated, since the field starts false.
                    if (_bIsSecondSourceSupported)
                    {
                        translatedValue = Fenmerex.WP.Resources.Properties.WPResources.Disabled;
                    }
                    else
                    {
                        translatedValue = @"n/a";
                    }
                    
                    break;

                case EnumSecondSourceOfMotionSupported.ACANOnly:
                    translatedValue = Fenmerex.WP.Resources.Properties.WPResources.ACANONLY;
                    break;

                case EnumSecondSourceOfMotionSupported.CCANOnly:
                    translatedValue = Fenmerex.WP.Resources.Properties.WPResources.CCANONLY;
                    break;

                case EnumSecondSourceOfMotionSupported.ACANAndCCAN:
                    translatedValue = Fenmerex.WP.Resources.Properties.WPResources.ACANAndCCAN;
                    break;

                case EnumSecondSourceOfMotionSupported.C3Mode:
                    translatedValue = Fenmerex.WP.Resources.Properties.WPResources.C3ENABLED;
                    break;
            }
            if (bIsForXmlOutput)
            {
                Thread.CurrentThread.CurrentUICulture = new CultureInfo(uiCulture);
            }

            return translatedValue;
        }

        #region Async Methods

        /// <summary>
        /// 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void GetSensorSettingsDoWork(object sender, DoWorkEventArgs e)
        {
            // Cancellation is checked between each blocking step, StartComms and then
            // ReturnSensorSettings. A cancel only takes effect once the current device call
            // returns. Setting e.Cancel makes the completion handler see Cancelled.
            var bw = sender as BackgroundWorker;
            if (bw != null)
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                }
                else
                {
                    sensorSettingsModel.StartComms();
                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        sensorSettings = sensorSettingsModel.ReturnSensorSettings();
                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                        }
                    }
                }
            }
        }

        private void GetSensorSettingsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // RunWorkerCompleted runs on the thread that started the worker. An error there closes
            // comms and is rethrown on that thread. A cancelled run changes nothing, because only
            // Cancel requests cancellation and it closes comms itself.
            if (e.Error != null)
            {
                sensorSettingsModel.CloseComms();
                throw e.Error;
            }
            if (e.Cancelled) { }
            else
            {
                // Support is asked again on every completion rather than cached, and the same
                // answer drives both the grid contents and the second-source visibility.
                bool secondSourceSupported = sensorSettingsModel.ConnectedTachographSupportsSecondSourceOfMotion();

                PopulateGrid(secondSourceSupported);

                // Next stays disabled after a successful read. Nothing on this page enables it.
                AllowWizardNext(false);

                ConfigureWindowForEndBackgroundThread();
            }
        }

        private void UpdateSensorSettingsDoWork(object sender, DoWorkEventArgs e)
        {
            var bw = sender as BackgroundWorker;
            if (bw != null)
            {
                if (bw.CancellationPending)
                {
                    e.Cancel = true;
                }
                else
                {
                    // The request is sent first, and then the settings are read back, so the grid
                    // shows what the device holds after the write, not what was requested.
                    sensorSettingsModel.SensorSettingUpdate(digitalSensorSetting);

                    if (bw.CancellationPending)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // Progress 0 is reported between the write and the read-back. No
                        // ProgressChanged handler is attached here.
                        updateSensorSetting.ReportProgress(0);

                        if (bw.CancellationPending)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            sensorSettings = sensorSettingsModel.ReturnSensorSettings();
                            if (bw.CancellationPending)
                            {
                                e.Cancel = true;
                            }
                            else
                            {
                            }
                        }
                    }
                }
            }
        }

        private void UpdateSensorSettingsRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // The same error and cancel handling as the read worker, and on success the same grid
            // refresh.
            if (e.Error != null)
            {
                sensorSettingsModel.CloseComms();
                throw e.Error;
            }
            if (e.Cancelled) { }
            else
            {
                bool secondSourceSupported = sensorSettingsModel.ConnectedTachographSupportsSecondSourceOfMotion();

                PopulateGrid(secondSourceSupported);

                AllowWizardNext(false);

                ConfigureWindowForEndBackgroundThread();
            }
        }

        #endregion Async Methods

        #region Secondary Motion

        /// <summary>
        /// The pad is built, wired and given its keys only on the first call. Later calls ignore
        /// the new parameter, keep the first limits and handlers, and only clear the output and
        /// fields.
        /// </summary>
        public NumPadViewModel CreateKeyboard(Parameter parameter)
        {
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
            // The sender must be a Letter, or the cast throws InvalidCastException. Its
            // CurrentContent is appended, so typing 1, 2, 0 gives "120".
            var ch = (Letter)sender;
            numberEntered += ch.CurrentContent;
        }

        private void ButtonPressed(object sender, ButtonEventArgs e)
        {
            var bt = (ActionButton)sender;

            // Enter with no digits does nothing. The setting holds a byte, so only 0 to 255 pass
            // through unchanged, which matches the pad's MaxParamValue of 255. For example, "120"
            // is sent as C3SpeedFactorUpdate with value 120. The pad is hidden by UpdateSensor's
            // busy view, not here.
            if (bt.Action == BtnAction.Enter)
            {
                if (numberEntered != string.Empty)
                {
                    var iSpeed = Convert.ToInt32(numberEntered);

                    digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.C3SpeedFactorUpdate;
                    digitalSensorSetting.SettingValue = (byte)iSpeed;
                    AllowWizardNext(false);
                    UpdateSensor();
                }
            }

            // Cancel closes the pad and discards the request without writing.
            if (bt.Action == BtnAction.Cancel)
            {
                ConfigureWindowAfterNumberPad();
            }

            // Delete is ignored on empty input. Otherwise the last digit is removed from both the
            // pad and numberEntered, and the output is rewritten so the two match, so "120"
            // becomes "12".
            if (bt.Action == BtnAction.Delete && numberEntered.Length > 0)
            {
                numPadViewModel.Delete();
                numberEntered = numberEntered.Substring(0, numberEntered.Length - 1);
                numPadViewModel.OutputContent = numberEntered;
            }
        }

        public void SecondMotionDisable()
        {
            // A fresh request is built with the Disabled value. The English text is written to the
            // ProgrammerConfig XML straight after UpdateSensor returns. That happens even when an
            // update already in progress stopped this one from starting, so the XML records the
            // choice, not a confirmed device write.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.CANBusMessageUpdate;
            digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionSupported.Disabled;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.ProgrammerConfig,
                "SecondSourceOfMotion",
                ReturnTranslatedSecondSourceString(EnumSecondSourceOfMotionSupported.Disabled,
                    true));
        }

        public void SetACANOnly()
        {
            // Same sequence as SecondMotionDisable, with the ACANOnly value and its English text.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.CANBusMessageUpdate;
            digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionSupported.ACANOnly;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.ProgrammerConfig,
                "SecondSourceOfMotion",
                ReturnTranslatedSecondSourceString(EnumSecondSourceOfMotionSupported.ACANOnly,
                    true));
        }

        public void SetCCANOnly()
        {
            // Same sequence as SecondMotionDisable, with the CCANOnly value and its English text.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.CANBusMessageUpdate;
            digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionSupported.CCANOnly;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.ProgrammerConfig,
                "SecondSourceOfMotion",
                ReturnTranslatedSecondSourceString(EnumSecondSourceOfMotionSupported.CCANOnly,
                    true));
        }

        public void SetACANCCan()
        {
            // Same sequence as SecondMotionDisable, with the ACANAndCCAN value and its English
            // text.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.CANBusMessageUpdate;
            digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionSupported.ACANAndCCAN;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.ProgrammerConfig,
                "SecondSourceOfMotion",
                ReturnTranslatedSecondSourceString(EnumSecondSourceOfMotionSupported.ACANAndCCAN,
                    true));
        }

        public void SetC3()
        {
            // Same sequence as SecondMotionDisable, with the C3Mode value and its English text.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.CANBusMessageUpdate;
            digitalSensorSetting.SettingValue = (byte)EnumSecondSourceOfMotionSupported.C3Mode;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.ProgrammerConfig,
                "SecondSourceOfMotion",
                ReturnTranslatedSecondSourceString(EnumSecondSourceOfMotionSupported.C3Mode,
                    true));
        }
        #endregion Secondary Motion

        #region R39 Message

        public void SetHeavyVehicle()
        {
            // The request is always built, but it is only sent when the last read allowed CAN
            // messages. Otherwise it stays in digitalSensorSetting unsent. Nothing is written to
            // the XML.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.R39CANMessageUpdate;
            digitalSensorSetting.SettingValue = (byte)EnumTypeOfVehicle.HeavyVehicles;

            if (IsCanMessageAllowed)
            {
                UpdateSensor();
            }
        }

        public void SetLightVehicle()
        {
            // Same rule as SetHeavyVehicle, with the LightVehicles value.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();
            digitalSensorSetting.EnumSecondSourceOfMotionUpdate = EnumSecondSourceOfMotionUpdate.R39CANMessageUpdate;
            digitalSensorSetting.SettingValue = (byte)EnumTypeOfVehicle.LightVehicles;

            if (IsCanMessageAllowed)
            {
                UpdateSensor();
            }
        }

        #endregion R39 Message

        #region C3 Setting Methods

        public void SetC3SpeedFactor()
        {
            // Only a fresh request is taken here. Its update type and value are filled in by
            // ButtonPressed when Enter is pressed.
            digitalSensorSetting = IoC.Get<IDigitalSensorSetting>();

            ConfigureWindowForNumberPad();

            // Limits the entry to an integer of at most three digits from 1 to 255. These limits
            // reach the pad only the first time it is created.
            var param = new Parameter
            {
                ParamContent = "",
                MaxParamLength = 3,
                MaxParamValue = 255,
                MinParamValue = 1,
                DataType = KeyboardDataType.IntegerNumber
            };

            Keyboard = CreateKeyboard(param);
        }

        #endregion C3 Setting Methods

        public override bool Cancel()
        {
            // An open pad is closed and false is returned, leaving the workers and comms
            // untouched.
            if (ShowPinPad == ShowElement)
            {
                ConfigureWindowAfterNumberPad();
                return false;
            }

            // Each worker is asked to cancel and then waited for. IsBusy only clears once the
            // completion is delivered back on this thread, so the loop pumps messages with
            // DoEvents; a plain wait would never end. The wait also lasts until the current device
            // call inside DoWork returns.
            if (updateSensorSetting.IsBusy && !updateSensorSetting.CancellationPending)
            {
                updateSensorSetting.CancelAsync();
            }
            while (updateSensorSetting.IsBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }
            if (getSensorSetting.IsBusy && !getSensorSetting.CancellationPending)
            {
                getSensorSetting.CancelAsync();
            }
            while (getSensorSetting.IsBusy)
            {
                System.Windows.Forms.Application.DoEvents();
            }

            // Comms are closed and the model disposed only after both workers have stopped, so no
            // DoWork is still using them.
            sensorSettingsModel.CloseComms();
            sensorSettingsModel.Dispose();
            return true;
        }
    }
}
