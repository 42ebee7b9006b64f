/*
 * Carries an interface comms object as a message payload, set once by the constructor and
 * read-only to other classes.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.Messages
{
    /// <summary>
    /// Message for new comms.
    /// </summary>
    public class NewInterfaceCommsMessage
    {
        /// <summary>
        /// Nothing checks the argument, so a null comms is stored as given.
        /// </summary>
        public NewInterfaceCommsMessage(IInterfaceComms boardComms)
        {
            BoardComms = boardComms;
        }

        public IInterfaceComms BoardComms { get; private set; }
    }
}
