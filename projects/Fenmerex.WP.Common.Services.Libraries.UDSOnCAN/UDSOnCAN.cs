/*
 * Runs UDS diagnostic requests over a CAN bus through an interface board. Each public request
 * method stops the keep-alive timer, builds a request with the UDS message builders, sends it
 * through SendMessage and restarts the timer. SendMessage transmits on sendIdentifier, waits for a
 * reply and handles negative response codes 0x21 (resend) and 0x78 (read a further frame). Inside
 * an open session, on communication failures it powers the bus on again, reapplies settings and
 * resends. The UDSMessage field is shared state: it holds the request before SendMessage and the
 * decoded response after it. The constructor must power the bus and apply settings before any
 * request, and OpenDiagnosticSession attaches the handler that sends tester present every 3500 ms
 * under busLock.
 */
using System.Diagnostics;
using System.Runtime.CompilerServices;
using System.Text;
using Fenmerex.WP.Common.Services.Libraries.Canbus;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.UDS;
using Fenmerex.WP.Common.XCut;

[assembly: InternalsVisibleTo("SREV2WPTests")]
namespace Fenmerex.WP.Common.Services.Libraries.UDSOnCAN
{
    public partial class UDSOnCAN : IUDSOnCAN, IDisposable
    {
        /// <summary>
        /// Upper part of both CAN identifiers, shifted left 16 bits. With the default 6362
        /// (0x18DA), destination 0xEE and source 0xF1, sendIdentifier is 0x18DAEEF1 and
        /// receiveIdentifier is 0x18DAF1EE.
        /// </summary>
        private uint messageId = 6362;
        /// <summary>
        /// Identifier that requests are sent on; it is also passed to WaitCanMessage when awaiting
        /// a reply. The setters of Broadcast, MessageId, DestinationAddress and SourceAddress each
        /// recompute it.
        /// </summary>
        private uint sendIdentifier;
        /// <summary>
        /// The request identifier with the two address bytes swapped. It reaches the adapter only
        /// through ApplyCANSettings, so changes made by the address setters take effect there only
        /// when ApplyCANSettings runs again.
        /// </summary>
        private uint receiveIdentifier;
        private uint sourceAddress = 0xF1;
        private uint destinationAddress = 0xEE;

        /// <summary>
        /// Interval in milliseconds between tester present messages while the timer runs.
        /// </summary>
        private const UInt16 period = 3500;
        /// <summary>
        /// canbus sends and waits for frames, while cansetup handles bus power and adapter
        /// settings.
        /// </summary>
        private readonly CANBusMessage canbus = new CANBusMessage();
        private readonly CANBusSetup cansetup = new CANBusSetup();
        /// <summary>
        /// One settings instance is reused by ApplyCANSettings and the Settings getter, and both
        /// overwrite its baud-rate and length fields before use.
        /// </summary>
        private CANBusSetup.CanbusSettingsMessage settings
            = new CANBusSetup.CanbusSettingsMessage();
        /// <summary>
        /// Created once and shared by every request method. StopTimer and Start bracket each
        /// request so keep-alive frames are not sent while a request waits for its reply.
        /// </summary>
        private System.Timers.Timer timer = new System.Timers.Timer(period);
        /// <summary>
        /// Held by the Elapsed handler around each tester present send and by StopTimer, so
        /// stopping the timer waits for a send that is already in progress.
        /// </summary>
        private readonly object busLock = new object();
        /// <summary>
        /// inSession turns true after the first successful OpenDiagnosticSession, and nothing in
        /// this class sets it back to false. It stops the Elapsed handler from being attached twice
        /// and enables the power-cycle recovery in SendMessage.
        /// </summary>
        private bool broadcast = false, inSession = false;
        private CANBusSetup.BaudRateTypes baudRate
            = CANBusSetup.BaudRateTypes.eBaudRate250;

        private CANBusSetup.CanbusMessageTypes messageType
            = CANBusSetup.CanbusMessageTypes.
                eCanMessageIdMask_ExtendedMsg_1;

        /// <summary>
        /// Result of the last CheckResponse call; it is null (default) when the response was
        /// positive.
        /// </summary>
        private IUDSException? UDSException;
        /// <summary>
        /// Holds the request before SendMessage and the decoded response after it. When the timer
        /// fires, it is also replaced by the tester present request and then its response.
        /// </summary>
        private UDSMessage? UDSMessage;
        /// <summary>
        /// Board link used for every power, settings, send and wait call.
        /// </summary>
        private IInterfaceComms interfaceComms;

