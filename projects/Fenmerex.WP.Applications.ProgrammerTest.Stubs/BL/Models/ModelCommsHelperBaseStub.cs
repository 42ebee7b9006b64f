/*
 * Drives a tachograph through an interface comms object: it opens and closes sessions, reads
 * identity values, writes calibration factors and stops pulse capture and pulse generation. The
 * constructor takes a comms object from CommsAllocationManager. InitiateComms then opens comms
 * according to the tacho type read from the data provider, and records the outcome in myCommsOpen
 * and myCommsOpenForWriting. StopCommsResources reads both flags later to pick the write-state or
 * read-state teardown, so opening must come before stopping. The read and send methods pass
 * myInterfaceComms to message routines, formatter objects or read-modify data providers, and they
 * report failure either as a false result or as an exception. The pulse capture waits poll the
 * shared received-message state, which the cleanup methods also use.
 */
using System;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Unity;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.BL.Models
{
    /// <summary>
    /// Abstract base for model comms helpers. InitiateComms and StopCommsResources are virtual, and
    /// so is CleanUpPulseCaptureAndIB, so derived classes can change how comms open, close and
    /// clean up.
    /// </summary>
    public abstract class ModelCommsHelperBaseStub : CommsDisposableObject, IModelCommsHelperBase
    {

        #region event for user message helper

        public event EventHandler<CommsEventArgs> CommsStarted;
        private void OnCommsStarted(CommsEventArgs e)
        {
            // The handler is copied to a local first, so an unsubscribe on another thread between
            // the null check and the call cannot leave a null delegate to invoke.
            var handler = CommsStarted;
            if (handler != null)
                handler(this, e);
        }

        public event EventHandler<CommsEventArgs> CommsStopped;
        private void OnCommsStopped(CommsEventArgs e)
        {
            // Uses the same local-copy pattern as OnCommsStarted.
            var handler = CommsStopped;
            if (handler != null)
                handler(this, e);
        }

        #endregion

        #region Constants
        // Pulse capture response has a variable length, max size is 51.
        public const int PulseCaptureMessageLength = 51;
        // There is only ever 1 W Factor Buzzer sound.
        public const byte WFactorBuzzerCount = 1;
        // Which is 20 x 10 mS.
        public const byte WFactorBuzzerDuration = 20;
        #endregion

        #region Private Fields
        /// <summary>
        /// Passed as responseToChecksum to the Annex 1B formatters when the target is digital.
        /// Analogue_RDI_Response takes its place for radio-style analogue targets, and
        /// SendServiceDelayToTachograph always uses the analogue value.
        /// </summary>
        private const byte Digital_RDI_Response = 0x6E;
        private const byte Analogue_RDI_Response = 0x7B;
        #endregion

        #region Protected Fields

        /// <summary>
        /// These fields are shared with derived classes. myInterfaceComms is the one channel that
        /// every message, wait and cleanup in this class goes through.
        /// </summary>
        protected IKLineMessageRoutines myKlineMessageRoutines;
        protected IKLineFingerprint myFingerprint;
        protected IInterfaceComms myInterfaceComms;
        /// <summary>
        /// This class asks the provider for the tacho type again on each use and keeps no copy, so
        /// opening, stopping and the pulse source all follow the current database value.
        /// </summary>
        private ITachoDataProvider myTachoProvider;
        #endregion

        #region Public Methods

        /// <summary>
        /// Each dependency is checked for null before any is stored. A null argument throws
        /// ArgumentNullException naming that parameter. Both comms flags start false, so
        /// StopCommsResources does nothing until InitiateComms has succeeded.
        /// </summary>
        public ModelCommsHelperBaseStub(IKLineMessageRoutines klineMessageRoutines,
            ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
        {
            Trace.WriteLine(GetType().Name + " base ctor entered.");
            if (klineMessageRoutines == null)
            {
                throw new ArgumentNullException("klineMessageRoutines");
            }
            if (tachoDataProvider == null)
            {
                throw new ArgumentNullException("tachoDataProvider");
            }
            if (fingerprint == null)
            {
                throw new ArgumentNullException("fingerprint");
            }
            myKlineMessageRoutines = klineMessageRoutines;
            myTachoProvider = tachoDataProvider;
            myFingerprint = fingerprint;
            myCommsOpen = false;
            myCommsOpenForWriting = false;

            // The port is requested only after all three checks pass, so a null argument never
            // reaches RequestComPort. The result may be null, and InitiateComms checks for that.
            myInterfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        /// <summary>
        /// myCommsOpen is true only after a successful InitiateComms. myCommsOpenForWriting records
        /// which teardown StopCommsResources should run.
        /// </summary>
        protected bool myCommsOpen;
        protected bool myCommsOpenForWriting;

        /// <summary>
        /// The setter swaps the comms object without touching myCommsOpen or myCommsOpenForWriting,
        /// so any replacement should happen while comms are closed.
        /// </summary>
        public IInterfaceComms MyInterfaceComms
        {
            get { return myInterfaceComms; }
            set
            {
                myInterfaceComms = value;
            }
        }

        // This does not feel like the best way to get the Pulse Capture Source
        public PulseCapturePulseSource MyPulseCaptureSource
        {
            get
            {
                // One model takes its pulses from the opto-isolated input, and every other model
                // takes them over the K-Line comms line. The type is queried again from the
                // database on each get.
                if (myTachoProvider.GetTachoTypeFromDB().TachoId == EnumSupportedTachographModel.EGK_100ED_156)
                {
                    return PulseCapturePulseSource.OptoIsolatedInput;
                }
                else
                {
                    return PulseCapturePulseSource.KLineCommsLine;
                }
            }
        }
        /// <summary>
        /// Sets up the tachograph and the PC interface for communications.
        /// </summary>
        /// <returns>true if successful false if not.</returns>
        public virtual bool InitiateComms(bool openForWriting = false)
        {
            Trace.WriteLine(GetType().Name + ".InitiateComms() entered.");
            // Stored before the open is attempted, because StopCommsResources reads it later to
            // choose between the write-state and read-state teardown.
            myCommsOpenForWriting = openForWriting;
            // selects the Tacho type from the database
            var thisTacho = myTachoProvider.GetTachoTypeFromDB();

            // Only K-Line tachos go through a real K-Line open, and one model is left out even
            // when it has K-Line. SendWFactorToTachograph writes that model through a read-modify
            // data provider instead.
            if (thisTacho.KLine && thisTacho.TachoId != EnumSupportedTachographModel.DTCO_4_130_to_T_Card)
            {
                if (myInterfaceComms == null)
                {
                    myCommsOpen = false;
                }
                else if (openForWriting)
                {
                    // StartTachoWriteAndIBComms checks myCommsOpen itself. If a previous open left
                    // it true, the link start is skipped and only the session, security,
                    // fingerprint and tester-present steps are repeated.
                    myCommsOpen = StartTachoWriteAndIBComms(thisTacho);
                }
                else // open for reading.
                {
                    // The read path makes a single InitiateComms exchange that opens pulse output
                    // in read mode. No session or security steps are made.
                    myCommsOpen = StartTachoReadAndOpenPulseOutput();
                }
            }
            else
            {
                if (myInterfaceComms != null)
                {
                    // For analogue read modify and Legal tacho.
                    // NB Only read modify has comms, so for legal analogue
                    // is no comms, so for this we don't need to do anything.
                    // Just set CommsOpen to true, to make the function return true.
                    myCommsOpen = true;
                }
            }

            return myCommsOpen;
        }

        /// <summary>
        /// Stops the comms resources.
        /// </summary>
        /// <returns>true if successful or comms not in progress.</returns>
        public virtual bool StopCommsResources()
        {
            // Returns true when nothing was open, so calling it twice, or before InitiateComms,
            // reports success.
            var successful = false;
            if (myCommsOpen)
            {
                // The flag is cleared before the teardown runs. If the teardown returns false, a
                // later call still returns true and does not try the teardown again.
                myCommsOpen = false;

                // get the Tachotype object from the DB
                var thisTacho = myTachoProvider.GetTachoTypeFromDB();

                // This uses the same test as InitiateComms, so a session opened over K-Line is
                // closed over K-Line and the other types only need the flag cleared.
                if (thisTacho.KLine && thisTacho.TachoId != EnumSupportedTachographModel.DTCO_4_130_to_T_Card)
                {
                    if (myCommsOpenForWriting)
                    {
                        successful = StopTachoWriteAndIBComms(thisTacho);
                    }
                    else
                    {
                        successful = StopTachoReadAndIBComms(thisTacho);
                    }
                }
                else // kline is turned off
                {
                    successful = true;
                }
            }
            else
            {
                successful = true;
            }
            return successful;
        }

        /// <summary>Opens comms as InitiateComms does, on a worker thread.</summary>
        public bool InitiateCommsThreaded(bool openForWriting = false) => System.Threading.Tasks.Task.Run(() => InitiateComms(openForWriting)).Result;

        /// <summary>Stops comms as StopCommsResources does, on a worker thread.</summary>
        public bool StopCommsResourcesThreaded() => System.Threading.Tasks.Task.Run(() => StopCommsResources()).Result;

        /// <summary>
        /// Opens a K-Line session with the same arguments StartTachoWriteAndIBComms uses. On
        /// success it sets myCommsOpenForWriting, so a later StopCommsResources takes the
        /// write-state teardown. On failure the response is turned into an error code by
        /// DetermineKlineResponseError. myCommsOpen is not changed here.
        /// </summary>
        public EnumErrorCode StartKlineProgrammingSession()
        {
            EnumErrorCode requestStatusResponse = EnumErrorCode.SRE_NO_ERROR;
            var responseMessage = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 2,
                true);
            // The 20 ms pause follows the exchange whether or not it succeeded, matching the pause
            // after each K-Line step in StartTachoWriteAndIBComms.
            myInterfaceComms.Wait(20);
            if (!responseMessage.status)
            {
                requestStatusResponse = myKlineMessageRoutines.DetermineKlineResponseError(responseMessage, true);
            }
            else
            {
                myCommsOpenForWriting = true;
            }
            return requestStatusResponse;
        }

        /// <summary>
        /// Writes the injected fingerprint under the tacho's name id. It returns SRE_NO_ERROR on
        /// success and otherwise the code that DetermineKlineResponseError derives from the
        /// response. Neither comms flag changes.
        /// </summary>
        public EnumErrorCode WriteKlineFingerprint(ITachoType tachoType)
        {
            EnumErrorCode requestStatusResponse = EnumErrorCode.SRE_NO_ERROR;
            IKLineMessageRoutines klineMessageRoutines = myKlineMessageRoutines;
            responseMesssage responseMessage = klineMessageRoutines.WriteFingerPrint(myInterfaceComms, tachoType.TachoNameId,
                myFingerprint);
            myInterfaceComms.Wait(20);
            if (!responseMessage.status)
            {
                requestStatusResponse = klineMessageRoutines.DetermineKlineResponseError(responseMessage, true);
            }
            return requestStatusResponse;
        }

        public bool StartTachoReadAndOpenPulseOutput()
        {
            var responseMessage = myKlineMessageRoutines.InitiateComms(myInterfaceComms,
               KlineIoControlTypes.OpenPulseOutputModeRead);
            return responseMessage.status;
        }

        /// <summary>
        /// Runs a chain in which each step happens only if the one before reported success: link
        /// start, then session, security, fingerprint write and tester present. The result is the
        /// status of the last step tried. If the security step fails, for example, false is
        /// returned and no fingerprint or tester-present message is sent.
        /// </summary>
        public bool StartTachoWriteAndIBComms(ITachoType tachoType)
        {
            // The default struct has status false. That value stays false only if StartKlineComms
            // runs and fails, because the else branch sets it true.
            responseMesssage responseMessage = default(responseMesssage);

            // If comms is not open, open it (passing in the behaviour for the required baud rate)
            if (!myCommsOpen)
            {
                responseMessage = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
                myInterfaceComms.Wait(20);
            }
            else
            {
                // When comms are already open, success is assumed here so the session steps that
                // follow still run on the existing link.
                responseMessage.status = true;
            }

            // Once over here, if myCommsOpen has gone from false to true, then comms must
            // have been started. What is more important is that status is true when we leave.
            if (responseMessage.status)
            {
                responseMessage = myKlineMessageRoutines.StartKlineSession(myInterfaceComms,
                    2, true);
                myInterfaceComms.Wait(20);
                if (responseMessage.status)
                {
                    responseMessage = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, tachoType.TachoNameId, "");
                    myInterfaceComms.Wait(20);
                    if (responseMessage.status)
                    {
                        responseMessage = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, tachoType.TachoNameId, myFingerprint);
                        myInterfaceComms.Wait(20);
                        // Tester present starts only after a good fingerprint write, whose status
                        // is returned; the 50 ms pause gives the periodic message time to start.
                        if (responseMessage.status)
                        {
                            myKlineMessageRoutines.StartTesterPresent(myInterfaceComms, KLineMessageRoutines.Test.Period_500ms_Voltage);
                            myInterfaceComms.Wait(50);
                        }
                    }
                }
            }
            // Tester present sends no response into this variable, so a good fingerprint write
            // decides the result even when the tester-present step is reached.
            return responseMessage.status;
        }

        public bool StopTachoReadAndIBComms(ITachoType tachoType)
        {
            // Only the status of the read-state stop is returned. The received data is dropped.
            return myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms,
                tachoType.TachoNameId, true).status;
        }

        public bool StopTachoWriteAndIBComms(ITachoType tachoType)
        {
            bool successful = false;
            successful = myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms,
                tachoType.TachoNameId).status;
            return successful;
        }

        /// <summary>
        /// Any exception from the read first stops comms, which also clears myCommsOpen, and is
        /// then rethrown with throw so its stack trace is kept. A caller that catches it has to
        /// open comms again before reading more.
        /// </summary>
        public string GetVINFromTachograph(ITachoType tachoType)
        {
            string vin;
            try
            {
                FormatDisplayAnnex1bParameters parameters = new FormatDisplayAnnex1bParameters();
                vin = parameters.FormatVin(myInterfaceComms, tachoType.TachoNameId);
            }
            catch (System.Exception)
            {
                StopCommsResources();
                throw;
            }
            return vin;
        }

        /// <summary>
        /// Digital tachos read the hardware serial number. Every other type goes through the
        /// analogue company-codes read.
        /// </summary>
        public string GetECUSerialNumberFromTachograph(ITachoType tachoType)
        {
            if (tachoType.IsDigital)
            {
                return GetDigitalECUSerialNumber(tachoType);
            }
            return GetAnalogECUSerialNumber(tachoType);
        }

        /// <summary>
        /// Follows the same pattern as GetVINFromTachograph: comms are stopped before any read
        /// failure is passed on to the caller.
        /// </summary>
        public int GetExistingWFactorFromTachograph(ITachoType tachoType)
        {
            int wFactor = 0;
            try
            {
                FormatDisplayAnnex1bParameters parameters = new FormatDisplayAnnex1bParameters();
                wFactor = parameters.FormatWfactor(myInterfaceComms, tachoType.TachoNameId);
            }
            catch (System.Exception ex)
            {
                StopCommsResources();
                throw ex;
            }
            return wFactor;
        }

        public bool SendWFactorToTachograph(ITachoType tachoType, int wFactor)
        {
            Trace.WriteLine(GetType().Name + ".SendWFactorToTachograph() entered.");
            // Both bounds are inclusive. With a minimum of 4000 and a maximum of 25000, 25000 is
            // sent and 25001 throws before any comms traffic.
            if (wFactor < tachoType.WFactorMin || wFactor > tachoType.WFactorMax)
            {
                throw new SyleliaException("Calculated W Factor out of range",
                                       EnumErrorCode.PROGRAMMER_4_100_DIGITAL_WFACTOR_OUT_OF_RANGE);
            }

            // as this one doesn't support legal parameters it is special and we will write it in a totally different way
            // as the write doesn't use underlying legalised values
            if (tachoType.TachoId == EnumSupportedTachographModel.DTCO_4_130_to_T_Card)
            {
                // This model takes a read-modify-write path: it reads every parameter, changes
                // only the W coefficient and saves the whole set back. The settings provider comes
                // from IoC.Get.
                var dataProvider = new ReadModifyM1N1DataProvider(this.myInterfaceComms, IoC.Get<Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider>());
                var parameters = dataProvider.GetAllReadModifyParameters();
                var wCoefficient = ReadModify.Utility.ExtractParameter(parameters, ReadModifyParameterType.WCoefficient);

                // apply the new settings
                wCoefficient.Value = wFactor.ToString(CultureInfo.InvariantCulture);

                // write the result
                var status = dataProvider.SaveAllReadModifyParameters(parameters);

                return status;
            }
            else
            {
                // Send W to tacho over lKLine
                byte responseToChecksum = 0;
                // Only radio-style tachos can take the Annex 1B write, and the response byte is
                // chosen by digital or analogue. Anything else throws the communication exception
                // with the write-not-supported code.
                if (tachoType.IsDigital && tachoType.IsRadioStyle)
                {
                    responseToChecksum = Digital_RDI_Response;
                }
                else if (tachoType.IsAnalogue && tachoType.IsRadioStyle)
                {
                    responseToChecksum = Analogue_RDI_Response;
                }
                else
                {
                    throw new SyleliaCommunicationException("Attempting to write to a tachograph which cannot be written to.",
                                                        EnumErrorCode.PROGRAMMER_7_700_KLINE_TACHO_WRITE_NOT_SUPPORTED);
                }
                var formatSendAnnex1bParameters = new FormatSendAnnex1bParameters();
                Trace.WriteLine("Pre parameters.FormatWfactor() - ie. format then kLine write to tacho.");
                // The value passes through unchanged apart from the cast, with no underlying
                // legalised conversion. The result is the formatter's send status.
                bool status = formatSendAnnex1bParameters.FormatWfactor(myInterfaceComms, (ushort)wFactor, tachoType.TachoNameId,
                    responseToChecksum);
                Trace.WriteLine("Post parameters.FormatWfactor() - ie. format then kLine write to tacho.");

                return status;
            }
        }

        /// <summary>
        /// Range-checks the value against the tacho's K factor limits, inclusive at both ends.
        /// Radio-style tachos are written through the Annex 1B formatter. Two non-radio models are
        /// written through their own read-modify data providers. Any other model throws
        /// InvalidOperationException.
        /// </summary>
        public bool SendKFactorToTachograph(ITachoType tachoType, int kFactor)
        {
            byte responseToChecksum = 0;
            bool status = false;
            if (kFactor < tachoType.KFactorMin || kFactor > tachoType.KFactorMax)
            {
                throw new SyleliaException("Calculated K Factor out of range",
                                        EnumErrorCode.PROGRAMMER_4_100_DIGITAL_KFACTOR_OUT_OF_RANGE);
            }

            if (tachoType.IsRadioStyle)
            {
                if (tachoType.IsDigital)
                {
                    responseToChecksum = Digital_RDI_Response;
                }
                else if (tachoType.IsRadioStyle && tachoType.IsDigital == false)
                {
                    responseToChecksum = Analogue_RDI_Response;
                }
                else
                {
                    throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
                }
                var formatSendAnnex1bParameters = new FormatSendAnnex1bParameters();
                status = formatSendAnnex1bParameters.FormatKfactor(myInterfaceComms, (ushort)kFactor,
                    tachoType.TachoNameId, responseToChecksum);
            }
            else
            {
                IReadModifyDataProvider dataProvider = null;
                System.Collections.Generic.List<ReadModify> parameters = null;

                if (tachoType.TachoId == EnumSupportedTachographModel.EGK_100ED_156)
                {
                    dataProvider = new ReadModifyEgk100DataProvider(tachoType, myInterfaceComms);
                }
                else if (tachoType.TachoId == EnumSupportedTachographModel.BIGBOX_5G2000100)
                {
                    dataProvider = new ReadModifyK1319DataProvider(tachoType, myInterfaceComms);
                }
                else
                {
                    throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
                }
                parameters = dataProvider.GetAllReadModifyParameters();

                // Every parameter of type KFactor gets the new value. If there is none, the
                // unchanged list is still saved, and the save status is returned.
                foreach (ReadModify parameter in parameters)
                {
                    if (parameter.Type == ReadModifyParameterType.KFactor)
                    {
                        parameter.Value = kFactor.ToString();
                    }
                }

                status = dataProvider.SaveAllReadModifyParameters(parameters);

            }

            return status;
        }

        /// <summary>
        /// Unlike SendWFactorToTachograph, any digital tacho is accepted here. An analogue tacho
        /// must also be radio-style, and any other tacho throws InvalidOperationException after the
        /// range check.
        /// </summary>
        public bool SendLFactorToTachograph(ITachoType tachoType, ushort lFactor)
        {
            // Protocol of send L to tacho doesn't use underlying legalised values
            if (lFactor < tachoType.LFactorMin || lFactor > tachoType.LFactorMax)
            {
                throw new SyleliaException("Calculated L Factor out of range",
                                       EnumErrorCode.PROGRAMMER_4_100_DIGITAL_WFACTOR_OUT_OF_RANGE);
            }

            byte responseToChecksum = 0;
            if (tachoType.IsDigital)
            {
                responseToChecksum = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && tachoType.IsDigital == false)
            {
                responseToChecksum = Analogue_RDI_Response;
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }

            var formatSendAnnex1bParameters = new FormatSendAnnex1bParameters();
            bool status = formatSendAnnex1bParameters.FormatLFactor(myInterfaceComms, lFactor, tachoType.TachoNameId,
                                                                    responseToChecksum);
            return status;
        }

        // send pulse per rev to Analogue tachograph
        public bool SendPulsesPerRevToTachograph(ITachoType tachoType, int pulsesPerRev)
        {
            // Protocol of send Pulses Per Rev to tacho doesn't use underlying legalised values
            if (pulsesPerRev < 0 || pulsesPerRev > 65535)
            {
                throw new ArgumentOutOfRangeException("Pulses Per Rev");
            }

            byte responseToChecksum = 0x00;
            // A digital tacho is accepted whether or not it is radio-style. A non-digital one must
            // be both radio-style and analogue, or the communication exception is thrown.
            if (tachoType.IsDigital)
            {
                responseToChecksum = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && tachoType.IsAnalogue)
            {
                responseToChecksum = Analogue_RDI_Response;
            }
            else
            {
                throw new SyleliaCommunicationException("Attempting to write to a tachograph which cannot be written to.",
                                                    EnumErrorCode.PROGRAMMER_7_700_KLINE_TACHO_WRITE_NOT_SUPPORTED);
            }

            var formatSendAnnex1bParameters = new FormatSendAnnex1bParameters();
            bool status = formatSendAnnex1bParameters.FormatPpr(myInterfaceComms, (ushort)pulsesPerRev, tachoType.TachoNameId,
                responseToChecksum);
            return status;
        }

        /// <summary>
        /// The date string goes to the formatter as given. This method only picks the response
        /// byte, using the same digital or radio-analogue rule as SendLFactorToTachograph.
        /// </summary>
        public bool SendNextCalibDateToTachograph(ITachoType tachoType, string nextCalibDate)
        {
            byte responseToChecksum = 0x00;
            if (tachoType.IsDigital)
            {
                responseToChecksum = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && tachoType.IsDigital == false)
            {
                responseToChecksum = Analogue_RDI_Response;
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }

            var formatSendAnnex1bParameters = new FormatSendAnnex1bParameters();
            bool status = formatSendAnnex1bParameters.FormatNextCalDate(myInterfaceComms, nextCalibDate, tachoType.TachoNameId,
                responseToChecksum);
            return status;
        }

        /// <summary>
        /// Sends the time and date as SendNextCalibDateToTachograph sends its date.
        /// </summary>
        public bool SendTimeDateToTachograph(ITachoType tachoType, string timeDate)
        {
            byte responseToChecksum = 0x00;
            if (tachoType.IsDigital)
            {
                responseToChecksum = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && tachoType.IsDigital == false)
            {
                responseToChecksum = Analogue_RDI_Response;
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }

            return new FormatSendAnnex1bParameters().FormatTimeDate(myInterfaceComms, timeDate, tachoType.TachoNameId, responseToChecksum);
        }

        /// <summary>
        /// Only the two listed analogue models are accepted, and the analogue response byte is
        /// always used. Any other model throws InvalidOperationException.
        /// </summary>
        public bool SendServiceDelayToTachograph(ITachoType tachoType, byte serviceDelay)
        {
            bool status = false;
            // this is from the original system, this parameter isn't Annex 1B compliant and we need to add 125 to it
            byte serviceDelayPlus125 = 0;
            if (tachoType.TachoId == EnumSupportedTachographModel.TTi_C_300 ||
                tachoType.TachoId == EnumSupportedTachographModel.TTi_C_500_to_D2F_B_D2F_ILF)
            {
                short serviceDelayTest = Convert.ToInt16(serviceDelay);
                serviceDelayTest = (short)(serviceDelayTest + 125);
                // Adding 125 in a short and then keeping the low byte wraps at 256. A delay of 100
                // is sent as 225, and 200 gives 325, which is sent as 69.
                serviceDelayPlus125 = (byte)(serviceDelayTest & 0x00FF);
                FormatSendSettingsAndServiceParameters parameters = new FormatSendSettingsAndServiceParameters();
                status = parameters.FormatServiceDelay(myInterfaceComms, tachoType.TachoNameId, serviceDelayPlus125,
                    Analogue_RDI_Response);
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }
            return status;
        }

        /// <summary>
        /// Sends a two-byte payload, the adjustment followed by a zero, and then waits up to 3000
        /// ms for an acknowledgement.
        /// </summary>
        public bool SendFrequencyAdjustmentToRenesas(byte frequencyAdjustment)
        {
            byte[] data = new byte[] { frequencyAdjustment, 0 };

            //WriteKlineFactor command
            MessageTypes dataToSend = MessageTypes.SetClockFreqRequestMessage;

            //WriteData
            myInterfaceComms.SendMessage(dataToSend, data.Length, data);

            //Wait Success
            bool error = myInterfaceComms.WaitForResponse(MessageTypes.AckMessage,
                                                              3000, null);

            // Like every call site in this file, this treats a true result from WaitForResponse as
            // a failure, so the result is inverted.
            return !error;
        }

        // DTCO new protocol v2.1 stuff.
        protected byte[] WaitForPulseCaptureWithTimeout(bool consumeMessage, ushort timeout, ref bool timedOut, CancellationToken token)
        {
            var stopwatch = new Stopwatch();
            stopwatch.Start();

            byte[] data;
            do
            {
                // The sleep comes before the first read, so even a message that is already waiting
                // costs at least 10 ms.
                Thread.Sleep(10);
                if (!token.IsCancellationRequested)
                {
                    data = myInterfaceComms.ReceivedData;
                }
                else
                {
                    data = new byte[1];
                }
            } while (myInterfaceComms.ReceivedMessageType != MessageTypes.PulseCaptureMessage
                    && stopwatch.ElapsedMilliseconds < timeout && !token.IsCancellationRequested);
            stopwatch.Stop();

            if (!token.IsCancellationRequested)
            {
                // The elapsed time is checked before the message type. A message that arrives on
                // the poll that crosses the timeout is reported as timed out and is not consumed.
                if (stopwatch.ElapsedMilliseconds >= timeout)
                {
                    timedOut = true;
                    return data; // Nothing.
                }
                if (consumeMessage)
                {
                    // Resetting the type to NoMessage stops the next wait from returning the same
                    // capture message again.
                    myInterfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                }
            }

            return data;
        }

        /// <summary>
        /// Waits for the pulse capture results, with cancellation token support
        /// </summary>
        /// <param name="consumeMessage">True/false as to whether to consume this messate</param>
        /// <param name="token">Cancellation token</param>
        /// <returns>AN array of bytes</returns>
        protected byte[] WaitForPulseCapture(bool consumeMessage, CancellationToken token)
        {
            // The one-byte starting array is what the caller receives if cancellation is already
            // requested when the loop ends.
            byte[] data = new byte[1];
            do
            {
                Thread.Sleep(10);
                if (!token.IsCancellationRequested)
                {
                    data = myInterfaceComms.ReceivedData;
                }
                else
                {
                    data = new byte[1];
                }
            } while (myInterfaceComms.ReceivedMessageType != MessageTypes.PulseCaptureMessage && !
                     token.IsCancellationRequested);

            if (!token.IsCancellationRequested)
            {
                if (consumeMessage)
                {
                    myInterfaceComms.ReceivedMessageType = MessageTypes.NoMessage;
                }
            }

            return data;
        }

        /// <summary>
        /// Override this method to clean up correctly for the slower tacho.
        /// </summary>
        protected virtual void CleanUpPulseCaptureAndIB()
        {
            Trace.WriteLine("[ModelCommsHelperBase][CleanUpPulseCaptureAndIB]");
            if (!myInterfaceComms.SerialPortIsNull)
            {
                try
                {
                    bool clearingCaptureResult = false;
                    Debug.WriteLine("Stopping Pulse Capture");
                    PulseCaptureMessage captureMessage = CreatePulseCaptureMessageAllStop();
                    // The fixed length of 51 is the maximum size of the variable-length capture
                    // message.
                    myInterfaceComms.SendMessage(MessageTypes.StartPulseCapture, PulseCaptureMessageLength, captureMessage);
                    clearingCaptureResult = !myInterfaceComms.WaitForResponse(
                        MessageTypes.AckMessage, 1000, "Clean Up Pulse Capture");
                    if (clearingCaptureResult)
                    {
                        Debug.WriteLine("Successfully Stopped Pulse Capture");
                    }
                    else
                    {
                        Debug.WriteLine("Did not respond to pulse capture stop order 1");
                        myInterfaceComms.SendMessage(MessageTypes.StartPulseCapture, PulseCaptureMessageLength, captureMessage);
                        clearingCaptureResult = !myInterfaceComms.WaitForResponse(
                            MessageTypes.AckMessage, 2000, "Clean Up Pulse Capture");
                        if (clearingCaptureResult)
                        {
                            Debug.WriteLine("Successfully Stopped Pulse Capture");
                        }
                        else
                        {
                            Debug.WriteLine("Did not respond to pulse capture stop order 2");
                            myInterfaceComms.SendMessage(MessageTypes.StartPulseCapture, PulseCaptureMessageLength, captureMessage);
                            clearingCaptureResult = !myInterfaceComms.WaitForResponse(
                                MessageTypes.AckMessage, 4000, "Clean Up Pulse Capture");
                            if (clearingCaptureResult)
                            {
                                Debug.WriteLine("Successfully Stopped Pulse Capture");
                            }
                            else
                            {
                                Debug.WriteLine("Did not respond to pulse capture stop order 3");
                                throw new SyleliaCommunicationException(
                                    EnumErrorCode.PROGRAMMER_7_800_KLINE_TIMEOUT_ERROR);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    EA.Publish(new ThreadingExceptionMessage(this, e));
                }
                finally
                {

                }
            }
            else
            {
                Trace.WriteLine(GetType().Name + ".CleanUpPulseCaptureAndIB() : com port is null, no clean up possible.");
            }
        }

        /// <summary>
        /// Stops pulse generation first and then pulse capture, and each stop gets the same three
        /// tries with 1, 2 and 4 second waits. If generation never acknowledges, the timeout
        /// exception jumps straight to the catch, so no capture stop is sent. The exception is
        /// published and is not thrown to the caller.
        /// </summary>
        protected void CleanUpPulseCaptureGenerateAndIB()
        {
            if (!myInterfaceComms.SerialPortIsNull)
            {
                try
                {
                    Debug.WriteLine("Stopping Pulse Generation");
                    // A zero-filled four-byte payload is sent as the stop request for pulse
                    // generation.
                    byte[] pulseGenerationData = new byte[4];
                    myInterfaceComms.SendMessage(MessageTypes.StartPulseGenerationWFactor, 4, pulseGenerationData);
                    bool success = !myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 1000,
                        "Clean Up Pulse Generation");
                    if (success == false)
                    {
                        Debug.WriteLine("Did not respond to pulse generation stop order 1");
                        myInterfaceComms.SendMessage(MessageTypes.StartPulseGenerationWFactor, 4, pulseGenerationData);
                        success = !myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 2000,
                            "Clean Up Pulse Generation");
                        if (success == false)
                        {
                            Debug.WriteLine("Did not respond to pulse generation stop order 2");
                            myInterfaceComms.SendMessage(MessageTypes.StartPulseGenerationWFactor, 4, pulseGenerationData);
                            success = !myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 4000,
                                "Clean Up Pulse Generation");
                            if (success == false)
                            {
                                Debug.WriteLine("Did not respond to pulse generation stop order 3");
                                throw new SyleliaCommunicationException(
                                    EnumErrorCode.PROGRAMMER_7_800_KLINE_TIMEOUT_ERROR);
                            }
                        }
                    }
                    PulseCaptureMessage captureMessage = CreatePulseCaptureMessageAllStop();
                    Debug.WriteLine("Stopping Pulse Capture");
                    myInterfaceComms.SendMessage(MessageTypes.StartPulseCapture, PulseCaptureMessageLength, captureMessage);
                    success = !myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 1000,
                        "Clean Up Pulse Capture");
                    if (success == false)
                    {
                        Debug.WriteLine("Did not respond to pulse capture stop order 1");
                        myInterfaceComms.SendMessage(MessageTypes.StartPulseCapture, PulseCaptureMessageLength, captureMessage);
                        success = !myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 2000,
                            "Clean Up Pulse Capture");
                        if (success == false)
                        {
                            Debug.WriteLine("Did not respond to pulse capture stop order 2");
                        myInterfaceComms.SendMessage(MessageTypes.StartPulseCapture, PulseCaptureMessageLength, captureMessage);
                            success = !myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 4000,
                                "Clean Up Pulse Capture");
                            if (success == false)
                            {
                                Debug.WriteLine("Did not respond to pulse capture stop order 3");
                                throw new SyleliaCommunicationException(
                                    EnumErrorCode.PROGRAMMER_7_800_KLINE_TIMEOUT_ERROR);
                            }
                        }
                    }
                }
                catch (Exception e)
                {
                    EA.Publish(new ThreadingExceptionMessage(this, e));
                }
                finally
                {

                }
            }
            else
            {
                Trace.WriteLine(
                    GetType().Name + ".CleanUpPulseCaptureAndIB() : com port is null, no clean up possible.");
            }
        }

        private string GetDigitalECUSerialNumber(ITachoType tachoType)
        {
            string ecuSerialNumber;
            // A failed read throws the message-error exception. A good read is decoded in one of
            // two ways depending on the tacho name id.
            var responseMessage = myKlineMessageRoutines.ReadData(myInterfaceComms,
                KlineDigitalRDITypes.HardwareSerialNumber);
            if (responseMessage.status)
            {
                if (tachoType.TachoNameId == "Smartach")
                {
                    // Two big-endian 16-bit values are added together and their sum is formatted
                    // in decimal. If bytes 7 to 12 are 01 02 00 00 03 04, the result is 258 + 0 +
                    // 772, which gives "1030".
                    ecuSerialNumber = Convert.ToString(
                        (responseMessage.receivedData[7] << 8) +
                        responseMessage.receivedData[8] +
                        (responseMessage.receivedData[9] << 24) +
                        (responseMessage.receivedData[10] << 16) +
                         (responseMessage.receivedData[11] << 8) +
                         responseMessage.receivedData[12]);
                }
                else
                {
                    // For every other digital tacho, ConvertToAscii reads the received data from
                    // offset 7.
                    ecuSerialNumber = myKlineMessageRoutines.ConvertToAscii(responseMessage.receivedData, 7);
                }
            }
            else
            {
                throw new SyleliaCommunicationException("GetDigitalECUSerialNumber",
                   EnumErrorCode.PROGRAMMER_7_500_KLINE_MESSAGE_ERROR);
            }
            return ecuSerialNumber;
        }

        private string GetAnalogECUSerialNumber(ITachoType tachoType)
        {
            string ecuSerialNumber;
            responseMesssage responseMessage;

            // Both branches send the same company-codes read. They differ only in the start offset
            // given to ConvertToAscii, 7 against 6, and in the exception text.
            if (tachoType.TachoNameId == "2400")
            {
                responseMessage = myKlineMessageRoutines.ReadData(myInterfaceComms,
                    tachoType.TachoNameId, KlineRDITypes.CompanyCodes, false);
                if (responseMessage.status)
                {
                    ecuSerialNumber = myKlineMessageRoutines.ConvertToAscii(responseMessage.receivedData, 7);
                }
                else
                {
                    throw new SyleliaCommunicationException("GetAnalogECUSerialNumber:2400",
                        EnumErrorCode.PROGRAMMER_7_500_KLINE_MESSAGE_ERROR);
                }
            }
            else
            {
                responseMessage = myKlineMessageRoutines.ReadData(myInterfaceComms,
                    tachoType.TachoNameId, KlineRDITypes.CompanyCodes, false);
                if (responseMessage.status)
                {
                    ecuSerialNumber = myKlineMessageRoutines.ConvertToAscii(responseMessage.receivedData, 6);
                }
                else
                {
                    throw new SyleliaCommunicationException("GetAnalogECUSerialNumber:1324",
                            EnumErrorCode.PROGRAMMER_7_500_KLINE_MESSAGE_ERROR);
                }
            }
            return ecuSerialNumber;
        }

        /// <summary>
        /// Builds a new message on every call. Every start field is StopAll, and every count,
        /// duration and buzzer value is zero. Both cleanup methods send it as their stop order.
        /// </summary>
        internal static PulseCaptureMessage CreatePulseCaptureMessageAllStop()
        {
            var captureMessage = new PulseCaptureMessage
            {
                interval = 0,
                wFactorStart = PulseCaptureStartTypes.StopAll,
                wFactorOnPulse = 0,
                wFactorNumber = 0,
                wFactorDuration = 0,
                wFactorBuzzer = 0,
                wFactorBuzzerDuration = 0,
                wSource = PulseCapturePulseSource.KLineCommsLine,
                rollerFactor1Start = PulseCaptureStartTypes.StopAll,
                rollerFactor1Number = 0,
                rollerFactor1Duration = 0,
                rollerFactor2Start = PulseCaptureStartTypes.StopAll,
                rollerFactor2Number = 0,
                rollerFactor2Duration = 0,
                lFactor1Start = PulseCaptureStartTypes.StopAll,
                lFactor1OnPulse = PulseCaptureOnPulseTypes.LowPulse,
                lFactor1Number = 0,
                lFactor1Duration = 0,
                lFactor1Buzzer = 0,
                lFactor1BuzzerDuration = 0,
                lFactor2Start = PulseCaptureStartTypes.StopAll,
                lFactor2OnPulse = PulseCaptureOnPulseTypes.LowPulse,
                lFactor2Number = 0,
                lFactor2Duration = 0,
                lFactor2Buzzer = 0,
                lFactor2BuzzerDuration = 0,
                f8400Start = PulseCaptureStartTypes.StopAll,
                rollerDebounce = PulseCaptureDebounce.CaptureOn,
                f8400OnPulse = PulseCaptureOnPulseTypes.LowPulse,
                f8400Number = 0,
                f8400Duration = 0
            };
            return captureMessage;
        }

        /// <summary>
        /// Defers to the base class and adds no disposal of its own.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        /// <summary>
        /// Overrides DisposableObject.DisposeOfUnmanagedObjects()
        /// </summary>
        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }
        #endregion
    }
}
