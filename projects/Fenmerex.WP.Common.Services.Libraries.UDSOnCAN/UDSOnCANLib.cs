/*
 * Sends UDS diagnostic requests to a target node over one Kvaser CANLib channel and returns the
 * decoded replies, splitting payloads longer than 7 bytes into segmented CAN frames and
 * reassembling long replies. Each public request follows the same order: stop the tester-present
 * timer, take the one-slot semaphore, build a request into the shared UDSMessage field, call
 * SendMessage, read the reply that SendMessage left in that same field, release the semaphore,
 * then restart the timer. SendMessage owns retries and negative-response handling and sits on
 * SendMessageCANLib and WaitMessageCANLib, which do framing and flow control on top of
 * ReadFrameCANLib. The send and receive identifiers come from the message id and the two addresses
 * and must be set before ApplyCANSettings installs the acceptance filter. If a request throws, its
 * finally still releases the semaphore but the timer.Start after it is skipped.
 */
using Fenmerex.WP.Common.Services.Libraries.UDS;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Timers;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using Kvaser.CanLib;

namespace Fenmerex.WP.Common.Services.Libraries.UDSOnCAN
{
    /// <summary>
    /// Implements the IUDSOnCAN requests on a single opened CANLib channel. The instance owns the
    /// channel handle, the timer and the semaphore, and Dispose takes the bus off and closes the
    /// handle.
    /// </summary>
    public class UDSOnCANLib : IUDSOnCAN, IDisposable
    {
        /// <summary>
        /// Interval in milliseconds between tester-present messages once the timer runs; the timer
        /// is built with it and no code here changes the interval later.
        /// </summary>
        const UInt16 period = 3500; //Default tester present time

        /// <summary>
        /// Defaults: 6362 is 0x18DA, 241 is 0xF1 and 238 is 0xEE, which through the formulas below
        /// give a send identifier of 0x18DAEEF1 and a receive identifier of 0x18DAF1EE.
        /// </summary>
        UInt32 messageId = 6362;
        UInt32 sourceAddress = 241;
        UInt32 destinationAddress = 238;
        /// <summary>
        /// Both identifiers are recomputed by the constructor and by the MessageId,
        /// DestinationAddress and SourceAddress setters; the Broadcast setter updates only
        /// sendIdentifier.
        /// </summary>
        UInt32 sendIdentifier;
        UInt32 receiveIdentifier;
        /// <summary>
        /// Binary lock held for a whole request and its reply, so a tester-present exchange from
        /// the timer thread waits until the current exchange has finished.
        /// </summary>
        readonly Semaphore semaphore = new Semaphore(1, 1);
        /// <summary>
        /// Shared receive buffer for ReadFrameCANLib; each read copies out only the first dlc
        /// bytes, so callers do not hold a reference to it.
        /// </summary>
        readonly byte[] buffer = new byte[4096];
        /// <summary>
        /// Calls SendTesterPresent on a thread-pool thread every period ms once
        /// OpenDiagnosticSession has attached its Elapsed handler and enabled it.
        /// </summary>
        readonly System.Timers.Timer timer = new System.Timers.Timer(period);
        bool broadcast = false;
        /// <summary>
        /// Becomes true only after a successful OpenDiagnosticSession; SendMessage retries failed
        /// exchanges only while it is true, so requests sent earlier fail on their first error.
        /// </summary>
        bool inSession = false;
        int baudRate = Canlib.canBITRATE_500K;
        /// <summary>
        /// Handle from canOpenChannel; every read and write in this class goes through it.
        /// </summary>
        readonly int canlibhandle;
        /// <summary>
        /// Read timeout in ms used by ReadFrameCANLib. HandleNegativeResponse raises it for one
        /// pending-response wait and sets it back to 1000 in a finally.
        /// </summary>
        int readTimeout = 1000;

        public IUDSOnCAN.EnumBaudRate BaudRateType 
        {
            // Maps the stored CANLib bitrate back to the enum; any other value would read as
            // Undefined, though the setter only ever stores one of the two constants.
            get => baudRate switch
            {
                Canlib.canBITRATE_500K => IUDSOnCAN.EnumBaudRate.BaudRate500K,
                Canlib.canBITRATE_250K => IUDSOnCAN.EnumBaudRate.BaudRate250K,
                _ => IUDSOnCAN.EnumBaudRate.Undefined
            };

            // Any value other than BaudRate500K, Undefined included, stores the 250K bitrate. The
            // new rate reaches the hardware only when ApplyCANSettings runs again.
            set => baudRate = value switch
            {
                IUDSOnCAN.EnumBaudRate.BaudRate500K => Canlib.canBITRATE_500K,
                IUDSOnCAN.EnumBaudRate.BaudRate250K => Canlib.canBITRATE_250K,
                _ => Canlib.canBITRATE_250K,
            };
        }
        /// <summary>
        /// ApplyCANSettings supports only Extended and throws NotImplementedException for Standard.
        /// Every write also uses it to choose the canMSG_EXT flag.
        /// </summary>
        public IUDSOnCAN.EnumMessageType MessageType { get; set; } = IUDSOnCAN.EnumMessageType.Extended;
        /// <summary>
        /// In broadcast mode the send identifier uses messageId + 1 and 0xFF in the target byte,
        /// giving 0x18DBFFF1 with the defaults; the receive identifier, and so the acceptance
        /// filter, stays unchanged.
        /// </summary>
        public bool Broadcast 
        { 
            get => broadcast;
            set
            {
                broadcast = value;

                if (broadcast)
                {
                    sendIdentifier = (messageId + 1) << 16 | 0xFF << 8 | sourceAddress;
                }
                else
                {
                    sendIdentifier = messageId << 16 | destinationAddress << 8 | sourceAddress;
                }
            }
        }
        /// <summary>
        /// Setting it rebuilds both identifiers, but the acceptance filter set by ApplyCANSettings
        /// keeps the old receive identifier until that method is called again.
        /// </summary>
        public uint MessageId
        {
            get => messageId;
            set
            {
                messageId = value;

                if (broadcast)
                {
                    sendIdentifier = (messageId + 1) << 16 | 0xFF << 8 | sourceAddress;
                }
                else
                {
                    sendIdentifier = messageId << 16 | destinationAddress << 8 | sourceAddress;
                }

                // The receive identifier swaps the two address bytes relative to the non-broadcast
                // send identifier: 0x18DAF1EE against 0x18DAEEF1 with the defaults.
                receiveIdentifier = messageId << 16 | sourceAddress << 8 | destinationAddress;
            }
        }
        /// <summary>
        /// The value is shifted into bits 8 to 15 of the send identifier and bits 0 to 7 of the
        /// receive identifier, so values above 255 spill into the neighbouring fields of the
        /// identifier.
        /// </summary>
        public uint DestinationAddress
        {
            get => destinationAddress;
            set
            {
                destinationAddress = value;

                if (broadcast)
                {
                    sendIdentifier = (messageId + 1) << 16 | 0xFF << 8 | sourceAddress;
                }
                else
                {
                    sendIdentifier = messageId << 16 | destinationAddress << 8 | sourceAddress;
                }

                receiveIdentifier = messageId << 16 | sourceAddress << 8 | destinationAddress;
            }
        }
        /// <summary>
        /// The source address sits in bits 0 to 7 of the send identifier and bits 8 to 15 of the
        /// receive identifier; as with the other setters, ApplyCANSettings must run again for the
        /// filter to follow.
        /// </summary>
        public uint SourceAddress
        {
            get => sourceAddress;
            set
            {
                sourceAddress = value;

                if (broadcast)
                {
                    sendIdentifier = (messageId + 1) << 16 | 0xFF << 8 | sourceAddress;
                }
                else
                {
                    sendIdentifier = messageId << 16 | destinationAddress << 8 | sourceAddress;
                }

                receiveIdentifier = messageId << 16 | sourceAddress << 8 | destinationAddress;
            }
        }
        /// <summary>
        /// Result of the last CheckResponse call in SendMessage; null means the response passed the
        /// check.
        /// </summary>
        IUDSException? UDSException;
        /// <summary>
        /// Holds the request while it is being built and sent, then is replaced by the decoded
        /// reply inside SendMessage, so each request reads its results from it straight after
        /// SendMessage returns. The timer callback writes it too, which is why each request builds
        /// and reads it while holding the semaphore.
        /// </summary>
        UDSMessage? UDSMessage;

