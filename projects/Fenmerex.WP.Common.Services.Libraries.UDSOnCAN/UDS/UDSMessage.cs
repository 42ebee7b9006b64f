using System;
using System.Collections.Generic;
using System.Text;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.UDS
{
    /// <summary>
    /// One ISO 14229 (UDS) message: the service identifier in byte 0, its parameters after it.
    /// The Build* methods make the requests the UDS links send; a response read from the bus is
    /// wrapped with the constructor and checked with CheckResponse.
    /// </summary>
    public class UDSMessage
    {
        public const byte DiagnosticSessionControlSID = 0x10;
        public const byte ECUResetSID = 0x11;
        public const byte ClearDiagnosticInformationSID = 0x14;
        public const byte ReadDataByIdentifierSID = 0x22;
        public const byte SecurityAccessSID = 0x27;
        public const byte CommunicationControlSID = 0x28;
        public const byte WriteDataByIdentifierSID = 0x2E;
        public const byte RoutineControlSID = 0x31;
        public const byte RequestDownloadSID = 0x34;
        public const byte TransferDataSID = 0x36;
        public const byte RequestTransferExitSID = 0x37;
        public const byte RequestFileTransferSID = 0x38;
        public const byte TesterPresentSID = 0x3E;
        public const byte ControlDTCSettingSID = 0x85;
        public const byte NegativeResponseSID = 0x7F;
        public const byte PositiveResponseOffset = 0x40;

        public const byte DTCOnSubFunction = 0x01;
        public const byte DTCOffSubFunction = 0x02;

        public enum FileTransferMode : byte
        {
            AddFile = 0x01,
            DeleteFile = 0x02,
            ResumeFile = 0x06,
            ADD_FILE = AddFile,
            DELETE_FILE = DeleteFile,
            RESUME_FILE = ResumeFile,
        }

        public enum RoutineControlOption : byte
        {
            StartRoutine = 0x01,
            StopRoutine = 0x02,
            RequestRoutineResult = 0x03,
            START_ROUTINE = StartRoutine,
            STOP_ROUTINE = StopRoutine,
            REQUEST_ROUTINE_RESULT = RequestRoutineResult,
        }

        public UDSMessage(byte[] rawMessage)
        {
            RawMessage = rawMessage ?? new byte[0];
        }

        /// <summary>The whole message as sent or received.</summary>
        public byte[] RawMessage { get; }

        /// <summary>Byte 0: the service identifier (a response carries SID + 0x40, or 0x7F).</summary>
        public byte SID => RawMessage.Length > 0 ? RawMessage[0] : (byte)0;

        /// <summary>The bytes after the service identifier.</summary>
        public byte[] Data => RawMessage.Length > 1 ? RawMessage[1..] : new byte[0];

        private static UDSMessage Build(byte sid, params byte[] parameters)
        {
            var raw = new byte[parameters.Length + 1];
            raw[0] = sid;
            parameters.CopyTo(raw, 1);
            return new UDSMessage(raw);
        }

        private static byte[] Concat(params byte[][] parts)
        {
            var all = new List<byte>();
            foreach (var part in parts)
                if (part != null)
                    all.AddRange(part);
            return all.ToArray();
        }

        public static UDSMessage BuildDiagSessionMessage(byte subFunction)
            => Build(DiagnosticSessionControlSID, subFunction);

        public static UDSMessage BuildTesterPresentMessage()
            => Build(TesterPresentSID, 0x00);

        public static UDSMessage BuildRequestSeedMessage(byte securityLevel)
            => Build(SecurityAccessSID, securityLevel);

        /// <summary>The key goes with the sub function after the seed request (level + 1).</summary>
        public static UDSMessage BuildSendKeyMessage(byte securityLevel, byte[] key, byte keyLength)
        {
            var keyBytes = new byte[keyLength];
            Array.Copy(key, keyBytes, Math.Min(key.Length, keyLength));
            return Build(SecurityAccessSID, Concat(new[] { (byte)(securityLevel + 1) }, keyBytes));
        }

        /// <summary>
        /// Mode, 2-byte name length, ASCII name; adding or resuming a file also sends the data
        /// format, the size length and the uncompressed and compressed sizes (both fileLength).
        /// </summary>
        public static UDSMessage BuildRequestFileTransfer(FileTransferMode mode, string fileName,
                                                          byte dataFormat, ulong fileLength)
        {
            byte[] name = Encoding.ASCII.GetBytes(fileName ?? string.Empty);
            byte[] header = { (byte)mode, (byte)(name.Length >> 8), (byte)name.Length };
            if (mode == FileTransferMode.DeleteFile)
                return Build(RequestFileTransferSID, Concat(header, name));

            byte sizeLength = (byte)(fileLength > uint.MaxValue ? 8 : 4);
            byte[] size = BigEndian(fileLength, sizeLength);
            return Build(RequestFileTransferSID, Concat(header, name, new[] { dataFormat, sizeLength }, size, size));
        }

        public static UDSMessage BuildTransferDataMessage(int blockSequenceCounter, byte[] data)
            => Build(TransferDataSID, Concat(new[] { (byte)(blockSequenceCounter & 0xFF) }, data));

        public static UDSMessage BuildReadByIdentifierMessage(UInt16 identifier)
            => Build(ReadDataByIdentifierSID, (byte)(identifier >> 8), (byte)identifier);

        public static UDSMessage BuildWriteDataByIdentifierMessage(UInt16 identifier, byte[] data)
            => Build(WriteDataByIdentifierSID, Concat(new[] { (byte)(identifier >> 8), (byte)identifier }, data));

        public static UDSMessage BuildTransferExitRequest()
            => Build(RequestTransferExitSID);

        public static UDSMessage BuildRoutineControlMessage(RoutineControlOption option, UInt16 routine,
                                                            byte[] options = null)
            => Build(RoutineControlSID, Concat(new[] { (byte)option, (byte)(routine >> 8), (byte)routine }, options));

        /// <summary>
        /// The address-and-length format byte holds the size length in the high nibble and the
        /// address length in the low one, so each must be 1 to 15 bytes.
        /// </summary>
        public static UDSMessage BuildRequestDownloadMessage(byte dataFormatIdentifier, byte[] memoryAddress,
                                                             byte[] memorySize)
        {
            if (memoryAddress == null || memoryAddress.Length < 1 || memoryAddress.Length > 0x0F
                || memorySize == null || memorySize.Length < 1 || memorySize.Length > 0x0F)
                throw new SyleliaException("Invalid memory address or size length for RequestDownload",
                                           EnumErrorCode.EcumemInvalidAddressFormat);
            byte format = (byte)((memorySize.Length << 4) | memoryAddress.Length);
            return Build(RequestDownloadSID, Concat(new[] { dataFormatIdentifier, format }, memoryAddress, memorySize));
        }

        public static UDSMessage BuildControlDTCSettingsMessage(bool on)
            => Build(ControlDTCSettingSID, on ? DTCOnSubFunction : DTCOffSubFunction);

        public static UDSMessage BuildClearDiagnosticInformationMessage(byte dtcHighByte, byte dtcMidByte,
                                                                        byte dtcLowByte, byte? memorySelection = null)
            => memorySelection.HasValue
                ? Build(ClearDiagnosticInformationSID, dtcHighByte, dtcMidByte, dtcLowByte, memorySelection.Value)
                : Build(ClearDiagnosticInformationSID, dtcHighByte, dtcMidByte, dtcLowByte);

        public static UDSMessage BuildECUResetMessage(byte resetType)
            => Build(ECUResetSID, resetType);

        /// <summary>The node identification number is sent only with sub functions 0x04 and 0x05.</summary>
        public static UDSMessage BuildCommunicationControl(byte subFunction, byte commsType,
                                                           byte nodeIdentificationNumberHB = 0,
                                                           byte nodeIdentificationNumberLB = 0)
            => (subFunction & 0x7F) == 0x04 || (subFunction & 0x7F) == 0x05
                ? Build(CommunicationControlSID, subFunction, commsType, nodeIdentificationNumberHB, nodeIdentificationNumberLB)
                : Build(CommunicationControlSID, subFunction, commsType);

        /// <summary>
        /// Null when the response is the positive answer to the service sid (sid + 0x40).
        /// A negative response gives a NegativeResponseException with its code; a missing,
        /// short or foreign response gives a UDSException.
        /// </summary>
        public static IUDSException CheckResponse(byte sid, UDSMessage response)
        {
            if (response == null || response.RawMessage.Length == 0)
                return new UDSException($"No UDS response to service 0x{sid:X2}", EnumErrorCode.CommsTimeout);

            if (response.SID == NegativeResponseSID)
            {
                if (response.RawMessage.Length < 3)
                    return new UDSException("Short UDS negative response", EnumErrorCode.CommsUnexpectedData);
                return new NegativeResponseException(response.RawMessage[1], response.RawMessage[2]);
            }

            if (response.SID != (byte)(sid + PositiveResponseOffset))
                return new UDSException($"Unexpected UDS response 0x{response.SID:X2} to service 0x{sid:X2}",
                                        EnumErrorCode.CommsUnexpectedData);
            return null;
        }

        private static byte[] BigEndian(ulong value, int length)
        {
            var bytes = new byte[length];
            for (int i = length - 1; i >= 0; i--, value >>= 8)
                bytes[i] = (byte)value;
            return bytes;
        }
    }
}
