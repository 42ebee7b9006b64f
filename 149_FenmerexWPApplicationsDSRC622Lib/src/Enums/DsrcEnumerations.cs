namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums
{
    public class DsrcEnumerations
    {
        //Transaction
        public enum TransactionStatus
        {
            /// <summary>
            /// Steps of a test run. The numeric values may be relied on elsewhere, so keep them
            /// stable.
            /// </summary>
            DeviceStart = 0,
            TransactionStart = 1,
            GetBeaconId = 2,
            UpdateBeaconId1 = 3,
            EchoTransaction = 4,
            UpdateBeaconId2 = 5,
            RTMTransaction = 6,
            VerifySecurityCheck = 7,
            RestartDevice = 8,
            FailedTransaction = 9,
            TransactionCancelled,
            echoTransaction,
            rtmTransaction,
            rtmTransactionStarted
        }

        /// <summary>
        /// Kinds of transaction a test run can perform; keep the values stable.
        /// </summary>
        public enum TransactionType
        {
            EchoTransaction = 0,
            RtmTransaction = 1,
            RtmTransactionExtended = 2,
            EchoAndRtmTransaction = 3,
            EchoAndRtmTransactionExtended = 4,
            CardInstallation,
            Echo,
            EchoExtended,
            EchoStandard,
            Extended,
            RtmEchoTransaction,
            RtmEchoTransaction1000,
            RtmTransaction1000,
            RtmTransfer,
            Standard
        }
        
    }
}
