namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages
{
    /// <summary>
    /// the Ixladex rolling road verification state message
    /// </summary>
    public interface IRollingRoadIxladexVerificationStateMessage
    {
        /// <summary>
        /// the current state string
        /// </summary>
        string CurrentStateString { get; }
    }
}