        public IUDSOnCAN.EnumBaudRate BaudRateType
        {
            get
            {
                // Any value other than 500K or 250K reports as Undefined.
                return baudRate switch
                {
                    CANBusSetup.BaudRateTypes.eBaudRate500
                        => IUDSOnCAN.EnumBaudRate.BaudRate500K,
                    CANBusSetup.BaudRateTypes.eBaudRate250
                        => IUDSOnCAN.EnumBaudRate.BaudRate250K,
                    _ => IUDSOnCAN.EnumBaudRate.Undefined,
                };
            }
            // Any value other than 500K, Undefined included, falls back to 250K, so the field only
            // ever holds the 500 or 250 setting. The change reaches the adapter only when
            // ApplyCANSettings runs.
            set =>
                baudRate = value switch
                {
                    IUDSOnCAN.EnumBaudRate.BaudRate500K
                        => CANBusSetup.BaudRateTypes.eBaudRate500,
                    IUDSOnCAN.EnumBaudRate.BaudRate250K
                        => CANBusSetup.BaudRateTypes.eBaudRate250,
                    _ => CANBusSetup.BaudRateTypes.eBaudRate250,
                };
        }
        public IUDSOnCAN.EnumMessageType MessageType
        {
            get
            {
                return messageType switch
                {
                    CANBusSetup.CanbusMessageTypes.
                        eCanMessageIdMask_StandardMsg_0
                        => IUDSOnCAN.EnumMessageType.Standard,
                    CANBusSetup.CanbusMessageTypes.
                        eCanMessageIdMask_ExtendedMsg_1
                        => IUDSOnCAN.EnumMessageType.Extended,
                    _ => IUDSOnCAN.EnumMessageType.Undefined,
                };
            }
            // Unrecognized values fall back to Extended, so messageType holds only the standard or
            // the extended value.
            set =>
                messageType = value switch
                {
                    IUDSOnCAN.EnumMessageType.Standard
                        =>  CANBusSetup.CanbusMessageTypes.
                            eCanMessageIdMask_StandardMsg_0,
                    IUDSOnCAN.EnumMessageType.Extended
                        => CANBusSetup.CanbusMessageTypes.
                            eCanMessageIdMask_ExtendedMsg_1,
                    _ =>    CANBusSetup.CanbusMessageTypes.
                            eCanMessageIdMask_ExtendedMsg_1,
                };
        }
        public Boolean Broadcast
        {
            get => broadcast;
            set
            {
                broadcast = value;
                if (broadcast)
                {
                    // The broadcast form uses messageId + 1 and a fixed 0xFF byte in place of the
                    // destination. With the defaults this is (0x18DB << 16) | 0xFF00 | 0xF1 =
                    // 0x18DBFFF1. receiveIdentifier is left unchanged by this setter.
                    sendIdentifier =
                          ((messageId + 1) << (2 * 8))
                        | 0xFF00
                        | sourceAddress;
                }
                else
                {
                    // Same form as the constructor builds: 0x18DA0000 | 0xEE00 | 0xF1 = 0x18DAEEF1
                    // with the defaults.
                    sendIdentifier =
                          (messageId << (2 * 8))
                        | (destinationAddress << (1 * 8) )
                        | sourceAddress;
                }
            }
        }
        public UInt32 MessageId
        {
            get => messageId;
            set
            {
                // Both identifiers are rebuilt from the new value. Bits above 16 are shifted out
                // past bit 31 and lost.
                messageId = value;

                if (broadcast)
                {
                    sendIdentifier =
                          ((messageId + 1) << (2 * 8))
                        | 0xFF00
                        | sourceAddress;
                }
                else
                {
                    sendIdentifier =
                          (messageId << (2 * 8))
                        | (destinationAddress << (1 * 8) )
                        | sourceAddress;
                }
                // The reply identifier swaps the address bytes: 0x18DA0000 | 0xF100 | 0xEE =
                // 0x18DAF1EE with the defaults.
                receiveIdentifier =
                    (messageId << (2 * 8))
                    | (sourceAddress << (1 * 8) )
                    | destinationAddress;
            }
        }
        public UInt32 DestinationAddress
        {
            get => destinationAddress;
            set
            {
                // Addresses are ORed in without masking, so only values up to 0xFF leave the other
                // identifier fields intact.
                destinationAddress = value;
                if (broadcast)
                {
                    sendIdentifier =
                        ((messageId + 1) << (2 * 8))
                        | 0xFF00
                        | sourceAddress;
                }
                else
                {
                    sendIdentifier =
                          (messageId << (2 * 8))
                        | (destinationAddress << (1 * 8) )
                        | sourceAddress;
                }
                receiveIdentifier =
                      (messageId << (2 * 8))
                    | (sourceAddress << (1 * 8) )
                    | destinationAddress;
            }
        }
        public UInt32 SourceAddress
        {
            get => sourceAddress;
            set
            {
                // The source lands in the low byte of sendIdentifier, in both the broadcast and
                // the physical form, and in the second byte of receiveIdentifier.
                sourceAddress = value;
                if (broadcast)
                {
                    sendIdentifier =
                          ((messageId + 1) << (2 * 8))
                        | 0xFF00
                        | sourceAddress;
                }
                else
                {
                    sendIdentifier =
                          (messageId << (2 * 8))
                        | (destinationAddress << (1 * 8) )
                        | sourceAddress;
                }
                receiveIdentifier =
                      (messageId << (2 * 8))
                    | (sourceAddress << (1 * 8) )
                    | destinationAddress;
            }
        }
        public CANBusSetup.CanbusSettingsMessage Settings
        {
            get
            {
                // The baud-rate and identifier-length fields are refreshed from the current
                // properties on every read.
                settings.baudRate = (byte)baudRate;
                settings.messageIdLength = (byte)MessageType;
                return settings;
            }
        }

