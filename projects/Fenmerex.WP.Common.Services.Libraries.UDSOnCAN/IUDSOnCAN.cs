using System;
using System.Collections.Generic;
using System.Threading;
using Fenmerex.WP.Common.Services.Libraries.UDS;

namespace Fenmerex.WP.Common.Services.Libraries.UDSOnCAN
{
    /// <summary>
    /// A UDS (ISO 14229) link over CAN, through the interface board (UDSOnCAN) or a Kvaser
    /// adapter (UDSOnCANLib).
    /// </summary>
    public interface IUDSOnCAN : IDisposable
    {
        /// <summary>
        /// Bit rates the links are set to. BR_250Kbit names the same rate as BaudRate250K; the
        /// other names used by the FieldFlash and DSRCConfigStation callers (Quarirex, Eu,
        /// BR_125Kbit, STANDARD, EXTENDED) carry no rate that the code shows, and both links
        /// store 250K for them.
        /// </summary>
        public enum EnumBaudRate : byte
        {
            Undefined = 0,
            BaudRate250K = 1,
            BaudRate500K = 2,
            BR_250Kbit = BaudRate250K,
            BR_125Kbit = 3,
            Quarirex = 4,
            Eu = 5,
            STANDARD = 6,
            EXTENDED = 7,
        }

        public enum EnumMessageType : byte
        {
            Undefined = 0,
            Standard = 1,
            Extended = 2,
        }

        EnumBaudRate BaudRateType { get; set; }
        EnumMessageType MessageType { get; set; }
        bool Broadcast { get; set; }
        uint MessageId { get; set; }
        uint DestinationAddress { get; set; }
        uint SourceAddress { get; set; }

        void ApplyCANSettings();
        void OpenDiagnosticSession(byte subFunction);
        void CloseDiagnosticSession();
        void SendTesterPresent();
        void OpenSecureSession(byte securityLevel, Func<byte[], byte, byte[]> securityFunction = null, byte keyLength = 2);
        void AddFileRequest(string fileName, byte dataFormat, ulong fileLength, out int blockLength);
        void ResumeFileRequest(string fileName, ref ulong fileLength);
        void DeleteFileRequest(string fileName);
        void TransferData(byte[] data, CancellationToken cancellationToken, Action<int> reportProgress = null, ushort chunkSize = 1700);
        void SendDataPacket(byte[] data, int counter);
        UDSMessage ReadDataByIdentifier(UInt16 RDI);
        UDSMessage WriteDataByIdentifier(UInt16 RDI, byte[] data);
        void TransferExitRequest();
        void StopRoutineControl(ushort routine);
        UDSMessage StartRoutineControl(ushort routine, IEnumerable<byte> options);
        UDSMessage RequestRoutineResult(ushort routine, IEnumerable<byte> options);
        void RequestDownload(byte dataFormatIdentifier, byte[] memoryAddress, byte[] memorySize, out uint blockSize);
        void ControlDTCSettings(bool on);
        void ClearDiagnosticInformation(byte dtcHighByte, byte dtcMidByte, byte dtcLowByte, byte? memorySelection = null);
        void ECUReset(byte resetType);
        void CommunicationControl(byte subFunction, byte commsType, byte nodeIdentificationNumberHB = 0, byte nodeIdentificationNumberLB = 0);
    }
}
