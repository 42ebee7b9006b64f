/*
 * Runs a wizard page that reads the sensor type from a connected unit, lets the user write a new
 * type, and hands off to a pairing step. The constructor checks the unit with ValidateTachoType,
 * fills the translated labels and wires two BackgroundWorkers once. On view load the get worker
 * calls StartComms and ReturnSensorSettings off the UI thread, and its completion handler shows
 * the result in SenderTypeActual. Set4Wire, Set3Wire, SetProximity and SetEncrypted build a
 * pending ISensorSetting and start the update worker, which writes it and reads the settings back.
 * Cancel stops both workers before closing comms and disposing the model.
 */
using System.ComponentModel;
using System.ComponentModel.Composition;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Caliburn.Micro;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Messages;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts.Enums;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using DataCaptureForThirdParty;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    public class SensorSettings2400ViewModel : PageViewModel, ISensorSettings2400ViewModel
    {
        #region Private Declarations

        /// <summary>
        /// Guard read and set only in UpdateSensor. RunWorkerAsync returns at once, so the flag is
        /// cleared again in that same call and blocks re-entry only while UpdateSensor itself is
        /// running.
        /// </summary>
        private bool updatingSensor;
        private int updateZIndex;
        private readonly ISensorSettings2400Model sensorSettingsModel;
        /// <summary>
        /// Last settings read from the unit. Either DoWork handler assigns it on a worker thread,
        /// and PopulateGrid and PairSensor read it on the UI thread. It stays null until a get or
        /// update has completed.
        /// </summary>
        private ISensorSettings sensorSettings;
        /// <summary>
        /// Pending change, taken fresh from IoC by each Set method before UpdateSensor starts the
        /// update worker, which passes it to SensorSettingUpdate.
        /// </summary>
        private ISensorSetting sensorSetting;
        private ISensorPair2400Model sensorPair2400Model;
        /// <summary>
        /// Both workers get their handlers in ConfigureBackgroundProcess. The get worker is started
        /// from OnViewLoaded and the update worker from UpdateSensor.
        /// </summary>
        private readonly BackgroundWorker getSensorSetting = new BackgroundWorker();
        private readonly BackgroundWorker updateSensorSetting = new BackgroundWorker();
        private string header1 = string.Empty;
        private string header2 = string.Empty;
        private string header3 = string.Empty;
        private string pairSender = string.Empty;
        private string pairSenderActual = string.Empty;
        private string pairSenderCommand = string.Empty;
        private string senderType = string.Empty;
        private string senderTypeActual = string.Empty;
        private string senderType4Wire = string.Empty;
        private string senderType3Wire = string.Empty;
        private string senderTypeProximity = string.Empty;
        private string senderTypeEncrypted = string.Empty;
        private string progressMessage = string.Empty;
        /// <summary>
        /// The grid starts hidden so no stale value shows before the first read.
        /// ConfigureWindowForEndBackgroundThread switches it to ShowElement.
        /// </summary>
        private string showGrid = HideElement;
        /// <summary>
        /// Makes ConfigureBackgroundProcess run once. It is called from both the constructor and
        /// OnViewLoaded, and without this flag every handler would be attached twice and would run
        /// twice per event.
        /// </summary>
        private bool threadsConfigured;
        #endregion

        private const string HideElement = "Hidden";
        private const string ShowElement = "Visible";

        #region Public Properties
        public string ShowGrid
        {
            get { return showGrid; }
            set
            {
                showGrid = value;
                NotifyOfPropertyChange(() => ShowGrid);
            }
        }

        public int UpdateZIndex
        {
            get { return updateZIndex; }
            set
            {
                updateZIndex = value;
                NotifyOfPropertyChange(() => UpdateZIndex);
            }
        }

        public string ProgressMessage
        {
            get { return progressMessage; }
            set
            {
                progressMessage = value;
                NotifyOfPropertyChange(() => ProgressMessage);
            }
        }

        /// <summary>
        /// The header and label properties are set once by TranslatePageLabels. Each setter raises
        /// a change notification so bound text follows.
        /// </summary>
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
        /// <summary>
        /// The only displayed value that comes from the unit. PopulateGrid rewrites it after every
        /// successful get or update.
        /// </summary>
        public string SenderTypeActual
        {
            get { return senderTypeActual; }
            set
            {
                senderTypeActual = value;
                NotifyOfPropertyChange(() => SenderTypeActual);
            }
        }
        public string SenderType4Wire
        {
            get { return senderType4Wire; }
            set
            {
                senderType4Wire = value;
                NotifyOfPropertyChange(() => SenderType4Wire);
            }
        }
        public string SenderType3Wire
        {
            get { return senderType3Wire; }
            set
            {
                senderType3Wire = value;
                NotifyOfPropertyChange(() => SenderType3Wire);
            }
        }
        public string SenderTypeProximity
        {
            get { return senderTypeProximity; }
            set
            {
                senderTypeProximity = value;
                NotifyOfPropertyChange(() => SenderTypeProximity);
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
        #endregion

        #region Constructor(s)

        /// <summary>
        /// Gets the pair model from the settings model, so both share one ISensorPair2400Model that
        /// PairSensor later publishes.
        /// </summary>
        public SensorSettings2400ViewModel(ISensorSettings2400Model model)
        {
            this.sensorSettingsModel = model;
            this.sensorPair2400Model = model.SensorPairModel;
            HomeButtonAction = EnumHomeButtonAction.Hidden;
            // Runs before any labels or workers are set up. When it fails, the SyleliaException
            // leaves the constructor and the page is never built.
            if (this.sensorSettingsModel.ValidateTachoType() == false)
            {
                throw new SyleliaException("Incorrect Tacho Connected", EnumErrorCode.IncorrectTachoConnect, new SyleliaAppExtendedExceptionInfo());
            }
            TranslatePageLabels();
            ConfigureBackgroundProcess();
        }
        #endregion

        #region Protected Overridden Method

        /// <summary>
        /// Each load starts a fresh read. Next is disabled here, and both completion handlers pass
        /// false again, so no path in this class enables it.
        /// </summary>
        protected override void OnViewLoaded(object view)
        {
            ConfigureBackgroundProcess();
            ConfigureWindowForBackgroundThread(true);
            AllowWizardNext(false);
            // RunWorkerAsync throws InvalidOperationException while the get worker is still busy,
            // so a second load must come after the previous read has finished.
            this.getSensorSetting.RunWorkerAsync();

        }

        /// <summary>
        /// Description joins two translations with a space, giving the translated "Sensor" followed
        /// by the translated "Setting".
        /// </summary>
        private void TranslatePageLabels()
        {
            Description = Fenmerex.WP.Resources.Utils.Translate("Sensor", null) + " " + Fenmerex.WP.Resources.Utils.Translate("Setting", null);
            Header1 = Fenmerex.WP.Resources.Utils.Translate("PARAMETER", null);
            Header2 = Fenmerex.WP.Resources.Utils.Translate("Setting", null);
            Header3 = Fenmerex.WP.Resources.Utils.Translate("WPParameters", null);
            PairSender = Fenmerex.WP.Resources.Utils.Translate("PairSender", null);
            PairSenderCommand = Fenmerex.WP.Resources.Utils.Translate("Pair", null);
            SenderType = Fenmerex.WP.Resources.Utils.Translate("SenderType", null);
            SenderType3Wire = Fenmerex.WP.Resources.Utils.Translate("Str3Wire", null);
            SenderType4Wire = Fenmerex.WP.Resources.Utils.Translate("Str4Wire", null);
            SenderTypeProximity = Fenmerex.WP.Resources.Utils.Translate("Proximity", null);
            SenderTypeEncrypted = Fenmerex.WP.Resources.Utils.Translate("Encrypted", null);
         }
        #endregion

        /// <summary>
        /// ParentRefresh follows the CanNext change so the wizard picks up the new button state.
        /// </summary>
        private void AllowWizardNext(bool allowNext)
        {
            CanNext = allowNext;
            ParentRefresh();
        }
 
        /// <summary>
        /// Hides the grid and publishes a busy message through EA. The message is the retrieve text
        /// when retrieving is true and the update text otherwise, and only that second assignment
        /// remains in ProgressMessage.
        /// </summary>
        private void ConfigureWindowForBackgroundThread(bool retrieving)
        {
            ShowGrid = HideElement;
            ProgressMessage = Fenmerex.WP.Resources.Utils.Translate("PleaseWait", null);
            ProgressMessage = retrieving ? Fenmerex.WP.Resources.Utils.Translate("RetrieveSensorSetting", null) :
                Fenmerex.WP.Resources.Utils.Translate("UpdateSensorSetting", null);
            EA.Publish(new WizardContentBusyIndicatorMessage(isBusy: true, message: ProgressMessage));
        }

        // This is called by both background processes so the flag is in, thread must be enabled
        private void ConfigureWindowForEndBackgroundThread()
        {
            // Counterpart of ConfigureWindowForBackgroundThread: it clears the busy indicator,
            // then shows the grid and empties the message.
            EA.Publish(new WizardContentBusyIndicatorMessage(isBusy: false, message: null));
            ShowGrid = ShowElement;
            ProgressMessage = string.Empty;
        }

        /// <summary>
        /// Maps the numeric SensorType to a resource key through KLineSensorTypesResource and
        /// translates that key for display. It needs sensorSettings to be set.
        /// </summary>
        private void PopulateGrid()
        {
            SenderTypeActual = Fenmerex.WP.Resources.Utils.Translate(KLineSensorTypesResource.ReturnKLineSensorTypesResource(sensorSettings.SensorType), null);
        }

         /// <summary>
         /// Attaches the handlers to both workers. The flag check at the top makes repeated calls
         /// harmless.
         /// </summary>
         private void ConfigureBackgroundProcess()
        {
            if (threadsConfigured)
                return;
            // First 'get' data from KLine unit
            getSensorSetting.WorkerSupportsCancellation = true;
            getSensorSetting.DoWork += GetSensorSettingsDoWork;
            getSensorSetting.RunWorkerCompleted += GetSensorSettingsRunWorkerCompleted;

            // Second 'update' data to KLine unit
            updateSensorSetting.WorkerSupportsCancellation = true;
            // Needed because UpdateSensorSettingsDoWork calls ReportProgress, which throws
            // InvalidOperationException on a worker that does not report progress.
            updateSensorSetting.WorkerReportsProgress = true;
            updateSensorSetting.DoWork += UpdateSensorSettingsDoWork;
            updateSensorSetting.ProgressChanged += UpdateSensorSettingsProgressChanged;
            updateSensorSetting.RunWorkerCompleted += UpdateSensorSettingsRunWorkerCompleted;
            threadsConfigured = true;
        }

        #region 'GetSensorSetting' BackgroundWorker Member Functions

        /// <summary>
        /// Method gets the Sensor Settings from the third party unit
        /// </summary>
        private void GetSensorSettingsDoWork(object sender, DoWorkEventArgs e)
        {
            // Runs on a pool thread. CancelAsync only raises CancellationPending, so the flag is
            // checked before and after each blocking model call. A call already in progress always
            // finishes. The result goes into the sensorSettings field rather than e.Result.
            var worker = sender as BackgroundWorker;
            if (worker != null)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Comms opened here are closed by the error paths of both completion handlers,
                    // by PairSensor and by Cancel.
                    sensorSettingsModel.StartComms();

                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        sensorSettings = sensorSettingsModel.ReturnSensorSettings();
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is executed after the completion of the Thread.
        /// </summary>
        private void GetSensorSettingsRunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // Runs on the UI thread. On error it closes comms first and then rethrows, so the
            // worker's exception surfaces on the UI thread instead of being lost in the event
            // args.
            if (e.Error != null)
            {
                sensorSettingsModel.CloseComms();
                throw e.Error;
            }

            // After a cancel nothing is updated and the busy indicator stays up. Cancel is closing
            // the page at that point.
            if (!e.Cancelled)
            {
                PopulateGrid();
                AllowWizardNext(false);
                ConfigureWindowForEndBackgroundThread();
            }
        }

        #endregion

        #region 'UpdateSensorSetting' BackgroundWorker Member Functions

        /// <summary>
        /// Method updates the Sensor Settings in the third party unit
        /// </summary>
        private void UpdateSensorSettingsDoWork(object sender, DoWorkEventArgs e)
        {
            // Writes the pending setting, switches the busy text through ReportProgress, then
            // reads the settings back. The grid therefore shows what the unit reports after the
            // write, not the value that was requested. Cancellation is checked between each step,
            // as in the get worker.
            var worker = sender as BackgroundWorker;
            if (worker != null)
            {
                if (worker.CancellationPending)
                {
                    e.Cancel = true;
                }
                else
                {
                    // Reads the sensorSetting field that the Set method assigned on the UI thread
                    // just before RunWorkerAsync.
                    sensorSettingsModel.SensorSettingUpdate(sensorSetting);
                    if (worker.CancellationPending)
                    {
                        e.Cancel = true;
                    }
                    else
                    {
                        // The value 0 is not used. The call only raises ProgressChanged on the UI
                        // thread so the message changes from updating to retrieving.
                        updateSensorSetting.ReportProgress(0);
                        if (worker.CancellationPending)
                        {
                            e.Cancel = true;
                        }
                        else
                        {
                            sensorSettings = sensorSettingsModel.ReturnSensorSettings();
                            if (worker.CancellationPending)
                            {
                                e.Cancel = true;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// This method is set so a call to ReportProgess will allow the busy indicator to show a message
        /// </summary>
        private void UpdateSensorSettingsProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            // Sets the busy text for the read-back phase of an update.
            ProgressMessage = Fenmerex.WP.Resources.Utils.Translate("RetrieveSensorSetting", null);
            NotifyOfPropertyChange(ProgressMessage);
        }

        /// <summary>
        /// This method is executed after the completion of the Update Thread.
        /// </summary>
        private void UpdateSensorSettingsRunWorkerCompleted(object sender,
            RunWorkerCompletedEventArgs e)
        {
            // Same handling as the get completion: close comms and rethrow on error, refresh and
            // end the busy state on success.
            if (e.Error != null)
            {
                sensorSettingsModel.CloseComms();
                throw e.Error;
            }
            if (!e.Cancelled)
            {
                PopulateGrid();
                AllowWizardNext(false);
                ConfigureWindowForEndBackgroundThread();
            }
        }

        #endregion

        /// <summary>
        /// Closes comms so the pairing step can open the port, then publishes the shared pair
        /// model. The current sensor type is copied into that model after the publish call. It
        /// needs a completed read, because sensorSettings is null before one.
        /// </summary>
        public void PairSensor()
        {
            // Close the comms port because WPT will be opening it
            sensorSettingsModel.CloseComms();

            // Publish Message for wizard framework to commence pairing
            EA.Publish(new SensorPair2400WizardRequestMessage(sensorPair2400Model));

            sensorPair2400Model.SensorType = sensorSettings.SensorType;
        }

        #region Sensor Setting

        /// <summary>
        /// Returns NoResource for any value outside the four cases. When bIsForXmlOutput is true,
        /// CurrentUICulture is set to en-GB so the WPResources lookups return English text, then
        /// rebuilt from its saved name afterwards. For example, a saved name of fr-FR is restored
        /// as a new CultureInfo("fr-FR").
        /// </summary>
        private string ReturnTranslatedSensorTypeString(KLineSensorTypes value, bool bIsForXmlOutput = false)
        {
            string sSensorType = string.Format(WPResources.NoResource);

            string tempCulture = Thread.CurrentThread.CurrentUICulture.ToString();
            if (bIsForXmlOutput)
            {
                // Set currentculture to english when resource isn't going to be sent to user
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo("en-GB");
            }

            switch (value)
            {
                case KLineSensorTypes.KLineSensor4Wire:
                    sSensorType = WPResources.Str4Wire;
                    break;
                case KLineSensorTypes.KLineSensor3Wire:
                    sSensorType = WPResources.Str3Wire;
                    break;
                case KLineSensorTypes.KLineSensorProximity:
                    sSensorType = WPResources.Proximity;
                    break;
                case KLineSensorTypes.KLineSensorEncrypted:
                    sSensorType = WPResources.Encrypted;
                    break;
            }

            if (bIsForXmlOutput)
            {
                // Revert to using selected culture
                Thread.CurrentThread.CurrentUICulture = new System.Globalization.CultureInfo(tempCulture);
            }

            return sSensorType;
        }

        /// <summary>
        /// Builds a SensorType setting whose value is the enum cast to byte and starts the update.
        /// The English name goes into XmlBuilder as soon as RunWorkerAsync returns, before the unit
        /// has confirmed the write.
        /// </summary>
        public void Set4Wire()
        {
            sensorSetting = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ISensorSetting>();
            sensorSetting.SettingName = EnumSettingsUpdateTypes.SensorType.ToString();
            sensorSetting.SettingValue = (byte)KLineSensorTypes.KLineSensor4Wire;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.MK3Setting, "SensorType", ReturnTranslatedSensorTypeString(value: KLineSensorTypes.KLineSensor4Wire, bIsForXmlOutput: true));
        }

        /// <summary>
        /// Same steps as Set4Wire for the 3-wire type.
        /// </summary>
        public void Set3Wire()
        {
            sensorSetting = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ISensorSetting>();
            sensorSetting.SettingName = EnumSettingsUpdateTypes.SensorType.ToString();
            sensorSetting.SettingValue = (byte)KLineSensorTypes.KLineSensor3Wire;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.MK3Setting, "SensorType", ReturnTranslatedSensorTypeString(value: KLineSensorTypes.KLineSensor3Wire, bIsForXmlOutput: true));
        }

        /// <summary>
        /// Same steps as Set4Wire for the proximity type.
        /// </summary>
        public void SetProximity()
        {
            sensorSetting = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ISensorSetting>();
            sensorSetting.SettingName = EnumSettingsUpdateTypes.SensorType.ToString();
            sensorSetting.SettingValue = (byte)KLineSensorTypes.KLineSensorProximity;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.MK3Setting, "SensorType", ReturnTranslatedSensorTypeString(value: KLineSensorTypes.KLineSensorProximity, bIsForXmlOutput: true));
        }

        /// <summary>
        /// Same steps as Set4Wire for the encrypted type.
        /// </summary>
        public void SetEncrypted()
        {
            sensorSetting = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC.Get<ISensorSetting>();
            sensorSetting.SettingName = EnumSettingsUpdateTypes.SensorType.ToString();
            sensorSetting.SettingValue = (byte)KLineSensorTypes.KLineSensorEncrypted;
            UpdateSensor();
            XmlBuilder.UpdateParameter(XmlBuilder.ProcessName.MK3Setting, "SensorType", ReturnTranslatedSensorTypeString(value: KLineSensorTypes.KLineSensorEncrypted, bIsForXmlOutput: true));
        }


        /// <summary>
        /// Disables Next and shows the update busy message before starting the worker. Completion
        /// or an error clears that state.
        /// </summary>
        private void UpdateSensor()
        {
            if (updatingSensor) return;

            updatingSensor = true;
            AllowWizardNext(false);
            ConfigureWindowForBackgroundThread(retrieving: false);
            // Throws InvalidOperationException if an update is still running, because the guard
            // flag has already been cleared by then.
            updateSensorSetting.RunWorkerAsync();
            updatingSensor = false;
         }

        #endregion

        /// <summary>
        /// Stops the update worker first, then the get worker. Each one is asked to cancel and then
        /// waited on.
        /// </summary>
        public override bool Cancel()
        {
            // Cancel thread and close this window if in the middle of sensor update
            if (updateSensorSetting.IsBusy && !updateSensorSetting.CancellationPending)
            {
                // Only raises CancellationPending. A model call already running in DoWork is
                // allowed to finish.
                updateSensorSetting.CancelAsync();
            }

            // IsBusy turns false only when the completion callback posted to this thread runs, so
            // the loop must pump messages with Application.DoEvents or it would never end. A
            // worker error is rethrown from its completed handler inside this loop.
            while (updateSensorSetting.IsBusy)
            {
                Application.DoEvents();
            }
             
            // Cancel thread and close this window if in the middle of sensor retrieval
            if (getSensorSetting.IsBusy && !getSensorSetting.CancellationPending)
            {
                getSensorSetting.CancelAsync();
            }

            while (getSensorSetting.IsBusy)
            {
                Application.DoEvents();
            }
            // Comms are closed and the model disposed only once neither worker can still be using
            // it. The method always returns true.
            sensorSettingsModel.CloseComms();
            sensorSettingsModel.Dispose();
            return true;
        }
    }
}
