/*
 * Manages a K-Line link to a tachograph over an interface connection, writes configuration data to
 * it, and updates vehicle records through stored procedures run by the data provider base.
 * StartComms goes through the private OpenComms wrapper, which opens the link only when CommsState
 * is false. Opening sends start-comms and a session request, then security access and an optional
 * fingerprint for digital models, then starts tester-present. CloseComms stops tester-present,
 * switches session, stops comms and clears CommsState. The shared _kLine routines and the
 * CommsState flag tie these calls together: reads and writes expect an open link, and
 * WriteDataToTacho clears the flag on a communication failure.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.SE5000ConfigurationFileParser;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataProviders
{
    public class ConfigureTachoDataProvider: DataProviderBase, IConfigureTachoDataProvider
    {
        #region Attributes
        #region Private Attributes
        /// <summary>
        /// Pause, in milliseconds, that follows most K-Line requests in this class before the next
        /// one is sent.
        /// </summary>
        private const int DelayBetweenCommandsShort = 20; //20ms
        /// <summary>
        /// Shared by every K-Line call in this provider; the open and close sequences receive it by
        /// reference.
        /// </summary>
        private IKLineMessageRoutines _kLine = new KLineMessageRoutines();
        /// <summary>
        /// Passed to WriteFingerPrint when a digital tacho has been unlocked and fingerprinting was
        /// requested.
        /// </summary>
        private readonly IKLineFingerprint fingerprint;
        #endregion Private Attributes
        #endregion Attributes

        #region Public Attributes
        /// <summary>
        /// True only after the full open sequence has succeeded. It gates repeat opens and closes,
        /// and it is reset by CloseComms, by a failed open, and by a communication failure in
        /// WriteDataToTacho.
        /// </summary>
        internal bool CommsState;
        #endregion Public Attributes

        #region Methods
        #region Constructors
        /// <summary>
        /// Main Data Provider constructor
        /// </summary>
        /// <param name="fingerprint">the injected service that generates the finger print string</param>
        public ConfigureTachoDataProvider(IKLineFingerprint fingerprint, string server, string db) : base(server, db)
        {
            // A missing service fails here, at construction, rather than later during a
            // fingerprint write.
            this.fingerprint = fingerprint ?? throw new ArgumentNullException(nameof(fingerprint));
        }
        #endregion Constructors

        #region Public Methods
        /// <summary>
        /// Forwards to the private OpenComms, so a call made while CommsState is already true
        /// returns true without touching the link.
        /// </summary>
        public bool StartComms(IInterfaceComms interfaceComms, EnumSupportedTachographModel tacho, KlineMessageTypes sessionType, bool fingerPrint, int timeOut)
        {
            return OpenComms(interfaceComms, tacho, sessionType, fingerPrint, timeOut);
        }

        public bool CloseComms(IInterfaceComms interfaceComms)
        {
            var status = false;
            // When no link is marked open, nothing is sent and false is returned, so a second
            // close reports false instead of repeating the shutdown sequence.
            if (CommsState)
            {
                status = !CommsState || CloseComms(ref interfaceComms, ref _kLine);
            }
            
            return status;
        }
        #endregion Public Methods

        #region Private Methods
        /// <summary>
        /// The 10000 default applies only to direct callers; StartComms always passes its own
        /// timeout.
        /// </summary>
        private bool OpenComms(IInterfaceComms interfaceComms, EnumSupportedTachographModel tacho, KlineMessageTypes sessionType, bool fingerPrint, int timeOut = 10000)
        {
            var status = false;
            if (!CommsState)
            {
                // The ref arguments let the full sequence use this provider's shared _kLine field.
                // CommsState becomes true only when every step reports success.
                if (OpenComms(ref interfaceComms, tacho, ref _kLine, sessionType, fingerPrint, timeOut))
                {
                    CommsState = true;
                    status = true;
                }
                else
                {
                    CommsState = false;
                }
            }
            else
            {
                // When the link is already open, success is reported without re-running the
                // sequence, so this call's session type and fingerprint arguments are ignored.
                status = true;
            }
            return status;
        }

        public bool CloseComms(ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines)
        {
            // Tester-present is stopped before the session change and stop request are sent.
            kLineMessageRoutines.StopTesterPresent();
            interfaceComms.Wait(50);
            var response = kLineMessageRoutines.StartKlineSession(interfaceComms, 4, true);
            interfaceComms.Wait(DelayBetweenCommandsShort);

            // Stop comms is sent only if the session change was accepted; otherwise the failed
            // session response is the one returned.
            if (response.status)
            {
                response = kLineMessageRoutines.StopKlineComms(interfaceComms);
                interfaceComms.Wait(200);
            }

            // On failure the thread blocks for 5 seconds before returning. CommsState is cleared
            // whatever the result.
            if (!response.status)
            {
                Thread.Sleep(5000);
            }
            CommsState = false;
            return response.status;
        }

        /// <summary>
        /// Each step runs only if the previous response succeeded, and the last response obtained
        /// is returned. For example, a failed security access returns false and skips both the
        /// fingerprint and tester-present.
        /// </summary>
        public bool OpenComms(ref IInterfaceComms interfaceComms, EnumSupportedTachographModel tacho, ref IKLineMessageRoutines kLineMessageRoutines, KlineMessageTypes sessionType, bool fingerPrint, int timeout)
        {
            var response = kLineMessageRoutines.StartKlineComms(interfaceComms, timeout);
            interfaceComms.Wait(DelayBetweenCommandsShort);

            if (response.status)
            {
                response = kLineMessageRoutines.StartKlineSession(interfaceComms, (byte)sessionType, true);
                interfaceComms.Wait(DelayBetweenCommandsShort);

                if (response.status)
                {
                    // Only the three digital models get security access; other models go straight
                    // to tester-present after the session starts.
                    if ((tacho == EnumSupportedTachographModel.DigitalTacho) || (tacho == EnumSupportedTachographModel.Rev3Digital) || (tacho == EnumSupportedTachographModel.Rev4Digital))
                    {
                        response = kLineMessageRoutines.TachoDigitalSE5000CSSecurityAccess(interfaceComms);
                        interfaceComms.Wait(DelayBetweenCommandsShort);
                        // When a fingerprint is written, its result replaces the security-access
                        // result. The fingerprint is only written after a successful unlock.
                        if (fingerPrint && response.status)
                        {
                            // The name string written with the fingerprint depends on the model.
                            // Rev4Digital is the only model left for the final else branch.
                            if (tacho == EnumSupportedTachographModel.DigitalTacho)
                            {
                                response = kLineMessageRoutines.WriteFingerPrint(interfaceComms, "SE5000", fingerprint);
                            }
                            else if (tacho == EnumSupportedTachographModel.Rev3Digital)
                            {
                                response = kLineMessageRoutines.WriteFingerPrint(interfaceComms, "SE5000_Connekt", fingerprint);
                            }
                            else
                            {
                                response = kLineMessageRoutines.WriteFingerPrint(interfaceComms, "Smart_2", fingerprint);
                            }
                            interfaceComms.Wait(DelayBetweenCommandsShort);
                        }
                    }

                    // The result of starting tester-present is not checked, so the method's result
                    // comes from the step before it.
                    if (response.status)
                    {
                        kLineMessageRoutines.StartTesterPresent(interfaceComms, KLineMessageRoutines.Test.TestPresent);
                        interfaceComms.Wait(50);
                    }

                }
            }
            return response.status;
        }
        #endregion Private Methods

        #region Public Methods

        public bool IsTachoActivated(IInterfaceComms interfaceComms)
        {
            // Uses the shared _kLine, so the link must already have been opened through
            // StartComms.
            var response = _kLine.ReadData(interfaceComms, KlineDigitalRDITypes.VuEsvActivated);
            if (response.status)
            {
                // Bytes 5 and 6 of the reply must match the expected pair before byte 7 is read as
                // the flag. Any non-zero byte 7 gives true.
                if (response.receivedData[5] == (byte)0xFD && response.receivedData[6] == 0x14)
                    return Convert.ToBoolean(response.receivedData[7]);
            }
            // Reached on a failed read or on unexpected bytes. The raw reply is attached as
            // hyphen-separated hex.
            throw new SyleliaException("Could not read SRE VU Activated", EnumErrorCode.None, new SyleliaAppExtendedExceptionInfo { SupportingData = "response = " + BitConverter.ToString(response.receivedData) });
        }

        public bool WriteDataToTacho(IInterfaceComms interfaceComms, CancellationTokenSource cancellationToken, BlockData parameterData)
        {
            if (interfaceComms != null)
            {
                try
                {
                    // A cancelled token makes the method return false without sending anything.
                    if (!cancellationToken.IsCancellationRequested)
                    {
                        // The two RDI bytes form a big-endian identifier. For example, {0x01,
                        // 0x2A} gives 0x0100 + 0x2A = 0x012A.
                        var rdi = (ushort)(parameterData.RDI[0] << 8);
                        rdi += (ushort)(parameterData.RDI[1] & 0xFF);
                        return _kLine.WriteData(interfaceComms, (KlineDigitalRDITypes)rdi, parameterData.Data).status;
                    }
                }
                catch (SyleliaCommunicationException e)
                {
                    // Only a communication failure marks the link closed, so the next StartComms
                    // reopens it. Other errors leave CommsState as it is, and the exception is
                    // rethrown in both cases.
                    if (e.ErrorCode == EnumErrorCode.CommunicationFailure)
                    {
                        CommsState = false;
                    }

                    throw e;
                }
            }
            // Also reached when interfaceComms is null or the token was cancelled.
            return false;
        }

        /// <summary>
        /// Runs its own start-comms and session sequence with a 6000 ms timeout instead of using
        /// StartComms, and it never changes CommsState.
        /// </summary>
        public bool ResetDigitalTacho(IInterfaceComms interfaceComms, CancellationTokenSource cancellationToken, KlineMessageTypes resetType)
        {
            var result = false;
            var response = _kLine.StartKlineComms(interfaceComms, 6000);
            interfaceComms.Wait(DelayBetweenCommandsShort);

            // Cancellation is checked between steps but not after the reset request has been sent.
            if (response.status && !cancellationToken.IsCancellationRequested)
            {
                response = _kLine.StartKlineSession(interfaceComms, 2, true);
                interfaceComms.Wait(DelayBetweenCommandsShort);

                if (response.status && !cancellationToken.IsCancellationRequested)
                {
                    response = _kLine.EcuReset(interfaceComms, resetType);
                    interfaceComms.Wait(DelayBetweenCommandsShort);
                   
                    if (response.status)
                    {
                        result = true;
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Expects comms to be started already: only a session switch is sent before the print
        /// request.
        /// </summary>
        public bool PrintQUARIREX1381Ticket(IInterfaceComms interfaceComms, CancellationTokenSource cancellationToken)
        {
            var result = false;
            var response = _kLine.StartKlineSession(interfaceComms, 3, true);
            interfaceComms.Wait(DelayBetweenCommandsShort);

            if (response.status && !cancellationToken.IsCancellationRequested)
            {
                interfaceComms.SendMessage(MessageTypes.ProgrammerDebug, 17, 0x36);
                response.requestMessage = 113;
                // Success is when WaitForResponse returns false within 6000 ms; in that case a
                // further 3 seconds pass before returning.
                result =  !interfaceComms.WaitForResponse(MessageTypes.ProgrammerDebug, 6000, null, false);
                if (result)
                {
                    interfaceComms.Wait(3000);
                }
            }

            return result;
        }

        /// <summary>
        /// The two overloads pick the stored procedure by serial type. An int serial uses the
        /// number procedure with an Int parameter.
        /// </summary>
        public void UpdateDB(int vehicleId, int serialNumber, string tachoPartNumber)
        {
            Execute("usp_VehicleModelsBySerialNumber_Update", new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@serialNumber", System.Data.SqlDbType.Int, serialNumber, ParameterDirection.Input),
                    new SyleliaSqlParameter("@vehicleId", System.Data.SqlDbType.Int, vehicleId, ParameterDirection.Input),
                    new SyleliaSqlParameter("tachoPartNumber", System.Data.SqlDbType.VarChar, tachoPartNumber,ParameterDirection.Input),
                });
        }

        /// <summary>
        /// A string serial uses the string procedure, with the serial passed as NVarChar.
        /// </summary>
        public void UpdateDB(int vehicleId, string serialNumber, string tachoPartNumber)
        {
            Execute("usp_VehicleModelsBySerialString_Update", new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@serialNumber", System.Data.SqlDbType.NVarChar, serialNumber, ParameterDirection.Input),
                    new SyleliaSqlParameter("@vehicleId", System.Data.SqlDbType.Int, vehicleId, ParameterDirection.Input),
                    new SyleliaSqlParameter("tachoPartNumber", System.Data.SqlDbType.VarChar, tachoPartNumber,ParameterDirection.Input),
                });
        }
        #endregion Public Methods
        #endregion Methods
    }
}
