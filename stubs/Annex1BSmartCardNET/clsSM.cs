// Stand-in for Annex1BSmartCardNET.clsSM (the Annex 1B smart-card driver, not served here): only the members the
// project calls. No card reader is driven by this stand-in, so none of its events is ever raised.
namespace Annex1BSmartCardNET
{
    public class clsSM
    {
        public delegate void OnDecryptedRtmDataAvailableEventHandler(System.Array decryptedData);
        public delegate void OnCardNotFoundEventHandler();
        public delegate void IncorrectCardDownloadAttemptedEventHandler();

        public static event OnDecryptedRtmDataAvailableEventHandler OnDecryptedRtmDataAvailable;
        public static event OnCardNotFoundEventHandler OnCardNotFound;
        public static event IncorrectCardDownloadAttemptedEventHandler IncorrectCardDownloadAttempted;
    }
}
