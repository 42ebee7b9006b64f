using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.ResourceDisposal;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using static Fenmerex.WP.Common.Services.Libraries.PulseCapture.PulseCaptureSetup;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Messages;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Base for the comms helpers. It owns one interface board port, requested at construction, and
    /// tracks whether a tacho session is open and whether it was opened for writing. The stop path
    /// relies on those two flags.
    /// </summary>
    public abstract partial class ModelCommsHelperBase : CommsDisposableObject, IModelCommsHelperBase
    {
        public const int PulseCaptureMessageLength = 51;
        public const byte WFactorBuzzerCount = 1;
        public const byte WFactorBuzzerDuration = 20;

        protected IKLineMessageRoutines myKlineMessageRoutines;
        protected IKLineFingerprint myFingerprint;
        protected IInterfaceComms myInterfaceComms;
        protected bool myCommsOpen;
        protected bool myCommsOpenForWriting;

        private const byte Digital_RDI_Response = 0x6E;
        private const byte Analogue_RDI_Response = 0x7B;
        private ITachoDataProvider myTachoProvider;

        /// <summary>
        /// All three collaborators are required, and a null one throws before any port is
        /// requested. The port request comes last, so a failed argument check never allocates one.
        /// </summary>
        public ModelCommsHelperBase(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
        {
            Trace.WriteLine(this.GetType().Name + " base ctor entered.");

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
            // The port is obtained from the allocation manager with this instance as the owner. It
            // may be null, and InitiateComms checks for that.
            myInterfaceComms = CommsAllocationManager.RequestComPort(this);
        }

        #region Events

        /// <summary>
        /// OnCommsStarted fired when the comms start process 
        ///  sucessfully completes.
        /// </summary>
        public event EventHandler<CommsEventArgs> CommsStarted;

        /// <summary>
        /// Handlers run synchronously on the caller's thread.
        /// </summary>
        private void OnCommsStarted(CommsEventArgs e)
        {
            /* raise the event if any listeners are attached */
            if (CommsStarted != null)
            {
                CommsStarted(this, e);
            }
        }

        /// <summary>
        /// OnCommsStopped fired when the comms stop process 
        ///  sucessfully completes. NOTE -> May not be necessary.
        /// </summary>
        public event EventHandler<CommsEventArgs> CommsStopped;

        private void OnCommsStopped(CommsEventArgs e)
        {
            /* raise the event if any listeners are attached */
            if (CommsStopped != null)
            {
                CommsStopped(this, e);
            }
        }

        #endregion // Events

        #region Public Properties

        /// <summary>
        /// Gets or sets MyInterfaceComms.
        /// This is my reference to the
        ///  mk3 resource manager (poorly named (given the time limits)
        ///  for what it does).
        /// </summary>
        public IInterfaceComms MyInterfaceComms
        {
            get { return myInterfaceComms; }
            set { myInterfaceComms = value; }
        }

        /// <summary>
        /// Gets the pulse source to use for pulse capture.
        /// </summary>
        public PulseCapturePulseSource MyPulseCaptureSource
        {
            // The type is read from the database on every get, so the value follows any change of
            // the selected tacho. The First model captures on the alternate wheel speed input, and
            // all others use the calibration wheel speed input.
            get
            {
                if (myTachoProvider.GetTachoTypeFromDB().TachoId == EnumSupportedTachographModel.First)
                {
                    return PulseCapturePulseSource.pcpsAltWheelSpeed;
                }
                else
                {
                    return PulseCapturePulseSource.pcpsCalibWheelSpeed;
                }
            }
        }

        #endregion // Public Properties

        #region Public Header Functions

        /// <summary>
        /// Default implementation. This can be overridden. Can
        ///  be set to open for either writing or read only comms.
        ///  This is for further process functions and these would not work
        ///  with read-only comms.
        /// </summary>
        /// <param name="openForWriting">
        /// Indicates whether comms should be opened for writing.
        /// </param>
        /// <returns>
        /// Whether comms were successfully opened or not.
        /// </returns>
        public virtual bool InitiateComms(bool openForWriting = false)
        {
            // The write flag is stored before any comms attempt, so a failed open still leaves it
            // set. StopCommsResources only consults it while myCommsOpen is true.
            Trace.WriteLine(this.GetType().Name + ".InitiateComms() entered.");
            
            myCommsOpenForWriting = openForWriting;
            ITachoType tachoType = myTachoProvider.GetTachoTypeFromDB();

            /* The DS1319 does not follow the EGK100 event
             * sequence so 'kLine write' to the tacho happens
             * during DoInitiateCals. */
            /* Equally the TachoScan require a different
             * Initiate sequence. */
            if (tachoType.KLine && tachoType.TachoId != EnumSupportedTachographModel.Fourth)
            {
                if (myInterfaceComms == null)
                {
                    myCommsOpen = false;
                }
                else if (openForWriting)
                {
                    // This runs while myCommsOpen may still be true from an earlier open.
                    // StartTachoWriteAndIBComms then skips restarting K-line comms and goes
                    // straight to the session.
                    myCommsOpen = StartTachoWriteAndIBComms(tachoType);
                }
                else
                {
                    myCommsOpen = StartTachoReadAndOpenPulseOutput();
                }
            }
            else
            {
                /* this is just in case we want to be able to test
                 * the MVPM comms connection */
                if (myInterfaceComms != null)
                {
                    // If the port is null, myCommsOpen keeps its previous value rather than being
                    // set to false.
                    myCommsOpen = true;
                }
            }

            return myCommsOpen;
        }

        /// <summary>
        /// Default implementation. This can be overridden.
        /// </summary>
        /// <returns>
        /// The success or whether the comms connection
        /// was successfully stopped.
        /// </returns>
        public virtual bool StopCommsResources()
        {
            // Returns true when nothing was open, so repeated calls are harmless.
            bool commsClear = false;

            if (myCommsOpen)
            {
                // The open flag is cleared before the stop sequence runs. A failed stop still
                // leaves the helper marked as closed, and a second call will not retry the stop.
                myCommsOpen = false;

                ITachoType tachoType = myTachoProvider.GetTachoTypeFromDB();

                // This must use the same type test as InitiateComms, or a session started on one
                // path would be stopped on the other.
                if (tachoType.KLine && tachoType.TachoId != EnumSupportedTachographModel.Fourth)
                {
                    if (myCommsOpenForWriting)
                    {
                        commsClear = StopTachoWriteAndIBComms(tachoType);
                    }
                    else
                    {
                        commsClear = StopTachoReadAndIBComms(tachoType);
                    }
                }
                else
                {
                    commsClear = true;
                }
            }
            else
            {
                commsClear = true; // we're supposedly already clear.
            }

            return commsClear;
        }

        /// <summary>
        /// Processes the step by step action of
        ///  starting a KLine programming session.
        /// </summary>
        /// <returns>
        /// EnumErrorCode indicating success or fail.
        /// </returns>
        public EnumErrorCode StartKlineProgrammingSession()
        {
            EnumErrorCode success = EnumErrorCode.SUCCESS;
            // The arguments 2 and true match those used in StartTachoWriteAndIBComms. The 20 ms
            // wait gives the board a gap before the next request.
            responseMesssage writeMsg = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 2, true);
            myInterfaceComms.Wait(20);

            if (writeMsg.status == false)
            {
                success = myKlineMessageRoutines.DetermineKlineResponseError(writeMsg, true);
            }
            else
            {
                // The write flag is set only on success. On failure it keeps whatever value it
                // had.
                myCommsOpenForWriting = true; /* we can now write to the tacho */
            }

            return success;
        }

        /// <summary>
        /// Processes the step by step action of
        ///  writing the Kline fingerprint.
        /// </summary>
        /// <returns>
        /// EnumErrorCode indicating success or fail.
        /// </returns>
        public EnumErrorCode WriteKlineFingerprint(ITachoType tachoType)
        {
            EnumErrorCode success = EnumErrorCode.SUCCESS;

            responseMesssage writeMsg = myKlineMessageRoutines.WriteFingerPrint(
                myInterfaceComms,
                tachoType.TachoNameId,
                myFingerprint);

            // The fingerprint identifies the programming workshop to the tacho. The call needs an
            // open programming session, so it follows StartKlineProgrammingSession or
            // StartTachoWriteAndIBComms.
            myInterfaceComms.Wait(20);

            if (writeMsg.status == false)
            {
                success = myKlineMessageRoutines.DetermineKlineResponseError(writeMsg, true);
            }

            return success;
        }

        /// <summary>
        /// Starts all the comms necessary for a tacho read process
        /// </summary>
        /// <returns>
        /// True or False.
        /// </returns>
        public bool StartTachoReadAndOpenPulseOutput()
        {
            // Read-only open: the board's K-line I/O is put into pulse capture mode in the same
            // call.
            return myKlineMessageRoutines.InitiateComms(myInterfaceComms, KlineIoControlTypes.PulseCaptureMode).status;
        }

        /// <summary>
        /// Starts all the comms necessary for a tacho write process
        /// </summary>
        /// <returns>
        /// True or False.
        /// </returns>
        public bool StartTachoWriteAndIBComms(ITachoType tachoType)
        {
            responseMesssage commsSuccess = new responseMesssage();

            /* open full comms and start keep alive */
            if (myCommsOpen == false)
            {
                // 6000 is passed to StartKlineComms only when the link is not already open. An
                // open link is reused, and the result is marked successful without sending
                // anything.
                commsSuccess = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
                myInterfaceComms.Wait(20);
            }
            else
            {
                commsSuccess.status = true;
            }

            /* if 'kLine start' succeeded try to start a programming session */
            if (commsSuccess.status == true)
            {
                commsSuccess = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 2, true);
                myInterfaceComms.Wait(20);

                /* if 'kLine start programming session' succeed, try to start the security process */
                if (commsSuccess.status == true)
                {
                    // The security process is called with an empty string as its last argument.
                    commsSuccess = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, tachoType.TachoNameId, "");
                    myInterfaceComms.Wait(20);

                    /* if securityprocess succeeds, try to write the fingerprint to tacho */
                    if (commsSuccess.status == true)
                    {
                        commsSuccess = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, tachoType.TachoNameId, myFingerprint);
                        myInterfaceComms.Wait(20);

                        /* if all this manages to succeed start the TesterPresent keepalive */
                        if (commsSuccess.status == true)
                        {
                            myKlineMessageRoutines.StartTesterPresent(myInterfaceComms, KLineMessageRoutines.Test.ReadTest);
                            myInterfaceComms.Wait(50);
                        }
                    }
                }
            }

            return commsSuccess.status;
        }

        /// <summary>
        /// Stops all the Comms resources required for a
        ///  successful tacho read process.
        /// </summary>
        /// <returns>
        /// True or False.
        /// </returns>
        public bool StopTachoReadAndIBComms(ITachoType tachoType)
        {
            // The read and write stop routines differ. The caller must pick the one matching how
            // comms were opened, which StopCommsResources does from myCommsOpenForWriting.
            return myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms, tachoType.TachoNameId, true).status;
        }

        /// <summary>
        /// Stops all the Comms resources required for a
        ///  successful tacho write process.
        /// </summary>
        /// <returns>
        /// True or False.
        /// </returns>
        public bool StopTachoWriteAndIBComms(ITachoType tachoType)
        {
            // Stops comms from the write state. This is the counterpart of
            // StartTachoWriteAndIBComms.
            return myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms, tachoType.TachoNameId).status;
        }

        /// <summary>
        /// Gets the VIN from the Tacho.
        /// </summary>
        public string GetVINFromTachograph(ITachoType tachoType)
        {
            // Any failure while reading the VIN shuts comms down before the exception is rethrown,
            // so callers must reopen comms before retrying.
            string vin;

            try
            {
                var Annex1bParams = new FormatDisplayAnnex1bParameters();
                vin = Annex1bParams.FormatVin(myInterfaceComms, tachoType.TachoNameId);
            }
            catch (Exception)
            {
                StopCommsResources();
                throw;
            }

            return vin;
        }

        /// <summary>
        /// Gets the Common Unit serial number from the tacho. Uses
        ///  the digital or analogue method.
        /// </summary>
        /// <param name="tachoType">The Tacho type.</param>
        public string GetECUSerialNumberFromTachograph(ITachoType tachoType)
        {
            // Digital units are read by the common-unit digital identifier. Analogue units are
            // read by the manufacturer common-unit identifier with a model-dependent text offset.
            if(tachoType.IsDigital)
            {
                return GetDigitalECUSerialNumber(tachoType);
            }
            else
            return GetAnalogECUSerialNumber(tachoType);
        }

        /// <summary>
        /// Gets the Tacho's existing wFactor
        /// </summary>
        public int GetExistingWFactorFromTachograph(ITachoType tachoType)
        {
            // On failure comms are stopped before the exception leaves, as in
            // GetVINFromTachograph. This catch rethrows with throw ex, so the stack trace restarts
            // at this method.
            int wFactor = 0;

            try
            {
                var Annex1bParams = new FormatDisplayAnnex1bParameters();
                wFactor = Annex1bParams.FormatWfactor(myInterfaceComms, tachoType.TachoNameId);
            }
            catch (Exception ex)
            {
                StopCommsResources();
                throw ex;
            }

            return wFactor;
        }

        /// <summary>
        /// A common method that sends an Annex1B key value
        ///  to the tacho. This may be converted for use by
        ///  all type tachos.
        /// </summary>
        public bool SendWFactorToTachograph(ITachoType tachoType, int wFactor)
        {
            Trace.WriteLine(this.GetType().Name + ".SendWFactorToTachograph() entered.");

            // The range check is inclusive at both ends, uses the limits held by the tacho type,
            // and runs before any model branch. An out-of-range value therefore never reaches the
            // device.
            if (wFactor < tachoType.WFactorMin || wFactor > tachoType.WFactorMax)
            {
                throw new SyleliaException("Calculated W Factor out of range", EnumErrorCode.B_OUT_OF_RANGE,
                    new SyleliaAppExtendedExceptionInfo()
                        { TachoType = tachoType.TachoId, SupportingData = ("wFactor = " + wFactor) });
            }

            // Fourth is not written over Annex 1B. Its full read-modify parameter set is read
            // back, only the W factor entry is changed, and the whole set is saved, so every other
            // parameter is written back unchanged.
            if (tachoType.TachoId == EnumSupportedTachographModel.Fourth)
            {
                var readMod = new ReadModifyM1N1DataProvider(myInterfaceComms, IoC.Get<Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider>());
                var readModList = readMod.GetAllReadModifyParameters();

                ReadModify readModItem = ReadModify.Utility.ExtractParameter(readModList, ReadModifyParameterType.F_TACHO_MK2_WFACTOR);
                // The invariant culture keeps the text free of group separators or other
                // culture-specific forms.
                readModItem.Value = wFactor.ToString(CultureInfo.InvariantCulture );

                return readMod.SaveAllReadModifyParameters(readModList);
            }
            else
            {
                byte tachoRdiResponse = 0;

                // Only radio-style units accept the Annex 1B write. Digital and analogue units
                // expect different response bytes, chosen here and passed to the formatter.
                if (tachoType.IsDigital && tachoType.IsRadioStyle)
                {
                    tachoRdiResponse = Digital_RDI_Response;
                }
                else if (tachoType.IsAnalogue && tachoType.IsRadioStyle)
                {
                    tachoRdiResponse = Analogue_RDI_Response;
                }
                else
                {
                    throw new SyleliaCommunicationException("Attempting to write to a tachograph which cannot be written to.",
                        EnumErrorCode.UNKNOWN_ERROR, new SyleliaAppExtendedExceptionInfo() { TachoType = tachoType.TachoId });
                }

                var sendAnnex1b = new FormatSendAnnex1bParameters();
                Trace.WriteLine("Pre parameters.FormatWfactor() - ie. format then kLine write to tacho.");
                // The cast to ushort is exact because the range check has already passed. This
                // assumes WFactorMax stays within 65535.
                bool success = sendAnnex1b.FormatWfactor(myInterfaceComms, (ushort)wFactor, tachoType.TachoNameId, tachoRdiResponse);
                Trace.WriteLine("Post parameters.FormatWfactor() - ie. format then kLine write to tacho.");

                return success;
            }
        }

        /// <summary>
        /// A common method that sends an Annex1B key value
        ///  to the tacho. This could be converted for use by
        ///  all type tachos.
        /// </summary>
        public bool SendKFactorToTachograph(ITachoType tachoType, int kFactor)
        {
            byte tachoRdiResponse = 0x00;
            bool success = false;

            // The range check is inclusive and uses the type's limits, as for W.
            if (kFactor < tachoType.KFactorMin || kFactor > tachoType.KFactorMax)
            {
                throw new SyleliaException("Calculated K Factor out of range", EnumErrorCode.B_OUT_OF_RANGE,
                    new SyleliaAppExtendedExceptionInfo()
                       {
                           TachoType = tachoType.TachoId,
                           SupportingData = ("kFactor = " + kFactor)
                       });
            }

            // Radio-style units take the K factor over Annex 1B. Non radio-style units are handled
            // by a model-specific read-modify provider, and only First and Seventh are supported
            // on that path.
            if(tachoType.IsRadioStyle)
            {
                if (tachoType.IsDigital)
                {
                    tachoRdiResponse = Digital_RDI_Response;
                }
                else if (tachoType.IsRadioStyle && !tachoType.IsDigital)
                {
                    tachoRdiResponse = Analogue_RDI_Response;
                }
                else
                {
                    throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
                }

                var sendAnnex1b = new FormatSendAnnex1bParameters();
                success = sendAnnex1b.FormatKfactor(myInterfaceComms, (ushort)kFactor, tachoType.TachoNameId,
                    tachoRdiResponse);
            }
            else
            {
                IReadModifyDataProvider readModProvider = null;

                if (tachoType.TachoId == EnumSupportedTachographModel.First)
                {
                    readModProvider = new ReadModifyEgk100DataProvider(tachoType, myInterfaceComms);
                }
                else if (tachoType.TachoId == EnumSupportedTachographModel.Seventh)
                {
                    readModProvider = new ReadModifyK1319DataProvider(tachoType, myInterfaceComms);
                }
                else
                {
                    throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
                }

                List<ReadModify> readModList = readModProvider.GetAllReadModifyParameters();

                // Set the K factor item. The save is done collectively
                // afterwards by readModProvider.SaveAllReadModifyParameters().
                foreach (var readModItem in readModList)
                {
                    if (readModItem.Type == ReadModifyParameterType.Kfactor)
                    {
                        // This uses the current culture, unlike the invariant culture used for the
                        // W factor.
                        readModItem.Value = kFactor.ToString();
                    }
                }

                success = readModProvider.SaveAllReadModifyParameters(readModList);
            }

            return success;
        }

        /// <summary>
        /// A common method that sends an Annex1B key value
        ///  to the tacho. This may be converted for use by
        ///  all type tachos.
        /// </summary>
        public bool SendLFactorToTachograph(ITachoType tachoType, ushort lFactor)
        {
            if (lFactor < tachoType.LFactorMin || lFactor > tachoType.LFactorMax)
            {
                throw new SyleliaException("Calculated L Factor out of range", EnumErrorCode.B_OUT_OF_RANGE,
                    new SyleliaAppExtendedExceptionInfo()
                    {
                        TachoType = tachoType.TachoId,
                        SupportingData = ("lFactor = " + lFactor)
                    });
            }

            byte tachoRdiResponse = 0x00;

            // Unlike W and K, any digital unit passes here whether radio-style or not. Only non
            // radio-style analogue units are refused.
            if (tachoType.IsDigital)
            {
                tachoRdiResponse = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && !tachoType.IsDigital)
            {
                tachoRdiResponse = Analogue_RDI_Response;
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }

            var sendAnnex1b = new FormatSendAnnex1bParameters();
            return sendAnnex1b.FormatLFactor(myInterfaceComms, lFactor, tachoType.TachoNameId, tachoRdiResponse);
        }

        /// <summary>
        /// A common method that sends an Annex1B key value
        ///  to the tacho. This may be converted for use by
        ///  all type tachos.
        /// </summary>
        public bool SendPulsesPerRevToTachograph(ITachoType tachoType, int pulsesPerRev)
        {
            // The argument is an int, so it is checked against the ushort range before the cast
            // below. For example, 70000 throws instead of wrapping to 4464.
            if (pulsesPerRev < 0 || pulsesPerRev > ushort.MaxValue)
            {
                throw new ArgumentOutOfRangeException("Pulses Per Rev");
            }

            byte tachoRdiResponse = 0x00;

            if (tachoType.IsDigital)
            {
                tachoRdiResponse = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && tachoType.IsAnalogue)
            {
                tachoRdiResponse = Analogue_RDI_Response;
            }
            else
            {
                throw new SyleliaCommunicationException("Attempting to write to a tachograph which cannot be written to.",
                    EnumErrorCode.UNKNOWN_ERROR, new SyleliaAppExtendedExceptionInfo() { TachoType = tachoType.TachoId });
            }

            var sendAnnex1b = new FormatSendAnnex1bParameters();
            return sendAnnex1b.FormatPpr(myInterfaceComms, (ushort)pulsesPerRev, tachoType.TachoNameId, tachoRdiResponse);
        }

        /// <summary>
        /// A common method that sends an Annex1B key value
        ///  to the tacho. This may be converted for use by
        ///  all type tachos.
        /// </summary>
        public bool SendServiceDelayToTachograph(ITachoType tachoType, byte serviceDelay)
        {
            bool success = false;

            byte convertedDelay = 0x00;

            // Only the Thirteenth and Second models take a service delay, and both always use the
            // analogue response byte.
            if (tachoType.TachoId == EnumSupportedTachographModel.Thirteenth ||
                tachoType.TachoId == EnumSupportedTachographModel.Second)
            {
                // The delay is sent offset by 125, keeping the low byte. For example, 10 is sent
                // as 135, while 200 becomes 325, and 325 & 0xFF sends 69.
                short tempDelay = Convert.ToInt16(serviceDelay);

                tempDelay += 125;

                convertedDelay = (byte) (tempDelay & 0xFF);

                var sendServiceAndSettings = new FormatSendSettingsAndServiceParameters();
                success = sendServiceAndSettings.FormatServiceDelay(myInterfaceComms, tachoType.TachoNameId,
                    convertedDelay, Analogue_RDI_Response);
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }

            return success;
        }

        /// <summary>
        /// A common method that sends an Annex1B key value
        ///  to the tacho. This may be converted for use by
        ///  all type tachos.
        /// </summary>
        public bool SendNextCalibDateToTachograph(ITachoType tachoType, string nextCalibDate)
        {
            byte tachoRdiResponse = 0x00;

            // The response byte is chosen as in SendLFactorToTachograph. The date string is passed
            // through as given, and its format is left to the formatter.
            if (tachoType.IsDigital)
            {
                tachoRdiResponse = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && !tachoType.IsDigital)
            {
                tachoRdiResponse = Analogue_RDI_Response;
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }

            var sendAnnex1b = new FormatSendAnnex1bParameters();
            bool success = sendAnnex1b.FormatNextCalDate(myInterfaceComms, nextCalibDate, tachoType.TachoNameId,
                tachoRdiResponse);

            return success;
        }

        /// <summary>
        /// A common method that sends an Annex1B key value
        ///  to the tacho. This may be converted for use by
        ///  all type tachos.
        /// </summary>
        public bool SendTimeDateToTachograph(ITachoType tachoType, string timeDate)
        {
            byte tachoRdiResponse = 0x00;

            // The response byte is chosen as in SendLFactorToTachograph. The time and date string
            // is passed through unchanged.
            if (tachoType.IsDigital)
            {
                tachoRdiResponse = Digital_RDI_Response;
            }
            else if (tachoType.IsRadioStyle && !tachoType.IsDigital)
            {
                tachoRdiResponse = Analogue_RDI_Response;
            }
            else
            {
                throw new InvalidOperationException("Attempting to write to a tachograph which cannot be written to.");
            }

            var sendAnnex1b = new FormatSendAnnex1bParameters();
            return sendAnnex1b.FormatTimeDate(myInterfaceComms, timeDate, tachoType.TachoNameId, tachoRdiResponse);
        }

        /// <summary>
        /// Sends the frequency adjustment to the interface
        ///  board and waits for its acknowledgement.
        /// </summary>
        public bool SendFrequencyAdjustmentToRenesas(byte frequencyAdjustment)
        {
            // The payload is two bytes, and only the first carries the adjustment. The second is
            // always zero.
            byte[] messageData = new byte[2];
            messageData[0] = frequencyAdjustment;
            myInterfaceComms.SendMessage(MessageTypes.SetClockFreqRequestMessage, messageData.Length, messageData);

            // WaitForResponse returning true is treated throughout this class as no
            // acknowledgement within the timeout, hence the negation. True here means the board
            // acknowledged within 3 s.
            return (!myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 3000));
        }

        #endregion // Public Header Functions

        #region Protected Functions

        /// <summary>
        /// Polls every 10 ms until a pulse capture message arrives, the timeout expires, or
        /// cancellation is requested, so the first look happens after at least 10 ms. timedOut is
        /// only ever set to true here, so the caller must pass it in as false.
        /// </summary>
        protected byte[] WaitForPulseCaptureWithTimeout(bool consumeMessage, ushort timeout, ref bool timedOut, CancellationToken token)
        {
            Stopwatch stopWatch = new Stopwatch();
            stopWatch.Start();

            byte[] generatedPulses;

            do
            {
                System.Threading.Thread.Sleep(10);
                if (token.IsCancellationRequested == false)
                {
                    // The data is read before the type test in the loop condition. The array
                    // returned is the one read in the iteration whose test ended the loop.
                    generatedPulses = myInterfaceComms.ReceivedData;
                }
                else
                {
                    // On cancellation a one-byte empty array is returned. Callers must not assume
                    // PulseCaptureMessageLength bytes.
                    generatedPulses = new byte[1];
                }
            } while ((myInterfaceComms.ReceivedMessageType != MessageTypes.PulseCaptureMessage) &&
                    (stopWatch.ElapsedMilliseconds < timeout) &&
                    (token.IsCancellationRequested == false));

            stopWatch.Stop();
            if (token.IsCancellationRequested == false)
            {
                /* If we didn't receive required message and the
                 * timeout passed out of the while loop, check
                 * whether actual timeout was exceeded. */
                if (stopWatch.ElapsedMilliseconds >= timeout)
                {
                    /* Communication problem so flag the
                     * timeout to the caller. */
                    timedOut = true;
                }
                else
                {
                    /* Consume the mssage so we know we've received it
                     * and are not still listening for it. */
                    if (consumeMessage)
                    {
                        // Resetting the type marks the message as handled, so the next wait does
                        // not return the same stale data at once.
                        myInterfaceComms.ReceivedMessageType = MessageTypes.ReservedNoMessage;
                    }
                }
            }

            return generatedPulses;
        }

        /// <summary>
        /// This variant has no timeout. It returns only on a pulse capture message or cancellation,
        /// so a silent board blocks the caller until the token is cancelled.
        /// </summary>
        protected byte[] WaitForPulseCapture(bool consumeMessage, CancellationToken token)
        {
            byte[] generatedPulses = new byte[1];

            do
            {
                System.Threading.Thread.Sleep(10);

                if (token.IsCancellationRequested == false)
                {
                    generatedPulses = myInterfaceComms.ReceivedData;
                }
                else
                {
                    generatedPulses = new byte[1];
                }
            } while ((myInterfaceComms.ReceivedMessageType != MessageTypes.PulseCaptureMessage) &&
                    (token.IsCancellationRequested == false));

            if (!token.IsCancellationRequested)
            {
                if (consumeMessage)
                {
                    myInterfaceComms.ReceivedMessageType = MessageTypes.ReservedNoMessage;
                }
            }

            return generatedPulses;
        }

        /// <summary>
        /// Sends the all-stop capture setup up to three times, waiting 1 s, 2 s, then 4 s for an
        /// acknowledgement. It stops retrying at the first acknowledgement. Failures are published
        /// on the event aggregator rather than thrown to the caller.
        /// </summary>
        protected virtual void CleanUpPulseCaptureAndIB()
        {
            Trace.WriteLine("[ModelCommsHelperBase][CleanUpPulseCaptureAndIB]");

            // Without a serial port nothing can be sent, so the cleanup is skipped and only
            // traced.
            if (myInterfaceComms.SerialPortIsNull == false)
            {
                try
                {
                    // Stop the Pulse Capture from running.
                    PulseCaptureMessage stopAllGenerationMessage = CreatePulseCaptureMessageAllStop();

                    /* It's been observed that the first, sometimes even
                     * the second messgae is dropped */
                    myInterfaceComms.SendMessage(MessageTypes.PulseCaptureMessage, PulseCaptureMessageLength,
                        stopAllGenerationMessage);

                    if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 1000, "Clean Up Pulse Capture"))
                    {
                        myInterfaceComms.SendMessage(MessageTypes.PulseCaptureMessage, PulseCaptureMessageLength,
                            stopAllGenerationMessage);

                        if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 2000, "Clean Up Pulse Capture"))
                        {
                            myInterfaceComms.SendMessage(MessageTypes.PulseCaptureMessage, PulseCaptureMessageLength,
                                stopAllGenerationMessage);

                            // If we still don't get a respons its a dead comport.
                            if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 4000, "Clean Up Pulse Capture"))
                            {
                                /* Communication problem so throw the
                                 * exception to be caught in Thread function. */
                                throw new SyleliaCommunicationException(
                                    "No response to stop pulse capture message",
                                    EnumErrorCode.PULSE_CAPTURE_RESPONSE_ERROR,
                                    new SyleliaAppExtendedExceptionInfo());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Tell the background thread that caused this that we encountered an error.
                    EA.Publish(new ThreadingExceptionMessage(this, ex));
                }
            }
            else
            {
                Trace.WriteLine(this.GetType().Name + ".CleanUpPulseCaptureAndIB() : com port is null, no clean up possible.");
            }
        }

        /// <summary>
        /// Generation is stopped before capture, with the same 1 s, 2 s, 4 s retry pattern for
        /// each. A generation failure throws, and the capture stop is then skipped.
        /// </summary>
        protected void CleanUpPulseCaptureGenerateAndIB()
        {
            if (myInterfaceComms.SerialPortIsNull == false)
            {
                try
                {
                    byte[] payLoad;

                    /* Stop the Pulse Generation before attempting
                     * to stop the Pulse Capture */
                    payLoad = new byte[4];
                    myInterfaceComms.SendMessage(MessageTypes.PulseGenerationCommandMessage, 4, payLoad);

                    if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 1000, "Clean Up Pulse Generation"))
                    {
                        myInterfaceComms.SendMessage(MessageTypes.PulseGenerationCommandMessage, 4, payLoad);

                        if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 2000, "Clean Up Pulse Generation"))
                        {
                            myInterfaceComms.SendMessage(MessageTypes.PulseGenerationCommandMessage, 4, payLoad);

                            // If we still don't get a respons its a dead comport.
                            if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 4000, "Clean Up Pulse Generation"))
                            {
                                /* Communication problem so throw the
                                 * exception to be caught in Thread function. */
                                throw new SyleliaCommunicationException(
                                    "No response to stop pulse gen message",
                                    EnumErrorCode.PULSE_CAPTURE_RESPONSE_ERROR,
                                    new SyleliaAppExtendedExceptionInfo());
                            }
                        }
                    }


                    // Stop the Pulse Capture from running.
                    PulseCaptureMessage stopAllGenerationMessage = CreatePulseCaptureMessageAllStop();

                    /* It's been observed that the first, sometimes even
                     * the second messgae is dropped */
                    myInterfaceComms.SendMessage(MessageTypes.PulseCaptureMessage, PulseCaptureMessageLength,
                        stopAllGenerationMessage);

                    if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 1000, "Clean Up Pulse Capture"))
                    {
                        myInterfaceComms.SendMessage(MessageTypes.PulseCaptureMessage, PulseCaptureMessageLength,
                            stopAllGenerationMessage);

                        if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 2000, "Clean Up Pulse Capture"))
                        {
                            myInterfaceComms.SendMessage(MessageTypes.PulseCaptureMessage, PulseCaptureMessageLength,
                                stopAllGenerationMessage);

                            // If we still don't get a respons its a dead comport.
                            if (myInterfaceComms.WaitForResponse(MessageTypes.AckMessage, 4000, "Clean Up Pulse Capture"))
                            {
                                /* Communication problem so throw the
                                 * exception to be caught in Thread function. */
                                throw new SyleliaCommunicationException(
                                    "No response to stop pulse capture message",
                                    EnumErrorCode.PULSE_CAPTURE_RESPONSE_ERROR,
                                    new SyleliaAppExtendedExceptionInfo());
                            }
                        }
                    }
                }
                catch (Exception ex)
                {
                    // Tell the background thread that caused this that we encountered an error.
                    EA.Publish(new ThreadingExceptionMessage(this, ex));
                }
            }
            else
            {
                // The trace text names CleanUpPulseCaptureAndIB although it is written from this
                // method.
                Trace.WriteLine(this.GetType().Name + ".CleanUpPulseCaptureAndIB() : com port is null, no clean up possible.");
            }
        }

        #endregion // Protected Functions

        #region Private Functions

        /// <summary>
        /// Does the generic digital ECU ser num read routine.
        /// </summary>
        private string GetDigitalECUSerialNumber(ITachoType tachoType)
        {
            string serialNumber;

            // The digital read is keyed only by the common-unit identifier, without the tacho
            // name.
            responseMesssage response = myKlineMessageRoutines.ReadData(myInterfaceComms, KlineDigitalRDITypes.CommonUnit);

            if (response.status)
            {
                //if smartach, convert to int from bin and from bin to string
                if (tachoType.TachoNameId == "Smartach")
                {
                    serialNumber = System.Convert.ToString(((response.receivedData[7] << 8) + response.receivedData[8] +
                        (response.receivedData[9] << 24) + (response.receivedData[10] << 16) +
                        (response.receivedData[11] << 8) + response.receivedData[12]));
                }
                else
                {
                    serialNumber = myKlineMessageRoutines.ConvertToAscii(response.receivedData, 7);
                }
            }
            else
            {
                EnumErrorCode err = myKlineMessageRoutines.DetermineKlineResponseError(response, true);

                throw new SyleliaCommunicationException("GetDigitalECUSerialNumber", err,
                    new SyleliaAppExtendedExceptionInfo() { TachoType = tachoType.TachoId });
            }

            return serialNumber;
        }

        /// <summary>
        /// Does the generic Analogue ECU ser num read routine.
        /// </summary>
        private string GetAnalogECUSerialNumber(ITachoType tachoType)
        {
            /* Read the ECU serial number from Tachograph */
            string serialNumber;
            responseMesssage response;
            EnumErrorCode err;

            // Both branches send the same request. The 2400 and 2200 models place the ASCII serial
            // from offset 7, and all others from offset 6.
            if (tachoType.TachoNameId == "2400" || tachoType.TachoNameId == "2200")
            {
                response = myKlineMessageRoutines.ReadData(myInterfaceComms, tachoType.TachoNameId, KlineRDITypes.ManufactureCommonUnit, false);

                if (response.status)
                {
                    serialNumber = myKlineMessageRoutines.ConvertToAscii(response.receivedData, 7);
                }
                else
                {
                    err = myKlineMessageRoutines.DetermineKlineResponseError(response, true);

                    throw new SyleliaCommunicationException("GetAnalogECUSerialNumber", err,
                        new SyleliaAppExtendedExceptionInfo() { TachoType = tachoType.TachoId });
                }
            }
            else
            {
                response = myKlineMessageRoutines.ReadData(myInterfaceComms, tachoType.TachoNameId, KlineRDITypes.ManufactureCommonUnit, false);

                if (response.status)
                {
                    serialNumber = myKlineMessageRoutines.ConvertToAscii(response.receivedData, 6);
                }
                else
                {
                    err = myKlineMessageRoutines.DetermineKlineResponseError(response, true);

                    throw new SyleliaCommunicationException("GetAnalogECUSerialNumber", err,
                        new SyleliaAppExtendedExceptionInfo() { TachoType = tachoType.TachoId });
                }
            }

            return serialNumber;
        }

        /// <summary>
        /// Creates a pulse capture message that clears all pulse capture setup.
        /// </summary>
        internal static PulseCaptureMessage CreatePulseCaptureMessageAllStop()
        {
            var pulseCaptureAllStopSetup = new PulseCaptureMessage();

            pulseCaptureAllStopSetup.interval = 0;
            pulseCaptureAllStopSetup.wFactorStart = PulseCaptureStartTypes.pcstNoEvent;
            pulseCaptureAllStopSetup.wFactorOnPulse = (byte)PulseCaptureOnPulseTypes.pcopFirstPulse;
            pulseCaptureAllStopSetup.wFactorNumber = 0;
            pulseCaptureAllStopSetup.wFactorDuration = 0;
            pulseCaptureAllStopSetup.wFactorBuzzer = 0;
            pulseCaptureAllStopSetup.wFactorBuzzerDuration = 0;
            pulseCaptureAllStopSetup.wSource = PulseCapturePulseSource.pcpsCalibWheelSpeed;
            pulseCaptureAllStopSetup.rollerFactor1Start = PulseCaptureStartTypes.pcstNoEvent;
            pulseCaptureAllStopSetup.rollerFactor1Number = 0;
            pulseCaptureAllStopSetup.rollerFactor1Duration = 0;
            pulseCaptureAllStopSetup.rollerFactor2Start = PulseCaptureStartTypes.pcstNoEvent;
            pulseCaptureAllStopSetup.rollerFactor2Number = 0;
            pulseCaptureAllStopSetup.rollerFactor2Duration = 0;
            pulseCaptureAllStopSetup.lFactor1Start = PulseCaptureStartTypes.pcstNoEvent;
            pulseCaptureAllStopSetup.lFactor1OnPulse = PulseCaptureOnPulseTypes.pcopFirstPulse;
            pulseCaptureAllStopSetup.lFactor1Number = 0;
            pulseCaptureAllStopSetup.lFactor1Duration = 0;
            pulseCaptureAllStopSetup.lFactor1Buzzer = 0;
            pulseCaptureAllStopSetup.lFactor1BuzzerDuration = 0;
            pulseCaptureAllStopSetup.lFactor2Start = PulseCaptureStartTypes.pcstNoEvent;
            pulseCaptureAllStopSetup.lFactor2OnPulse = PulseCaptureOnPulseTypes.pcopFirstPulse;
            pulseCaptureAllStopSetup.lFactor2Number = 0;
            pulseCaptureAllStopSetup.lFactor2Duration = 0;
            pulseCaptureAllStopSetup.lFactor2Buzzer = 0;
            pulseCaptureAllStopSetup.lFactor2BuzzerDuration = 0;
            pulseCaptureAllStopSetup.f8400Start = PulseCaptureStartTypes.pcstNoEvent;
            pulseCaptureAllStopSetup.rollerDebounce = PulseCaptureDebounce.pcd25ms;
            pulseCaptureAllStopSetup.f8400OnPulse = PulseCaptureOnPulseTypes.pcopFirstPulse;
            pulseCaptureAllStopSetup.f8400Number = 0;
            pulseCaptureAllStopSetup.f8400Duration = 0;

            return pulseCaptureAllStopSetup;
        }

        /// <summary>
        /// Creates a pulse capture payload that stops all pulse capture.
        /// </summary>
        internal static byte[] CreatePulseCaptureStopAllMessage()
        {
            byte[] payLoad = new byte[1];
            payLoad[0] = (byte)PulseCaptureModes.pCaptureStop;

            return payLoad;
        }

        #endregion // Private Functions

        #region IDisposable overrides

        /// <summary>
        /// Nothing extra is released here. The port and its return are handled by the base class.
        /// </summary>
        protected override void DisposeOfManagedObjects()
        {
            base.DisposeOfManagedObjects();
        }

        protected override void DisposeOfUnmanagedObjects()
        {
            base.DisposeOfUnmanagedObjects();
        }

        #endregion // IDisposable overrides
    }
}
