/*
 * Message categories for Q messages, used through IQMessage.MessageType and referenced as
 * Enumerations.Enumerations.QMessageType.
 */
namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Enumerations
{
    public class Enumerations
    {
        public enum QMessageType
        {
            Notification,
            Event,
            Request,
            Response,
            Error,
            Unknown,
            KeepAlive
        }
    }
}
