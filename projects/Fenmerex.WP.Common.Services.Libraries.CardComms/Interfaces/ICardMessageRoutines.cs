/*
 * Declares the card command set that CardMessageRoutines implements, so callers can depend on this
 * contract instead of the class. Each member takes the IInterfaceComms link to use and returns the
 * decoded CardMessage.responseMessage.
 */
using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms ;

namespace Fenmerex.WP.Common.Services.Libraries.CardComms.Interfaces
{
    public interface ICardMessageRoutines
    {
        CardMessage.responseMessage SendCardInitialisationMessage(IInterfaceComms comms);
        CardMessage.responseMessage SendSelectCardApplicationMessage(IInterfaceComms comms, UInt16 appId);
        CardMessage.responseMessage SelectCardFile(IInterfaceComms comms, UInt16 fileId);
        CardMessage.responseMessage SendPerformFileHashMessage(IInterfaceComms comms, UInt16 fileId);
        CardMessage.responseMessage SendReadCardFileMessage(IInterfaceComms comms, UInt16 fileId, UInt16 fileLength, byte blockCount);
        /// <summary>
        /// In CardMessageRoutines, gen2 true sends command code 9 and false sends code 5. The other
        /// nine frame bytes are zero in both cases.
        /// </summary>
        CardMessage.responseMessage SendReadFileDigitalSignature(IInterfaceComms comms, bool gen2);
        CardMessage.responseMessage SendReadFileLengthMessage(IInterfaceComms comms);
        CardMessage.responseMessage SendDeactivateCardMessage(IInterfaceComms comms);
        CardMessage.responseMessage SendWriteCardMessage(IInterfaceComms comms, UInt16 fileId, byte cardType);
        CardMessage.responseMessage SendSelectCardG2ApplicationMessage(IInterfaceComms comms, UInt16 appId);
        CardMessage.responseMessage SendDsrcPayLoadMessage(IInterfaceComms comms, byte[] payLoad);
    }
}