        public UDSOnCAN(IInterfaceComms interfaceComms)
        {
            // Starts from the non-broadcast identifiers built from the field defaults, bypassing
            // the property setters.
            sendIdentifier = (messageId << (2 * 8))
                             | (destinationAddress << (1 * 8))
                             | sourceAddress;
            receiveIdentifier = (messageId << (2 * 8))
                                | (sourceAddress   << (1 * 8))
                                | destinationAddress;

            this.interfaceComms = interfaceComms;
            // Powers the bus on and then blocks for 100 ms before applying settings.
            cansetup.SendCanPowerMessage(interfaceComms,
                              CANBusSetup.CanbusPowerTypes.eCANPowerOn);
            Task.Delay(100).Wait();
            // The settings are applied with the receiveIdentifier computed above.
            ApplyCANSettings();
        }

        /// <summary>
        /// Closes timers and sets CAN Power
        /// </summary>
        public void Dispose()
        {
            WriteTrace($"Disposing of [UDSOnCAN]");

            // Disposing the timer first stops further tester present sends before the bus is
            // powered off.
            timer.Dispose();
            try
            {
                cansetup.SendCanPowerMessage(interfaceComms,
                    CANBusSetup.CanbusPowerTypes.eCANPowerOff);
                Task.Delay(100).Wait();
            }
            catch
            {
                // Ignore exceptions if the FIB has gone away
                Trace.WriteLine($"Disposing of [UDSOnCAN] - "+
                                    "Could not power off the CAN Bus");
            }
        }

        public void ApplyCANSettings()
        {
            // Copies the current baud rate and identifier length into the shared settings
            // instance; mode is set to 2 on every call.
            settings.baudRate = (byte)baudRate;
            settings.messageIdLength = (byte)messageType;
            settings.mode = 2;
            // FastCAN follows whether the baud-rate byte equals 1.
            interfaceComms.FastCAN = settings.baudRate == 1;
            // receiveIdentifier is passed here, so message ID or address changes need another call
            // to this method to take effect on the adapter.
            cansetup.ApplySettings(interfaceComms,
                                   settings,
                                   this.receiveIdentifier);
        }

        /// <summary>
        /// Sends a diagnostic session request to the ECU,
        /// waits for response <br/>
        /// Starts sending tester present messages to keep
        /// the ECU from leaving the diagnostic session
        /// </summary>
        /// <param name="subFunction">sub function required</param>
        /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException">
        /// Could not open diagnostic session
        /// </exception>
        public void OpenDiagnosticSession(byte subFunction)
        {
            WriteTrace($"Opening diagnostic session with sub function " +
                $"[0x{subFunction:X2}]");

            // Stops keep-alive traffic so the session request has the bus to itself.
            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildDiagSessionMessage(subFunction);
            SendMessage();
            // After SendMessage, UDSMessage holds the response, and its first data byte must echo
            // the requested sub-function. For example, requesting 0x03 and getting 0x03 back
            // passes.
            if (UDSMessage!.Data[0] != subFunction)
                throw new Common.XCut.SyleliaExceptions.SyleliaException(
                            "Could not open diagnostic session",
                            Resources.Properties.WPResources.WPFriendlyError0x03,
                            Resources.Properties.WPResources.CheckConnectionToECU,
                            Common.XCut.Enum.EnumErrorCode
                                .ECUDIAGSESSIONNOTOPENED);
            // The handler is attached only on the first successful open; later opens reuse it and
            // just restart the timer.
            if (!inSession)
                timer.Elapsed += (sender, arg) =>
                {
                    lock (busLock)
                    {
                        // Checking Enabled again under the lock skips the send from an Elapsed
                        // event that was already queued when StopTimer ran.
                        if (timer.Enabled)
                            SendTesterPresent();
                    }
                };
            inSession = true;
            // AutoReset keeps the timer firing every period until it is stopped.
            timer.AutoReset = true;
            timer.Enabled = true;
        }

        /// <summary>
        /// Stops the sending of tester present messages,
        /// ECU will drop back to default session
        /// </summary>
        public void CloseDiagnosticSession()
        {
            WriteTrace($"Stopping tester present messages");
            // This stops the timer without taking busLock, so a tester present already in flight
            // may still complete. inSession stays true.
            timer.Stop();
        }

