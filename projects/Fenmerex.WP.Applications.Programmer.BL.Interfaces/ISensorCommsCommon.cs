using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{

    /// <summary>
    /// interface for comms common to all 
    /// sensor pair wizards
    /// </summary>
    internal interface ISensorCommsCommon
    {

        /// <summary>
        /// Open comms
        /// </summary>
        /// <param name="tacho">the current tacho</param>
        /// <param name="interfaceComms">the current interface comms</param>
        /// <param name="kLineMessageRoutines">the current k line message routines</param>
        /// <param name="fingerprint">the current fingerprint</param>
        /// <returns>true if comms opened properly</returns>
        bool OpenComms(string tacho, ref IInterfaceComms interfaceComms,
            ref IKLineMessageRoutines kLineMessageRoutines,
            IKLineFingerprint fingerprint);

        /// <summary>
        /// Close comms
        /// </summary>
        /// <param name="tacho">the current tacho</param>
        /// <param name="interfaceComms">the current interface comms</param>
        /// <param name="kLineMessageRoutines">the current k line message routines</param>
        /// <returns>true if the comms closed properly</returns>
        bool CloseComms(string tacho, ref IInterfaceComms interfaceComms,
            ref IKLineMessageRoutines kLineMessageRoutines);
    }
}
