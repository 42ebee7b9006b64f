namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Message types used within the rs232 download
    /// </summary>
    public enum EnumRs232DownloadMessageType
    {
        /// <summary>
        /// First message to be requested when communication begins
        /// </summary>
        StartComms = 0,

        /// <summary>
        /// First message to be requested when communication begins
        /// </summary>
        StartDiagnosticSession,

        /// <summary>
        /// Verify that the GPS comms could not be set to 19200
        /// </summary>
        VerifyBaudRate,

        /// <summary>
        /// Transition the card to the higher comms speeds of 19200 or 115200
        /// </summary>
        TransitionBaudRate,

        /// <summary>
        /// Get upload permission of non address element for download
        /// </summary>
        RequestUpload,

        /// <summary>
        /// Transfer 128 bytes of data at comms speed
        /// </summary>
        TransferData,

        /// <summary>
        /// End the file transfer send any passed back checksum to the PC for verification
        /// </summary>
        RequestTransferExit,

        /// <summary>
        /// Last message of download, 
        /// </summary>
        StopComms,

        /// <summary>
        /// Used when an Ack is passed back from a 1C card
        /// </summary>
        AcknowledgeSubmessage,
        // The names the download (016) sends and the message routines (101) build, in the download's order: start,
        // diagnostic session, baud verify and transition, upload request (sent as the "reset" before the transfers),
        // transfer exit, stop.
        AcknowledgeSubMessage = AcknowledgeSubmessage,
        CommsBaudNegotiation = VerifyBaudRate,
        CommsBaudNegotiationConfirm = TransitionBaudRate,
        CommsReset = RequestUpload,
        CommsSetHigherSpeed = StartDiagnosticSession,
        CommsStart = StartComms,
        CommsStop = StopComms,
        CommsTransferExit = RequestTransferExit,
        DiagnosticSession = StartDiagnosticSession,
    }
}