        /// <summary>
        /// Not guarded by busLock itself; the Elapsed handler holds the lock when it calls this. It
        /// overwrites UDSMessage with the tester present request and then its response.
        /// </summary>
        public void SendTesterPresent()
        {
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildTesterPresentMessage();
            SendMessage();
        }
        ///<summary>Opens the secure session with the ECU</summary>
        /// <param name="securityLevel">
        /// Security level of target ECU
        /// </param>
        /// <param name="securityFunction">
        /// Calculation method for key (optional)
        /// </param>
        /// <param name="keyLength">
        /// Size of key to be calculated. Default key size is 2
        /// </param>
        public void OpenSecureSession
        (byte securityLevel,
        System.Func<byte[], byte,
        byte[]?>? securityFunction = null,
        byte keyLength = 2)
        {
            WriteTrace($"Opening secure session with security " +
                $"level [0x{securityLevel:X2}]");

            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildRequestSeedMessage(securityLevel);
            SendMessage();

            // A supplied function receives keyLength seed bytes starting after the first response
            // byte, plus the level, and returns the key bytes. A null result aborts with
            // UNDEFINED.
            if (securityFunction != null)
            {
                var key = securityFunction(
                          UDSMessage!.Data[1..(keyLength+1)],
                          securityLevel)
                          ?? throw new Common.XCut.SyleliaExceptions.SyleliaException
                            ($"Null key returned by calculation method",
                              Common.XCut.Enum.EnumErrorCode.UNDEFINED);
                UDSMessage =
                    Common.Services.Libraries.UDS.UDSMessage
                .BuildSendKeyMessage(securityLevel, key, keyLength);
            }
            else
            {
                // The seed bytes are reversed so that BitConverter, on a little-endian host, reads
                // them big-endian: bytes 0x12 0x34 give the seed 0x1234. ToUInt16 reads only the
                // first two bytes of the reversed array.
                var seed = BitConverter.ToUInt16(UDSMessage!.Data[1..(keyLength+1)].
                                            Reverse().ToArray());

                ushort MAGIC1 = 171;
                ushort MAGIC2 = 30269;

                // By operator precedence this is ((171 * seed) % 30269 & 0xFFFF) ^ 0x3686. The
                // product is computed in int, so no 16-bit seed can overflow it.
                ushort key = (ushort)((MAGIC1 * seed) % MAGIC2 & 0xFFFF ^ 0x3686);

                // The key bytes are reversed so the most significant byte is sent first on a
                // little-endian host.
                UDSMessage =
                    Common.Services.Libraries.UDS.UDSMessage
                        .BuildSendKeyMessage(
                        securityLevel,
                        BitConverter.GetBytes(key).Reverse().ToArray(),
                        keyLength);
            }
            // SendMessage throws on any negative response it does not retry, so reaching
            // timer.Start means the key response passed CheckResponse.
            SendMessage();
            timer.Start();
        }

        public void AddFileRequest(string fileName, byte dataFormat,
                                   ulong fileLength, out int blockLength)
        {
            WriteTrace($"Requesting adding file " +
                $"\"{fileName}\"");

            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildRequestFileTransfer(
                Common.Services.Libraries.UDS.UDSMessage
                    .FileTransferMode.ADD_FILE,
                fileName, dataFormat, fileLength);
            SendMessage();
            // The byte after the first gives how many big-endian block-length bytes follow. For
            // example, Data[1] = 2 with Data[2..3] = 0x06 0xA4 yields 0x06A4 = 1700. A count above
            // 4 shifts the earlier bytes out of the int.
            byte lengthOfLength = UDSMessage!.Data[1];
            blockLength = 0;
            for (var i = 0; i < lengthOfLength; i++)
            {
                blockLength <<= 8;
                blockLength += UDSMessage.Data[2 + i];
            }
            timer.Start();
        }

        public void ResumeFileRequest(string fileName, ref ulong fileLength)
        {
            WriteTrace($"Requesting resuming of file " +
                $"\"{fileName}\"");

            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildRequestFileTransfer(
                Common.Services.Libraries.UDS.UDSMessage
                    .FileTransferMode.RESUME_FILE,
                fileName, 0x0, fileLength);
            SendMessage();
            // After the block length (Data[1] bytes from Data[2]) and the data format comes the
            // 8-byte big-endian file position the unit already holds, where the upload goes on.
            var position = 3 + UDSMessage!.Data[1];
            // The incoming fileLength has already gone out in the request and is overwritten here
            // with the position. For example, Data[1] = 2 puts the position at Data[5..12].
            fileLength = 0;
            for (var i = 0; i < 8; i++)
            {
                fileLength <<= 8;
                fileLength += UDSMessage.Data[position + i];
            }
            timer.Start();
        }

        public void DeleteFileRequest(string fileName)
        {
            WriteTrace($"Requesting removal of file " +
                $"\"{fileName}\"");

            StopTimer();
            // Sends zero as both data format and length. Failure shows only as an exception from
            // SendMessage, since the response is not checked.
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildRequestFileTransfer(
                        Common.Services.Libraries.UDS.UDSMessage
                            .FileTransferMode.DELETE_FILE,
                        fileName, 0x0, 0);
            SendMessage();
            timer.Start();
        }

