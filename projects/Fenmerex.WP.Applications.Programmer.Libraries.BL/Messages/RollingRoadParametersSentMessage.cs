/*
 * Signals that the rolling-road parameters have been sent. It carries no data, so its type alone
 * is the message.
 */
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages
{
    /// <summary>
    /// Rolling road parameters sent.
    /// </summary>
    internal sealed class RollingRoadParametersSentMessage : IRollingRoadParametersSentMessage
    {
        internal RollingRoadParametersSentMessage()
        {
        }
    }
}
