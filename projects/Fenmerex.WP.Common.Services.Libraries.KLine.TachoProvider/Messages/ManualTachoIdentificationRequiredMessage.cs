namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.Messages
{
    /// <summary>
    /// Message published when connected to a Tachograph which does not provide identification data, and manual identification has been requested.
    /// </summary>
    public class ManualTachoIdentificationRequiredMessage
    {
        /// <summary>
        /// Carries no data. Subscribers react to the message type alone, so any payload would need
        /// new members.
        /// </summary>
        public ManualTachoIdentificationRequiredMessage()
        {
        }
    }
}