        /// <summary>
        /// Transfers data to the ECU in chunks
        /// </summary>
        /// <param name="data">Raw data for transmission</param>
        /// <param name="cancellationToken">
        /// Token to cancel the transfer between chunks
        /// </param>
        /// <param name="reportProgress">
        /// An Action to update the progress bar once a chunk is transferred
        /// </param>
        /// <param name="chunkSize">Size of each transferred chunk</param>
        public void TransferData(byte[] data, CancellationToken cancellationToken,
            Action<int>? reportProgress = null, ushort chunkSize = 1700)
        {
            WriteTrace($"Transferring data");

            // A single StopTimer covers the whole chunk sequence, so no tester present frame falls
            // between chunks.
            StopTimer();

            // Initialize reportProgress
            reportProgress ??= (percentage => { });
            // Progress starts at 0 and ends with an explicit 100, so an empty array, which gives
            // no chunks, still reports 0 and then 100.
            reportProgress(0);

            // Chunk the data
            List<byte[]> dataChunks = ChunkArray(data, chunkSize);

            // Total chunks to transfer
            int totalChunks = dataChunks.Count;

            // Current chunk to transfer
            int i = 1;

            // Current packet number
            int j = 1;

            // Transfer data in chunks
            foreach (byte[] dataChunk in dataChunks)
            {
                // The block counter i starts at 1 and rises by one per chunk. For example, 4000
                // bytes at 1700 per chunk go out as 1700, 1700 and 600 bytes with counters 1, 2
                // and 3.
                UDSMessage =
                    Common.Services.Libraries.UDS.UDSMessage
                        .BuildTransferDataMessage(i, dataChunk);
                SendMessage();
                // j counts in step with i and feeds only this trace line.
                Trace.WriteLine($"************{j++} out of {dataChunks.Count}************");

                // Report progress as a percentage
                var progress = (int)((float)i / totalChunks * 100);
                // The percentage is truncated: chunk 1 of 3 reports 33, and chunk 3 of 3 reports
                // 100.
                reportProgress(progress);

                // Cancellation is checked only after a chunk has been sent and acknowledged, so a
                // cancel takes effect between chunks.
                i++;
                
                // Cancel if requested
                cancellationToken.ThrowIfCancellationRequested();
            }

            // Final completion report
            reportProgress(100);

            timer.Start();
        }

        /// <summary>
        /// Sends next data packet
        /// </summary>
        /// <param name="data">Raw data for transmission</param>
        public void SendDataPacket(byte[] data, int counter)
        {
            WriteTrace($"Transferring data");

            StopTimer();

            // The caller supplies the block counter here, unlike TransferData, which numbers its
            // chunks itself.
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildTransferDataMessage(counter, data);
            SendMessage();
            timer.Start();
        }

        public UDSMessage ReadDataByIdentifier(UInt16 RDI)
        {
            WriteTrace($"Reading data by identifier \"{RDI:X}\"");

            StopTimer();

            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildReadByIdentifierMessage(RDI);
            SendMessage();

            timer.Start();
            // Returns the response SendMessage stored; nothing beyond SendMessage's own checks is
            // applied.
            return UDSMessage!;
        }
        public UDSMessage WriteDataByIdentifier(UInt16 RDI, Byte[]? data)
        {
            WriteTrace($"Writing data by identifier \"{RDI:X}\"");

            StopTimer();

            // data may be null and is passed unchanged to the builder.
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildWriteDataByIdentifierMessage(RDI, data);
            SendMessage();

            timer.Start();
            return UDSMessage!;
        }

        public void TransferExitRequest()
        {
            WriteTrace($"Requesting transfer exit");
            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildTransferExitRequest();
            SendMessage();
            timer.Start();
        }

        public void StopRoutineControl(ushort routine)
        {
            WriteTrace($"Requesting stop of routine " +
                $"[0x{routine:X4}]");

            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildRoutineControlMessage(
                        Common.Services.Libraries.UDS.UDSMessage
                            .RoutineControlOption.STOP_ROUTINE, routine);
            // The response gets no check beyond SendMessage's own.
            SendMessage();
            timer.Start();
        }

        /// <summary>
        /// Requests control of routine
        /// </summary>
        /// <param name="routine">Routine Request Identifier</param>
        /// <param name="options">
        /// Options associated with routine control
        /// </param>
        /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException">
        /// Failed to start routine
        /// </exception>
        public UDSMessage
            StartRoutineControl(ushort routine, IEnumerable<byte> options)
        {
            WriteTrace($"Requesting start of routine " +
                $"[0x{routine:X4}]");

            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                .BuildRoutineControlMessage(
                    Common.Services.Libraries.UDS.UDSMessage
                        .RoutineControlOption.START_ROUTINE,
                    routine, options.ToArray());
            SendMessage();
            // The timer restarts before the response is checked, so it keeps running even when the
            // check below throws.
            timer.Start();
            // A start response must echo 0x01, then the routine ID high byte, then its low byte;
            // routine 0xFF01 expects 0x01 0xFF 0x01. A mismatch is reported as
            // ECUDIAGSESSIONNOTOPENED.
            if (UDSMessage!.Data[0] != 0x01
                || UDSMessage.Data[1] != ((routine & 0xFF00) >> 0x08)
                || UDSMessage.Data[2] != (routine & 0xFF))
                throw new Common.XCut.SyleliaExceptions.SyleliaException
                            ("Failed to start routine",
                             Common.XCut.Enum.EnumErrorCode
                                .ECUDIAGSESSIONNOTOPENED);

            return UDSMessage;
        }

