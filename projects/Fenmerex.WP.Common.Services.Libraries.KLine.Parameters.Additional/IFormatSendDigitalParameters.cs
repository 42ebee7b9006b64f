/*
 * Declares writes to digital parameters by digital RDI: an ASCII string, a hex string, a byte or a
 * ushort, each returning a bool.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    public interface IFormatSendDigitalParameters
    {
        /// <summary>
        /// The two string writes also take the parameter length to send, separate from the string
        /// itself.
        /// </summary>
        bool FormatSendDigitalASCIIStringParameter(IInterfaceComms interfaceComms, string value, int parameterLength, KlineMessage.KlineDigitalRDITypes digitalRDI);
        bool FormatSendDigitalHEXStringParameter(IInterfaceComms interfaceComms, string value, int parameterLenght, KlineMessage.KlineDigitalRDITypes digitalRDI);
        bool FormatSendDigitalSingleByteParameter(IInterfaceComms interfaceComms, byte value, KlineMessage.KlineDigitalRDITypes digitalRDI);
        bool FormatSendDigitalUshortParameter(IInterfaceComms interfaceComms, ushort value, KlineMessage.KlineDigitalRDITypes digitalRDI);
    }
}
