namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums
{
    public class DsrcEnumerations
    {
        public DsrcEnumerations()
        {

        }
        /// <summary>
        /// These values are sent to the reader through UpdateApplicationId.
        /// </summary>
        public enum ApplicationId
        {
            Heartbeat = 0,
            Transaction = 2,
        }
        /// <summary>
        /// Tags the kind of message received; UnknownMessage marks anything that is none of the
        /// three known kinds.
        /// </summary>
        public enum MessageStatus
        {
            NoMessage = 0x0,
            HeartbeatMessage = 0x1,
            EchoMessage = 0x2,
            RtmMessage = 0x3,
            UnknownMessage = 0x4,
        }
        public enum Rtm651Config
        {
            HeartbeatConfig = 0x0,
            EchoConfig = 0x1,
            RtmConfig = 0x2,
        }
        /// <summary>
        /// The combined values are separate codes in their own right, not bit flags; 3 is not
        /// Echo|Rtm.
        /// </summary>
        public enum TransactionType
        {
            EchoTransaction = 0x0,
            RtmTransaction = 0x1,
            RtmTransactionExtended = 0x2,
            EchoAndRtmTransaction = 0x3,
            EchoAndRtmTransactionExtended = 0x4,
            None,
            Cpm,
            Airborne,
            // The names the pages and the model use for the kinds above (Installation: the standard RTM; PeriodicInspection:
            // the extended one; the lists run the echo first; InstallAndRemove: the detect page's installation).
            Rtm = RtmTransaction,
            RtmExtended = RtmTransactionExtended,
            Echo = EchoTransaction,
            InstallAndRemove = RtmTransaction,
            Installation = RtmTransaction,
            InstallationList = EchoAndRtmTransaction,
            PeriodicInspection = RtmTransactionExtended,
            PeriodicInspectionList = EchoAndRtmTransactionExtended,
        }
    }
}