        /// <summary>
        /// Returns results of previous routine request
        /// </summary>
        /// <param name="routine">Routine Request Identifier</param>
        /// <param name="options">
        /// Options associated with routine control
        /// </param>
        /// <returns>Routine result</returns>
        public UDSMessage
            RequestRoutineResult(ushort routine, IEnumerable<byte> options)
        {
            WriteTrace($"Requesting result of routine " +
                $"[0x{routine:X4}]");

            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                .BuildRoutineControlMessage(
                    Common.Services.Libraries.UDS.UDSMessage
                        .RoutineControlOption.REQUEST_ROUTINE_RESULT,
                    routine, options.ToArray());
            // No echo check is made; the caller reads the result from the returned message.
            SendMessage();
            timer.Start();

            return UDSMessage!;
        }

        /// <summary>
        /// Request the ECU to enter a state in which the target
        /// is willing to accept an application running on the host
        /// which shall download the software
        /// </summary>
        /// <param name="dataFormatIdentifier">
        /// Indicates how the data is encrypted and/or compressed
        /// </param>
        /// <param name="memoryAddress">
        /// Location where data will be written
        /// </param>
        /// <param name="memorySize">
        /// Predefined number of bytes which the client
        /// expects to use for data blocks
        /// </param>
        /// <param name="blockSize">Max number of data bytes to transfer</param>
        /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException">
        /// See structural validations <br/>
        /// -dataFormatIdentifier must an 8 bit byte <br/>
        /// -memoryAddress must be equal or greater than 8 bits
        /// less than 24 bits and divisible by 8
        /// </exception>
        public void RequestDownload(byte dataFormatIdentifier,
            byte[] memoryAddress,
            byte[] memorySize,
            out uint blockSize)
        {

            WriteTrace($"Requesting download to " +
                $"[{BitConverter.ToString(memoryAddress)}] with size " +
                $"[{BitConverter.ToString(memorySize)}]");

            StopTimer();
            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage
                    .BuildRequestDownloadMessage(
                        dataFormatIdentifier,
                        memoryAddress,
                        memorySize);
            SendMessage();

            // The high nibble of the first response byte is the number of block-size bytes, so
            // 0x20 means 2. Values above 4 overrun the 4-byte buffer.
            int lengthOfLength = UDSMessage!.Data[0] >> 4;
            var blockSizeTemp = new byte[4];
            for (var i = 0; i < lengthOfLength; i++)
            {
                // Bytes are copied from the end of the response backwards, turning the big-endian
                // tail into little-endian order. For example, Data = 0x20 0x0F 0xFA gives the
                // buffer FA 0F 00 00 and blockSize 0x0FFA = 4090 on a little-endian host.
                blockSizeTemp[i] = UDSMessage.Data[UDSMessage.Data.Length - 1 - i];
            }
            blockSize = BitConverter.ToUInt32(blockSizeTemp);

            timer.Start();
        }

        /// <summary>
        /// Turns DTC setting on or off for this controller
        /// </summary>
        /// <param name="on">True to turn on DTC setting. False to turn off</param>
        /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException">
        /// Incorrect response from ECU
        /// </exception>
        public void ControlDTCSettings(bool on)
        {
            WriteTrace($"Controlling DTC Settings: {(on ? "ON" : "OFF")}");

            StopTimer();

            UDSMessage = Common.Services.Libraries.UDS.UDSMessage.BuildControlDTCSettingsMessage(on);
            SendMessage();

            timer.Start();

            // The response must echo the DTC sub-function constant that matches on; the timer has
            // already restarted.
            if (UDSMessage!.Data[0] != (on ? Common.Services.Libraries.UDS.UDSMessage.DTCOnSubFunction : Common.Services.Libraries.UDS.UDSMessage.DTCOffSubFunction))
            {
                throw new Common.XCut.SyleliaExceptions.SyleliaException
                    ("ControlDTCSettings failed",
                    Common.XCut.Enum.EnumErrorCode.ECUDIAGSESSIONNOTOPENED);
            }
        }

