/*
 * Groups the transaction enums: TransactionStatus names the steps and outcomes of a transaction,
 * and TransactionType names the kinds of transaction to run. The alias members share numeric
 * values with the base members. A switch or Enum.GetName over them therefore cannot tell an alias
 * from its original, and case labels for both an alias and its original will not compile.
 */
namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.Enums
{
    public class DsrcEnumerations
    {
        //Transaction
        public enum TransactionStatus
        {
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
            /// <summary>
            /// Has no explicit number, so it takes 10 and the next member takes 11; inserting a
            /// member above shifts both.
            /// </summary>
            TransactionCancelled,
            rtmTransactionStarted,
            echoTransaction = EchoTransaction,
            rtmTransaction = RTMTransaction
        }

        public enum TransactionType
        {
            EchoTransaction = 0,
            RtmTransaction = 1,
            RtmTransactionExtended = 2,
            EchoAndRtmTransaction = 3,
            EchoAndRtmTransactionExtended = 4,
            // The names the pages and the model use for the kinds above (1000: the extended RTM; RtmTransfer: the
            // detect page's standard transaction; CardInstallation: its installation run, echo then RTM).
            CardInstallation = EchoAndRtmTransaction,
            Echo = EchoTransaction,
            EchoExtended = EchoAndRtmTransactionExtended,
            EchoStandard = EchoAndRtmTransaction,
            Extended = RtmTransactionExtended,
            RtmEchoTransaction = EchoAndRtmTransaction,
            RtmEchoTransaction1000 = EchoAndRtmTransactionExtended,
            RtmTransaction1000 = RtmTransactionExtended,
            RtmTransfer = RtmTransaction,
            Standard = RtmTransaction
        }
        
    }
}