        /// <summary>
        /// The identifiers are computed first because ApplyCANSettings uses receiveIdentifier for
        /// the acceptance filter. The constructor throws when bus-on fails or when CANLib rejects
        /// any setting in ApplyCANSettings.
        /// </summary>
        public UDSOnCANLib(int channel)
        {
            receiveIdentifier = messageId << 16 | sourceAddress << 8 | destinationAddress;
            sendIdentifier = messageId << 16 | destinationAddress << 8 | sourceAddress;

            canlibhandle = Canlib.canOpenChannel(channel, 0);
            Canlib.canStatus status = Canlib.canBusOn(canlibhandle);
            int code = 0;
            Canlib.canIoCtl(canlibhandle, 41, out code);
            // Only the canBusOn status decides here; the result of the canIoCtl call just above is
            // not checked.
            if (status != Canlib.canStatus.canOK)
            {
                throw new SyleliaException($"Could not open canlib handle! Cause {status}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
            }
            ApplyCANSettings();
        }

        /// <summary>
        /// Takes the bus off and closes the handle before disposing the timer.
        /// </summary>
        public void Dispose()
        {
            WriteTrace("Disposing of [UDSOnCANLib]");
            Canlib.canBusOff(canlibhandle);
            Canlib.canClose(canlibhandle);
            timer.Dispose();
        }

        /// <summary>
        /// Sets the extended identifier preference, the acceptance mask and code, then the bitrate,
        /// throwing on the first call CANLib rejects. The mask 0xFFFFFF compares only the low 24
        /// bits of incoming extended identifiers with receiveIdentifier, so with the defaults any
        /// frame ending in 0xDAF1EE is accepted whatever bits lie above bit 23. Call it again after
        /// changing identifiers or BaudRateType.
        /// </summary>
        public void ApplyCANSettings()
        {
            Canlib.canStatus status;
            switch (MessageType)
            {
                case IUDSOnCAN.EnumMessageType.Extended:
                    status = Canlib.canIoCtl(canlibhandle, Canlib.canIOCTL_PREFER_EXT, out int code);
                    if (status != Canlib.canStatus.canOK)
                    {
                        throw new SyleliaException($"Could not set identifier preference! Cause: {status}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
                    }
                    status = Canlib.canAccept(canlibhandle, 0xFFFFFF, Canlib.canFILTER_SET_MASK_EXT);
                    if (status != Canlib.canStatus.canOK)
                    {
                        throw new SyleliaException($"Could not set identifier mask! Cause: {status}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
                    }
                    status = Canlib.canAccept(canlibhandle, (int)receiveIdentifier, Canlib.canFILTER_SET_CODE_EXT);
                    if (status != Canlib.canStatus.canOK)
                    {
                        throw new SyleliaException($"Could not set identifier code! Cause: {status}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
                    }
                    status = Canlib.canSetBusParams(canlibhandle, baudRate, 0, 0, 0, 0);
                    if (status != Canlib.canStatus.canOK)
                    {
                        throw new SyleliaException($"Could not set the baud rate! Cause: {status}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
                    }
                    break;
                case IUDSOnCAN.EnumMessageType.Standard:
                    throw new NotImplementedException("Support for standard length identifiers not implemented");
                default:
                    throw new ArgumentOutOfRangeException(nameof(MessageType));
            }
        }

        /// <summary>
        /// Sends the session-control request and requires the first reply data byte to echo
        /// subFunction, otherwise throws a user-visible error. Only on success does it mark the
        /// session open, attach the tester-present handler and enable the repeating timer, which
        /// fires every period ms until something stops it.
        /// </summary>
        public void OpenDiagnosticSession(byte subFunction)
        {
            WriteTrace($"Opening diagnostic session with sub function [0x{subFunction:X2}]");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildDiagSessionMessage(subFunction);
                    
                    SendMessage();
                    
                    // Data here is the reply stored by SendMessage, not the request built above.
                    if (UDSMessage.Data[0] != subFunction)
                    {
                        throw new SyleliaException("Could not open diagnostic session", WPResources.WPFriendlyError0x03, WPResources.CheckConnectionToECU, Common.XCut.Enum.EnumErrorCode.UserVisibleError);
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }

            // Set before the timer starts, so every later exchange, tester present included, may
            // use SendMessage's session retries.
            inSession = true;
            // set up callback method for tester present
            timer.Elapsed += (object sender, ElapsedEventArgs arg) => SendTesterPresent();

            timer.AutoReset = true;  // this will repeat the callback infinite times
            timer.Enabled = true;    // This will start the tester present messages
        }
        /// <summary>
        /// Only stops the timer: it sends nothing to the node and leaves inSession set. Any later
        /// request method calls timer.Start again, which resumes tester present.
        /// </summary>
        public void CloseDiagnosticSession()
        {
            WriteTrace($"Stopping tester present messages");
            // Stop sending tester present messages when diagnostic session ended
            timer.Stop();
        }
        /// <summary>
        /// Runs on the timer thread; it blocks on the semaphore until any request in progress
        /// finishes, then sends one tester-present request. Exceptions thrown here are not seen by
        /// the callers of the request methods.
        /// </summary>
        public void SendTesterPresent()
        {
            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildTesterPresentMessage();
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }
        }
        /// <summary>
        /// Two round trips under one semaphore hold: request a seed, then send the key computed
        /// from the seed bytes in the reply. securityFunction receives Data[1..1+keyLength] and the
        /// level and must return a non-null key; without it a built-in 16-bit calculation is used.
        /// </summary>
        public void OpenSecureSession(byte securityLevel, Func<byte[], byte, byte[]> securityFunction = null, byte keyLength = 2)
        {
            WriteTrace($"Opening secure session with security level [0x{securityLevel:X2}]");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRequestSeedMessage(securityLevel);
                    
                    SendMessage();
                    
                    // calculate and send key
                    if (securityFunction != null)
                    {
                        // The range throws if the reply carries fewer than 1 + keyLength data
                        // bytes.
                        byte[] key = securityFunction(UDSMessage.Data[1..(1 + keyLength)], securityLevel) ?? throw new SyleliaException("Null key returned by calculation method");
                        UDSMessage = UDSMessage.BuildSendKeyMessage(securityLevel, key, keyLength);
                    }
                    else
                    {
                        // Reversing before BitConverter turns the big-endian seed into the host
                        // value on a little-endian machine, and only the first two bytes of the
                        // reversed slice are read, so keyLength must be at least 2. Example: seed
                        // bytes 0x12 0x34 give 0x1234 = 4660.
                        ushort seedValue = BitConverter.ToUInt16(UDSMessage.Data[1..(1 + keyLength)].Reverse().ToArray());
                        // Continuing the example: 171 * 4660 = 796860, modulo 30269 leaves 9866 =
                        // 0x268A, and 0x268A ^ 0x3686 = 0x100C.
                        ushort resultValue = (ushort)((171 * seedValue % 30269 & 0xFFFF) ^ 0x3686);
                        // The key goes out big-endian again, so the example sends 0x10 0x0C.
                        UDSMessage = UDSMessage.BuildSendKeyMessage(securityLevel, BitConverter.GetBytes(resultValue).Reverse().ToArray(), keyLength);
                    }
                    
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// blockLength is decoded from the reply: Data[1] says how many bytes follow from Data[2],
        /// read big-endian. Example: Data[1] = 2 and Data[2..3] = 0x06 0xA4 give 1700. With more
        /// than 4 length bytes the earliest ones are shifted out of the int.
        /// </summary>
        public void AddFileRequest(string fileName, byte dataFormat, ulong fileLength, out int blockLength)
        {
            WriteTrace("Requesting adding file \"" + fileName + "\"");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRequestFileTransfer(UDSMessage.FileTransferMode.AddFile, fileName, dataFormat, fileLength);
                    
                    SendMessage();
                    
                    byte lengthFormatIdentifier = UDSMessage.Data[1];
                    {
                        blockLength = 0;

                        for (int i = 0; i < lengthFormatIdentifier; i++)
                        {
                            blockLength = blockLength << 8;
                            blockLength = blockLength + UDSMessage.Data[2 + i];
                        }
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// Sends fileLength with the resume request and overwrites it with the position read back,
        /// so on return the caller's variable holds the offset where the upload goes on.
        /// </summary>
        public void ResumeFileRequest(string fileName, ref ulong fileLength)
        {
            WriteTrace("Requesting resuming of file \"" + fileName + "\"");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRequestFileTransfer(UDSMessage.FileTransferMode.ResumeFile, fileName, 0, fileLength);
                    
                    SendMessage();

                    // After the block length (Data[1] bytes from Data[2]) and the data format comes
                    // the 8-byte big-endian file position the unit already holds, where the upload
                    // goes on.
                    int position = 3 + UDSMessage.Data[1];
                    // Example: Data[1] = 2 puts the position in Data[5] to Data[12]; a shorter
                    // reply makes the indexing throw.
                    fileLength = 0;

                    for (int i = 0; i < 8; i++)
                    {
                        fileLength = fileLength << 8;
                        fileLength = fileLength + UDSMessage.Data[position + i];
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// The delete request carries a data format and length of zero; the reply gets no check
        /// beyond the one in SendMessage.
        /// </summary>
        public void DeleteFileRequest(string fileName)
        {
            WriteTrace("Requesting removal of file \"" + fileName + "\"");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRequestFileTransfer(UDSMessage.FileTransferMode.DeleteFile, fileName, 0, 0);
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// Splits data into chunkSize pieces and sends one transfer-data request per piece while
        /// holding the semaphore throughout, so tester present stays off for the whole upload. The
        /// block counter starts at 1 and rises by one per piece.
        /// </summary>
        public void TransferData(byte[] data, CancellationToken cancellationToken, Action<int>? reportProgress = null, ushort chunkSize = 1700)
        {
            WriteTrace("Transferring data");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    // A null callback becomes a no-op so the calls below need no null checks.
                    reportProgress ??= delegate { };
                    reportProgress(0);

                    // Example: 4000 bytes with the default 1700 give pieces of 1700, 1700 and 600.
                    // Empty data gives no pieces, so only 0 and 100 are reported.
                    var packets = ChunkArray(data, chunkSize);
                    var total = packets.Count;
                    var counter = 1;
                    var invalidPackets = 1;

                    foreach (var packet in packets)
                    {
                        var before = DateTime.Now;
                        
                        UDSMessage = UDSMessage.BuildTransferDataMessage(counter, packet);
                        
                        SendMessage();
                        
                        Trace.WriteLine($"************{invalidPackets++} out of {packets.Count}************");
                        // Percentage after the current piece, truncated: with 3 pieces the reports
                        // are 33, 66 and 100, followed by 100 again after the loop.
                        reportProgress((int)((float)counter / (float)total * 100));
                        counter++;
                        // Cancellation is checked only after a piece is sent, so the piece in
                        // flight completes; the OperationCanceledException still releases the
                        // semaphore but skips the timer restart.
                        cancellationToken.ThrowIfCancellationRequested();
                    }
                    reportProgress(100);
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// Sends a single transfer-data block; the caller supplies and tracks the block counter.
        /// </summary>
        public void SendDataPacket(byte[] data, int counter)
        {
            WriteTrace("Transferring data");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildTransferDataMessage(counter, data);
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// Returns the reply message stored by SendMessage; its content is not checked here.
        /// </summary>
        public UDSMessage ReadDataByIdentifier(UInt16 RDI)
        {
            WriteTrace($"Reading data by identifier \"{RDI:X}\"");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildReadByIdentifierMessage(RDI);
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();

            return UDSMessage;
        }
        /// <summary>
        /// The reply is returned without checking that it echoes RDI.
        /// </summary>
        public UDSMessage WriteDataByIdentifier(UInt16 RDI, byte[] data)
        {
            WriteTrace($"Writing data by identifier \"{RDI:X}\"");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildWriteDataByIdentifierMessage(RDI, data);
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();

            return UDSMessage;
        }
        /// <summary>
        /// Sends the transfer-exit request; only the response check in SendMessage applies.
        /// </summary>
        public void TransferExitRequest()
        {
            WriteTrace("Requesting transfer exit");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildTransferExitRequest();
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// Sends the stop sub-function for routine; only the response check in SendMessage applies.
        /// </summary>
        public void StopRoutineControl(UInt16 routine)
        {
            WriteTrace($"Requesting stop of routine [0x{routine:X4}]");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRoutineControlMessage(UDSMessage.RoutineControlOption.StopRoutine, routine);
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// After sending, requires the reply to echo sub-function 0x01 and the routine id
        /// big-endian in Data[1] and Data[2]. Example: routine 0x0203 expects 0x01, 0x02, 0x03.
        /// </summary>
        public UDSMessage StartRoutineControl(UInt16 routine, IEnumerable<byte> options)
        {
            WriteTrace($"Requesting start of routine [0x{routine:X4}]");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRoutineControlMessage(UDSMessage.RoutineControlOption.StartRoutine, routine, options.ToArray());
                    
                    SendMessage();
                    
                    if (UDSMessage.Data[0] != 0x01 || UDSMessage.Data[1] != (routine & 0xFF00) >> 8 || UDSMessage.Data[2] != (routine & 0x00FF))
                    {
                        throw new SyleliaException("Failed to start routine", Common.XCut.Enum.EnumErrorCode.UserVisibleError);
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();

            return UDSMessage;
        }
        /// <summary>
        /// Returns the reply without the echo check that StartRoutineControl applies.
        /// </summary>
        public UDSMessage RequestRoutineResult(UInt16 routine, IEnumerable<byte> options)
        {
            WriteTrace($"Requesting result of routine [0x{routine:X4}]");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRoutineControlMessage(UDSMessage.RoutineControlOption.RequestRoutineResult, routine, options.ToArray());
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();

            return UDSMessage;
        }
        /// <summary>
        /// blockSize comes from the reply: the high nibble of Data[0] gives how many bytes at the
        /// end of Data hold it.
        /// </summary>
        public void RequestDownload(byte dataFormatIdentifier, byte[] memoryAddress, byte[] memorySize, out uint blockSize)
        {
            WriteTrace($"Requesting download to [{BitConverter.ToString(memoryAddress)}] with size [{BitConverter.ToString(memorySize)}]");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildRequestDownloadMessage(dataFormatIdentifier, memoryAddress, memorySize);
                    
                    SendMessage();
                    
                    int length = UDSMessage.Data[0] >> 4;
                    byte[] maximumNumberOfBlockLengthBytes = new byte[4];
                    
                    for (int i = 0; (i < length); i++)
                    {
                        // Copying from the end backwards fills the array least significant byte
                        // first. Example: Data = 0x20 0x04 0x02 gives length 2, array 0x02 0x04
                        // 0x00 0x00 and blockSize 0x0402 = 1026 on a little-endian machine. A
                        // nibble above 4 indexes past the 4-byte array and throws.
                        maximumNumberOfBlockLengthBytes[i] = UDSMessage.Data[^(1 + i)];
                    }

                    blockSize = BitConverter.ToUInt32(maximumNumberOfBlockLengthBytes);
                }

            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// The builder gets the flag, and the reply's first byte must echo 0x01 for on or 0x02 for
        /// off, otherwise a user-visible error is thrown.
        /// </summary>
        public void ControlDTCSettings(bool on)
        {
            WriteTrace("Controlling DTC Settings: " + (on ? "ON" : "OFF"));
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildControlDTCSettingsMessage(on);
                    
                    SendMessage();
                    
                    if (UDSMessage.Data[0] != (on ? 0x01 : 0x02))
                    {
                        throw new SyleliaException("ControlDTCSettings failed", Common.XCut.Enum.EnumErrorCode.UserVisibleError);
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// memorySelection goes into the request only when it has a value; the trace line shows it
        /// the same way.
        /// </summary>
        public void ClearDiagnosticInformation(byte dtcHighByte, byte dtcMidByte, byte dtcLowByte, byte? memorySelection = null)
        {
            WriteTrace($"Clearing DTC: X{dtcHighByte:X2} X{dtcMidByte:X2} X{dtcLowByte:X2}{(memorySelection.HasValue ? $"X{memorySelection:X2}" : "")}");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildClearDiagnosticInformationMessage(dtcHighByte, dtcMidByte, dtcLowByte, memorySelection);
                    SendMessage();
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }
        /// <summary>
        /// Checks that the reply echoes resetType, then blocks while still holding the semaphore,
        /// which keeps other requests and tester present waiting during the delay. It does not
        /// restart the timer, so tester present stays off until another request method calls
        /// timer.Start.
        /// </summary>
        public void ECUReset(byte resetType)
        {
            WriteTrace($"ECU Reset: X{resetType:X2}");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildECUResetMessage(resetType);
                    
                    SendMessage();
                    
                    if (UDSMessage.Data[0] != resetType)
                    {
                        throw new SyleliaException("ECU Reset failed", Common.XCut.Enum.EnumErrorCode.UserVisibleError);
                    }

                    // Wait for power down time if we're doing a Power Down, otherwise wait 1500 ms
                    if (resetType == 0x04 || resetType == 0x05)    // Power Down
                    {
                        // Data[1] is used as a count of seconds with one added; example: Data[1] =
                        // 3 gives a 4000 ms wait.
                        Task.Delay((UDSMessage.Data[1] + 1) * 1000).Wait();
                    }
                    else
                    {
                        Task.Delay(1500).Wait();
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }
        }
        /// <summary>
        /// The two node id bytes default to 0 and go to the builder as given; the reply must echo
        /// subFunction.
        /// </summary>
        public void CommunicationControl(byte subFunction, byte commsType, byte nodeIdentificationNumberHB = 0, byte nodeIdentificationNumberLB  = 0)
        {
            WriteTrace($"Communication Control: X{subFunction:X2}");
            timer.Stop();

            try
            {
                semaphore.WaitOne();
                {
                    UDSMessage = UDSMessage.BuildCommunicationControl(subFunction, commsType, nodeIdentificationNumberHB, nodeIdentificationNumberLB);
                    
                    SendMessage();
                    
                    if (UDSMessage.Data[0] != subFunction)
                    {
                        throw new SyleliaException("Communication control failed", Common.XCut.Enum.EnumErrorCode.UserVisibleError);
                    }
                }
            }
            finally
            {
                semaphore.Release();
            }

            // enable periodic tester present messages
            timer.Start();
        }

        /// <summary>
        /// Send UDS message to abstraction layer (converted to a CAN frame)
        /// </summary>
        /// <param name="timeout">time to wait for negative response if response expected, if 0 then don't expect a response</param>
        /// <param name="retriesLeft">Max amount of retries before throwing exception</param>
        /// <exception cref="SyleliaException"></exception>
        void SendMessage(ushort timeout = 1000, byte retriesLeft = 3)
        {
            // Kept so a retry can resend the original request, since the loop below overwrites
            // UDSMessage with each reply.
            var request = UDSMessage;
            try
            {
                // Up to five sends per call: the post-decrement in the loop condition leaves
                // retries at 4, 3, 2, 1 and 0, and CheckForTimeout throws once it is 0, so a fifth
                // unsuccessful attempt ends the loop with an UnknownError.
                byte retries = 5;
                bool pendingACK = false, success = false;
                // Payload and SID are taken from the request before UDSMessage is replaced, so
                // each resend and each response check uses the request's values.
                byte[] payload = UDSMessage.RawMessage;
                byte sid = UDSMessage.SID;

                while (!pendingACK && retries-- > 0)
                {
                    SendMessageCANLib(sendIdentifier, payload);
                    
                    var before = DateTime.Now;
                    // A read that times out throws CommsTimeout straight out of the loop to the
                    // catch blocks instead of using up the remaining loop attempts.
                    UDSMessage = new UDSMessage(WaitMessageCANLib(receiveIdentifier, timeout));
                    Trace.WriteLine("Waiting for response: " + ((DateTime.Now) - before).TotalMilliseconds);

                    do
                    {
                        // CheckResponse compares the reply with the request SID. For code 0x78
                        // HandleNegativeResponse waits for the next reply and returns true, so
                        // this loop checks that new reply; for code 0x21 it returns false and the
                        // outer loop sends again. Any other failure throws out of here.
                        if ((UDSException = UDSMessage.CheckResponse(sid, UDSMessage)) != null)
                        {
                            pendingACK = HandleNegativeResponse(UDSException);
                        }
                        else
                        {
                            success = true;
                            break;
                        }
                    }
                    while (pendingACK);

                    if (success)
                    {
                        break;
                    }

                    // Reached only after a 0x21 reply; throws once the attempts are used up.
                    CheckForTimeout(retries);

                    Task.Delay(100);
                }
            }
            catch (SyleliaCommunicationException)
            {
                //if it is the first message, it is possible the ECU was still booting
                if (inSession && retriesLeft > 0)
                {
                    // The recursion restarts from UDSMessage, which is first set back to the
                    // original request.
                    UDSMessage = request;
                    // Resends with 150 as the timeout and one retry fewer; from the default of 3
                    // this allows three further calls, each with its own five attempts.
                    SendMessage(150, --retriesLeft);
                }
                else
                {
                    throw; //re-throw
                }
            }
            catch (SyleliaException ex)
            {
                // CommsTimeout from ReadFrameCANLib and UnknownError from CheckForTimeout are
                // retried the same way, but only inside a session; any other error code is
                // rethrown at once.
                if ((ex.ErrorCode == Common.XCut.Enum.EnumErrorCode.CommsTimeout || ex.ErrorCode == Common.XCut.Enum.EnumErrorCode.UnknownError) && 
                    inSession && 
                    (retriesLeft > 0))
                {
                    UDSMessage = request;
                    SendMessage(150, --retriesLeft);
                }
                else
                {
                    throw; //re-throw
                }
            }
        }
        /// <summary>
        /// Send CAN frame using CANLib
        /// </summary>
        /// <param name="identifier"></param>
        /// <param name="payload"></param>
        /// <exception cref="SyleliaException"></exception>
        void SendMessageCANLib(uint identifier, byte[] payload)
        {
            // Payloads of up to 7 bytes go out as one single frame; longer ones are segmented and
            // sent with flow control.
            try
            {
                if (payload.Length <= 7)
                {
                    SendShortMessageCANLib(identifier, payload);
                    return;
                }

                IEnumerable<byte[]> frames = BuildCanFrames(payload);
                Trace.WriteLine("Messages: " + frames.Count());

                FlowState flowState = FlowState.Continue;

                Canlib.canStatus ret;
                byte frameCounter = 1;
                byte separationTime = 10;
                bool noFurtherFlowControl = false;
                // frameCounter starts at 1, so the first frame goes out without waiting. Once the
                // counter has counted down to 0, a flow control frame is read before the next
                // frame. Its block size reloads the counter. A block size of 0 sets noFurtherFlowControl, and
                // every remaining frame is then sent without reading another flow control frame.
                foreach (var frame in frames)
                {
                    // Every frame from BuildCanFrames is 8 bytes long, so this throw is not
                    // reached with the frames built here.
                    if (frame.Length != 8)
                    {
                        throw new ArgumentOutOfRangeException("message");
                    }

                    if (!noFurtherFlowControl && frameCounter < 1)
                    {
                        // A Wait flow state makes it read another flow control frame; any other
                        // state ends the loop and sending goes on.
                        do
                        {
                            var response = ReadFrameCANLib();

                            (flowState, frameCounter, separationTime) = ParseFlowControlFrame(response);

                            if (frameCounter == 0)
                            {
                                noFurtherFlowControl = true;
                            }
                        }
                        while (flowState == FlowState.Wait);
                    }

                    // Once noFurtherFlowControl is set the byte counter wraps below 0, which has
                    // no effect because the check above tests the flag first.
                    --frameCounter;

                    // Consecutive frames keep the separation time from the last flow control frame.
                    if ((frame[0] & 0xF0) == 0x20 && separationTime > 0)
                    {
                        // Values up to 0x7F are milliseconds, 0xF1 to 0xF9 become 1 ms and any
                        // other value sleeps 127 ms. Example: 0x0A sleeps 10 ms, 0xF5 sleeps 1 ms,
                        // 0x80 sleeps 127 ms. The first frame is not a consecutive frame, so it
                        // never waits.
                        Thread.Sleep(separationTime <= 0x7F ? separationTime : (separationTime >= 0xF1 && separationTime <= 0xF9 ? 1 : 0x7F));
                    }

                    //send can of flag is set to extended then set to 4
                    ret = Canlib.canWriteWait(canlibhandle, (int)sendIdentifier, frame, 8, MessageType == IUDSOnCAN.EnumMessageType.Extended ? Canlib.canMSG_EXT : 0, 200);

                    if (ret != Canlib.canStatus.canOK)
                    {
                        throw new SyleliaException($"Writing CAN frame failed! Cause: {ret}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
                    }
                }

            }
            catch (SyleliaException)
            {
                throw;
            }
            catch(Exception)
            {
                // Any other exception, the ArgumentOutOfRangeException above included, is wrapped
                // as a CommunicationError, while the project's own exceptions pass through
                // unchanged.
                throw new SyleliaException("Unknown CAN comms error occured!", Common.XCut.Enum.EnumErrorCode.CommunicationError);
            }
        }
        byte[] ReadFrameCANLib()
        {
            // Waits at most readTimeout ms (1000 by default) for any accepted frame. No message in
            // that time becomes a CommsTimeout, which SendMessage may retry.
            Canlib.canStatus ret = Canlib.canReadWait(canlibhandle, out int _, buffer, out int dlc, out int _, out long _, readTimeout);
            if (ret == Canlib.canStatus.canERR_NOMSG)
            {
                throw new SyleliaException("CAN comms have timed out!", Common.XCut.Enum.EnumErrorCode.CommsTimeout);
            }

            if (ret != Canlib.canStatus.canOK)
            {
                throw new SyleliaException($"Reading CAN message failed! Cause: {ret}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
            }

            // The range makes a copy, so the result survives the next read into buffer.
            return buffer[..dlc];
        }
        /// <summary>
        /// Takes the flow state from the low nibble of byte 0, the block size from byte 1 and the
        /// separation time from byte 2; any other frame type throws a CommunicationError, and a
        /// frame shorter than 3 bytes makes the indexing throw.
        /// </summary>
        static (FlowState state, byte blockSize, byte timeout) ParseFlowControlFrame(byte[] frame)
        {
            FlowState flowState;
            byte blockSize;
            byte timeout;
            if (DetermineFrame(frame) == FrameType.FlowControl)
            {
                // Low nibbles 0, 1 and 2 map to Continue, Wait and Overflow; other values cast to
                // an unnamed FlowState, which the sender loop handles like Continue because it
                // tests only for Wait.
                flowState = (FlowState)(frame[0] & 0x0F);
                blockSize = frame[1];
                timeout = frame[2];
            }
            else
            {
                throw new SyleliaException("Expected Flow Control Frame", Common.XCut.Enum.EnumErrorCode.CommunicationError);
            }

            return (flowState, blockSize, timeout);
        }
        /// <summary>
        /// Classifies by the high nibble of the first byte; a high nibble of 4 or more throws a
        /// CommunicationError.
        /// </summary>
        static FrameType DetermineFrame(byte[] frame) => (frame[0] & 0xF0) switch
        {
            0 => FrameType.SingleFrame,
            0x10 => FrameType.FirstFrame,
            0x20 => FrameType.ConsecutiveFrame,
            0x30 => FrameType.FlowControl,
            _ => throw new SyleliaException($"Unknown CAN frame type encountered {frame[0] & 0xF0}", Common.XCut.Enum.EnumErrorCode.CommunicationError),
        };
        /// <summary>
        /// Builds a first frame with a 12-bit length and 6 data bytes, then consecutive frames of 7
        /// bytes each, padding the last with 0xFF. Example: 20 bytes give 0x10 0x14 plus bytes 0 to
        /// 5, then 0x21 with bytes 6 to 12, then 0x22 with bytes 13 to 19. The caller uses it only
        /// for more than 7 bytes, which guarantees the 6 bytes the first frame reads.
        /// </summary>
        static IEnumerable<byte[]> BuildCanFrames(byte[] data)
        {
            List<byte[]> frames = new();

            bool first = true;
            byte index = 0;
            for (int i = 0; i < data.Length;)
            {
                byte[] frame = new byte[8];

                if (first)
                {
                    first = !first;
                    // Only lengths up to 4095 fit the 12 bits; higher bits of data.Length are
                    // dropped.
                    frame[0] = (byte)(0x10 | (data.Length & 0xF00) >> 8);
                    frame[1] = (byte)(data.Length & 0x0FF);
                    frame[2] = data[i + 0];
                    frame[3] = data[i + 1];
                    frame[4] = data[i + 2];
                    frame[5] = data[i + 3];
                    frame[6] = data[i + 4];
                    frame[7] = data[i + 5];

                    i += 6;
                }
                else
                {
                    // The first consecutive frame carries 1 because index was already advanced
                    // after the first frame; the number wraps from 15 to 0.
                    frame[0] = (byte)(0x20 | index);
                    // Each position takes the next data byte while one is left and 0xFF after the
                    // end.
                    frame[1] = (byte)(data.Length >= (i + 1) ? data[i + 0] : 0xFF);
                    frame[2] = (byte)(data.Length >= (i + 2) ? data[i + 1] : 0xFF);
                    frame[3] = (byte)(data.Length >= (i + 3) ? data[i + 2] : 0xFF);
                    frame[4] = (byte)(data.Length >= (i + 4) ? data[i + 3] : 0xFF);
                    frame[5] = (byte)(data.Length >= (i + 5) ? data[i + 4] : 0xFF);
                    frame[6] = (byte)(data.Length >= (i + 6) ? data[i + 5] : 0xFF);
                    frame[7] = (byte)(data.Length >= (i + 7) ? data[i + 6] : 0xFF);

                    i += 7;
                }

                //update sequence number
                index = (byte)((index + 1) % 16);

                frames.Add(frame);
            }

            return frames;
        }
        /// <summary>
        /// Prefixes the length byte and writes only length + 1 bytes without padding. Example:
        /// payload 0x3E 0x00 goes out as 0x02 0x3E 0x00 with a DLC of 3.
        /// </summary>
        void SendShortMessageCANLib(uint identifier, byte[] payload)
        {
            if (payload.Length > 7)
            {
                throw new InvalidOperationException($"Payload length too large, maximum of 7 allowed, instead found {payload.Length}!");
            }

            byte[] bytes = new[] { (byte)payload.Length }.Concat(payload).ToArray();


            Canlib.canStatus ret = Canlib.canWriteWait(canlibhandle, (int)identifier, bytes, bytes.Length, MessageType == IUDSOnCAN.EnumMessageType.Extended ? Canlib.canMSG_EXT : 0, 200);

            if (ret != Canlib.canStatus.canOK)
            {
                throw new SyleliaException($"Could not write message to channel! Cause: {ret}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
            }

            Trace.WriteLine("CAN frame written: " + BitConverter.ToString(bytes).Replace('-', ' '));
        }
        /// <summary>
        /// Reads frames until the announced length is used up. frameCounter starts at 1, so the
        /// first frame is read without sending anything; after it, and after every 20 further
        /// frames, a flow control frame (Continue, block size 20, separation 0x02) is sent before
        /// the next read. A single frame ends the loop after one read because its length reaches 0
        /// at once.
        /// </summary>
        byte[] WaitMessageCANLib(uint identifier, int timeout)
        {
            try
            {
                List<byte> bytes = new();
                uint length = 0;
                uint index = 0;

                byte frameCounter = 1;
                do
                {
                    if (frameCounter < 1)
                    {
                        SendCanFlowControlMessage(sendIdentifier, FlowState.Continue, 20, 0x02);
                        frameCounter = 20;
                    }

                    var response = ReadFrameCANLib();
                    
                    Trace.WriteLine("CAN frame: " + BitConverter.ToString(response));
                    bytes.AddRange(ParseFrame(response, ref length));
                    if (length == 0)
                    {
                        Trace.WriteLine("Got CAN message: " + BitConverter.ToString(bytes.ToArray()));
                        return bytes.ToArray();
                    }
                    --frameCounter;
                } while (length != 0);

                Trace.WriteLine("Got CAN message: " + BitConverter.ToString(bytes.ToArray()));
                return bytes.ToArray();

            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception)
            {
                // Any exception other than the project's own, such as the
                // ArgumentOutOfRangeException ParseFrame throws for a flow control frame, is
                // wrapped as a CommunicationError.
                throw new SyleliaException("Unknown CAN comms error!", Common.XCut.Enum.EnumErrorCode.CommunicationError);
            }
        }
        /// <summary>
        /// Pads the frame to 8 bytes with 0xFF after the flow state, block size and separation
        /// time.
        /// </summary>
        void SendCanFlowControlMessage(uint identifier, FlowState flowState, byte blockSize, byte timeout)
        {
            byte[] flowControlFrame = new byte[]
            {
                (byte)(0x30 | (byte)flowState),
                blockSize,
                timeout,
                0xFF,
                0xFF,
                0xFF,
                0xFF,
                0xFF
            };

            Canlib.canStatus ret = Canlib.canWriteWait(canlibhandle, (int)identifier, flowControlFrame, flowControlFrame.Length, MessageType == IUDSOnCAN.EnumMessageType.Extended ? Canlib.canMSG_EXT : 0, 200);

            if (ret != Canlib.canStatus.canOK)
            {
                throw new SyleliaException($"Could not write message to channel! Cause: {ret}", Common.XCut.Enum.EnumErrorCode.CommunicationError);
            }

            Trace.WriteLine($"CAN flow frame written, [canlib handle: {canlibhandle:X8}][Identifier: {identifier:X8}], [Payload: {BitConverter.ToString(flowControlFrame).Replace('-', ' ')}]");
        }
        /// <summary>
        /// Returns the data bytes carried by frame and updates length to the count still expected.
        /// Single and first frames set length from their header; consecutive frames only subtract.
        /// Example: first frame 0x10 0x14 sets 20 and takes 6 bytes, leaving 14; two consecutive
        /// frames take 7 each, leaving 0. Flow control frames throw.
        /// </summary>
        static byte[] ParseFrame(byte[] frame, ref uint length)
        {
            byte[] bytes;
            switch (DetermineFrame(frame))
            {
                case FrameType.SingleFrame:
                    length = (uint)(frame[0] & 0x0F);
                    bytes = frame.ToList().GetRange(1, (int)Math.Min(length, frame.Length - 1)).ToArray();
                    length -= (uint)Math.Min(length, frame.Length - 1);
                    return bytes;
                case FrameType.FirstFrame:
                    length = (uint)(((frame[0] & 0x0F) << 8) + frame[1]);
                    bytes = frame.ToList().GetRange(2, (int)Math.Min(length, frame.Length - 2)).ToArray();
                    length -= (uint)Math.Min(length, frame.Length - 2);
                    return bytes;
                case FrameType.ConsecutiveFrame:
                    // Takes at most 7 bytes, fewer for the last frame, so its 0xFF padding is
                    // dropped.
                    bytes = frame.ToList().GetRange(1, (int)Math.Min(length, frame.Length - 1)).ToArray();
                    length -= (uint)Math.Min(length, frame.Length - 1);
                    return bytes;
                default:
                    throw new ArgumentOutOfRangeException($"Unexpected CAN frame type - {DetermineFrame(frame)}");
            }
        }
        /// <summary>
        /// Exceptions that are not negative responses, and negative-response codes other than 0x21
        /// and 0x78, are rethrown. For 0x78 it waits for one more reply with readTimeout raised to
        /// timeout (2000 by default), stores it in UDSMessage and returns true so SendMessage
        /// checks that reply; for 0x21 it returns false so SendMessage resends.
        /// </summary>
        bool HandleNegativeResponse(IUDSException uDSException, ushort timeout = 2000)
        {
            if (uDSException is not NegativeResponseException)
            {
                throw (SyleliaException)uDSException;
            }

            switch (((NegativeResponseException)uDSException).ErrorCode)
            {
                case 0x21:
                    return false;
                case 0x78:
                    Trace.WriteLine("Request accepted, waiting");
                    readTimeout = timeout;
                    try
                    {
                        UDSMessage = new UDSMessage(WaitMessageCANLib(receiveIdentifier, timeout));
                    }
                    finally
                    {
                        readTimeout = 1000;
                    }
                    return true;
                default:
                    throw (SyleliaException)uDSException;
            }
        }
        /// <summary>
        /// chunkSize must be positive; with 0 the loop index never advances.
        /// </summary>
        static List<byte[]> ChunkArray(byte[] array, int chunkSize)
        {
            var output = new List<byte[]>();

            for (int i = 0; i < array.Length; i += chunkSize)
            {
                //write the last chunk to include number of remaining bytes or desired amount of bytes 
                //without adding extra empty (0) bytes to the array
                var size = Math.Min(chunkSize, array.Length - i);
                var temp = new byte[size];
                Array.Copy(array, i, temp, 0, size);
                output.Add(temp);
            }

            return output;
        }
        /// <summary>
        /// Called with the count left after the loop's post-decrement, so it throws on the attempt
        /// that leaves 0. UnknownError is one of the codes SendMessage's catch retries within a
        /// session.
        /// </summary>
        static void CheckForTimeout(byte retries)
        {
            if (retries < 1)
            {
                throw new SyleliaException("UDS communication timed out", Common.XCut.Enum.EnumErrorCode.UnknownError);
            }
        }

        /// <summary>
        /// Static method to get first valid CANLib channel number
        /// </summary>
        /// <returns>Channel number or -1 if no channel found</returns>
        public static int GetCANLibChannel()
        {
            // Initializes the library before enumerating, then returns the first channel whose
            // name does not contain "Virtual".
            Canlib.canInitializeLibrary();
            Canlib.canStatus status = Canlib.canEnumHardwareEx(out int channelCount);

            for (int i = 0; i < channelCount; i++)
            {
                try
                {
                    // Any exception for one channel, such as a name that is not a string, is
                    // swallowed and the search moves on to the next channel.
                    status = Canlib.canGetChannelData(i, Canlib.canCHANNELDATA_CHANNEL_NAME, out object data);
                    if (status == Canlib.canStatus.canOK && (!((string)data).Contains("Virtual")))
                    {
                        return i;
                    }
                }
                catch { }
            }

            Trace.WriteLine("[UDSOnCANLib] - Could not find a valid CANLib channel");
            return -1;
        }
        /// <summary>
        /// NoInlining keeps this method as its own stack frame, so frame 1 is the method that
        /// called WriteTrace and its name goes into the line.
        /// </summary>
        [MethodImpl(MethodImplOptions.NoInlining)]
        static void WriteTrace(string message)
        {
            var stackTrace = new StackTrace();           // get call stack
            var stackFrame = stackTrace.GetFrame(1);     // get calling method name

            if (stackFrame != null)
            {
                // Produces [UDSOnCANLib][thread id][caller] followed directly by the message, with
                // no separator.
                Trace.WriteLine($"[{nameof(UDSOnCANLib)}]" +
                                $"[{Environment.CurrentManagedThreadId}]" +
                                $"[{stackFrame.GetMethod().Name}]" +
                                message);
            }
        }
        /// <summary>
        /// Values equal the high-nibble patterns DetermineFrame switches on.
        /// </summary>
        enum FrameType { SingleFrame = 0x00, FirstFrame = 0x10, ConsecutiveFrame = 0x20, FlowControl = 0x30 }
        /// <summary>
        /// Values equal the low nibble of a flow control frame's first byte.
        /// </summary>
        enum FlowState { Continue = 0x00, Wait = 0x01, Overflow = 0x02 }
    }
}