        /// <summary>
        /// Clears relevant diagnostic information from ECU
        /// </summary>
        /// <param name="dtcHighByte">First byte of target DTC</param>
        /// <param name="dtcMidByte">Middle byte of target DTC</param>
        /// <param name="dtcLowByte">Low byte of target DTC</param>
        /// <param name="memorySelection">Target memory to be cleared</param>
        public void ClearDiagnosticInformation(
            byte dtcHighByte, byte dtcMidByte, byte dtcLowByte, byte? memorySelection = null)
        {
            WriteTrace($"Clearing DTC: X{dtcHighByte:X2} X{dtcMidByte:X2} X{dtcLowByte:X2}" +
                $"{(memorySelection != null ? $"X{memorySelection:X2}" : "")}");
            StopTimer();

            // memorySelection may be null, in which case it is left out of the trace and passed as
            // null to the builder. No response check is made.
            UDSMessage = Common.Services.Libraries.UDS.UDSMessage.BuildClearDiagnosticInformationMessage(dtcHighByte, dtcMidByte, dtcLowByte, memorySelection);
            SendMessage();

            timer.Start();
        }

        /// <summary>
        /// Requests the specified reset type from the ECU
        /// </summary>
        /// <param name="resetType">Type of reset to execute</param>
        /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException">ECU reset failed</exception>
        public void ECUReset(byte resetType)
        {
            WriteTrace($"ECU Reset: X{resetType:X2}");
            StopTimer();

            UDSMessage = Common.Services.Libraries.UDS.UDSMessage.BuildECUResetMessage(resetType);
            SendMessage();

            timer.Start();

            // The first response byte must echo resetType.
            if (UDSMessage!.Data[0] != resetType)
            {
                throw new Common.XCut.SyleliaExceptions.SyleliaException
                        ("ECU Reset failed",
                         Common.XCut.Enum.EnumErrorCode.ECUDIAGSESSIONNOTOPENED);
            }
            // For reset types 0x04 and 0x05, the wait is one second longer than the second
            // response byte, so Data[1] = 2 waits 3000 ms; any other type waits 1500 ms. The
            // calling thread blocks while the timer is already running.
            if (resetType == 0x04 || resetType == 0x05)
            {
                Task.Delay(((int)UDSMessage.Data[1] + 1) * 1000).Wait();
            }
            else
            {
                Task.Delay(1500).Wait();
            }
        }

        /// <summary>
        /// Requests the specified communication control
        /// type from the ECU
        /// </summary>
        /// <param name="subFunction">Sub Function for control</param>
        /// <param name="commsType">Type of communication</param>
        /// <param name="nodeIdentificationNumberHB">
        /// Optional Node Identification Number high byte
        /// </param>
        /// <param name="nodeIdentificationNumberLB">
        /// Optional Node Identification Number low byte
        /// </param>
        /// <exception cref="Common.XCut.SyleliaExceptions.SyleliaException">
        /// Communication control failed
        /// </exception>
        public void CommunicationControl(byte subFunction,
                                         byte commsType,
                                         byte nodeIdentificationNumberHB = 0,
                                         byte nodeIdentificationNumberLB = 0)
        {
            WriteTrace($"Communication Control: X{subFunction:X2}");
            StopTimer();

            UDSMessage =
                Common.Services.Libraries.UDS.UDSMessage.BuildCommunicationControl(
                    subFunction,
                    commsType,
                    nodeIdentificationNumberHB,
                    nodeIdentificationNumberLB);
            SendMessage();

            timer.Start();

            // The first response byte must echo the requested sub-function.
            if (UDSMessage!.Data[0] != subFunction)
            {
                throw new Common.XCut.SyleliaExceptions.SyleliaException
                        ("Communication control failed",
                         Common.XCut.Enum.EnumErrorCode.ECUDIAGSESSIONNOTOPENED);
            }
        }

        private void SendMessage(UInt16 timeout = 1000, byte retriesLeft = 3)
        {
            // Keeps the original request so a recovery resend can use it after UDSMessage has been
            // replaced by a response.
            var stashed = UDSMessage;
            try
            {
                // Allows up to five sends per call: each 0x21 reply costs one, and once retries
                // reaches 0, CheckForTimeout throws.
                byte retries = 5;
                Boolean busyResponse = false;
                // The raw bytes and SID are captured before the loop because each response
                // overwrites UDSMessage.
                byte[] rawMessage = UDSMessage!.RawMessage;
                byte SID = UDSMessage!.SID;
                bool sent = false;

                while (!busyResponse && retries-- > 0)
                {
                    canbus.SendCanMessage(interfaceComms, sendIdentifier,
                                          rawMessage);
                    var requestSentTime = DateTime.Now;
                    // The awaited frame replaces the request in UDSMessage. The timeout is 1000 ms
                    // by default and 200 ms on recovery resends.
                    UDSMessage =
                                new Common.Services.Libraries.UDS.UDSMessage(
                                    canbus.WaitCanMessage(interfaceComms,
                                                          sendIdentifier,
                                                          timeout));
                    Trace.WriteLine("Waiting for response: " + (DateTime.Now - requestSentTime).TotalMilliseconds);
                    do
                    {
                        // CheckResponse returns null for a positive reply to this SID. A 0x78
                        // reply loads the next frame and loops to check it, while a 0x21 reply
                        // ends the inner loop with sent still false.
                        if ((UDSException = Common.Services.Libraries.UDS.UDSMessage
                                .CheckResponse(SID, UDSMessage))
                             != default)
                        {
                            busyResponse = HandleNegativeResponse(UDSException);
                        }
                        else
                        {
                            sent = true;
                            break;
                        }
                    }
                    while (busyResponse);
                    // When nothing was accepted, CheckForTimeout throws once retries is 0;
                    // otherwise there is a 100 ms pause before resending. The first 0x21 leaves
                    // retries at 4, and the fifth leaves 0 and throws.
                    if(sent)
                        break;
                    else
                        CheckForTimeout(retries);
                    Task.Delay(100).Wait();
                }
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException e)
            {
                // Recovery runs only after a session has been opened and while retriesLeft is
                // positive: bus power on, settings reapplied, and the stashed request resent with
                // a 200 ms timeout and one retry fewer. From the default 3, this allows at most
                // three nested resends before the exception escapes.
                if (inSession && retriesLeft > 0)
                {
                    cansetup.SendCanPowerMessage(interfaceComms,
                              CANBusSetup.CanbusPowerTypes.eCANPowerOn);
                    ApplyCANSettings();
                    UDSMessage = stashed;
                    SendMessage(200, (byte)(--retriesLeft));
                }
                else
                {
                    throw e;
                }
            }
            catch (Common.XCut.SyleliaExceptions.SyleliaException e)
            {
                // Only ECUNORESPONSE and UNKNOWN are recovered, and UNKNOWN includes the timeout
                // from CheckForTimeout after five 0x21 replies. All other error codes propagate at
                // once.
                if((e.ErrorCode == Common.XCut.Enum.EnumErrorCode.ECUNORESPONSE
                    || e.ErrorCode == Common.XCut.Enum.EnumErrorCode.UNKNOWN
                    ) && inSession && retriesLeft > 0)
                {
                    cansetup.SendCanPowerMessage(interfaceComms,
                              CANBusSetup.CanbusPowerTypes.eCANPowerOn);
                    ApplyCANSettings();
                    UDSMessage = stashed;
                    SendMessage(200, (byte)(--retriesLeft));
                }
                else
                {
                    throw e;
                }
            }
        }

        /// <summary>
        /// Returns true only for 0x78, after reading the next frame with the longer 2000 ms
        /// timeout. Returns false for 0x21 so the caller resends. Every other code is rethrown as a
        /// SyleliaException.
        /// </summary>
        private bool HandleNegativeResponse
            (IUDSException uDSException, UInt16 timeout = 2000)
        {
            // Any response error that is not a NegativeResponseException is rethrown immediately.
            if (!(uDSException is NegativeResponseException))
            {
                throw (Common.XCut.SyleliaExceptions.SyleliaException)uDSException;
            }
            switch (((NegativeResponseException)uDSException).ErrorCode)
            {
                case 0x21:
                    return false;
                case 0x78:
                    // Consecutive 0x78 replies each trigger another read, with no limit on their
                    // number.
                    UDSMessage =
                        new Common.Services.Libraries.UDS.UDSMessage(
                            canbus.WaitCanMessage(interfaceComms, sendIdentifier, timeout));
                    return true;
                default:
                    throw (Common.XCut.SyleliaExceptions.SyleliaException)uDSException;
            }
        }

        private static List<byte[]> ChunkArray(byte[] array, int chunkSize)
        {
            var chunks = new List<byte[]>();
            // The last chunk holds the remainder, so 10 bytes at size 4 give chunks of 4, 4 and 2.
            // chunkSize must be positive, and an empty array yields an empty list.
            for (int i = 0; i < array.Length; i += chunkSize)
            {
                int length = Math.Min(chunkSize, array.Length - i);
                byte[] chunk = new byte[length];
                Array.Copy(array, i, chunk, 0, length);
                chunks.Add(chunk);
            }
            return chunks;
        }

        /// <summary>
        /// Stops the timer and waits for any tester present message already in progress.
        /// </summary>
        private void StopTimer()
        {
            lock (busLock)
            {
                timer.Stop();
            }
        }

        private static void CheckForTimeout(byte retries)
        {
            // retries reaching 0 means every send was answered with 0x21. Using UNKNOWN lets
            // SendMessage treat this as recoverable inside a session.
            if (retries < 1)
                throw new Common.XCut.SyleliaExceptions.SyleliaException
                                        ("UDS communication timed out",
                                         Common.XCut.Enum.EnumErrorCode.UNKNOWN);
        }

        /// <summary>
        /// NoInlining keeps the caller at frame index 1, so the trace names the public method that
        /// logged, for example "[UDSOnCAN][7][OpenDiagnosticSession]Opening diagnostic session with
        /// sub function [0x03]".
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        private static void WriteTrace(string message)
        {
            var stackTrace = new System.Diagnostics.StackTrace();
            var frame = stackTrace.GetFrame(1);
            if (frame != null)
            {
                System.Diagnostics.Trace.WriteLine(
                        $"[UDSOnCAN]" +
                        $"[{System.Environment.CurrentManagedThreadId}]" +
                        $"[{frame.GetMethod()!.Name}]{message}");
            }
        }
    }
}
