/*
 * Declares reads of digital parameters by digital RDI, one method per result type: byte, ASCII
 * string, ushort or byte array. Each returns the value together with an EnumErrorCode and, unlike
 * the analogue reads, needs only the board link and the RDI.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    public interface IFormatDisplayDigitalParameters
    {
        (byte Value, EnumErrorCode ErrorCode) FormatDisplayDigitalSingleByteResponse(IInterfaceComms interfaceComms, KlineMessage.KlineDigitalRDITypes digitalRDI);
        (string Value, EnumErrorCode ErrorCode) FormatDisplayDigitalASCIIStringResponse(IInterfaceComms interfaceComms, KlineMessage.KlineDigitalRDITypes digitalRDI);
        (ushort Value, EnumErrorCode ErrorCode) FormatDisplayDigitalUshortResponse(IInterfaceComms interfaceComms, KlineMessage.KlineDigitalRDITypes digitalRDI);
        (byte[] Value, EnumErrorCode ErrorCode) FormatDisplayDigitalByteArrayResponse(IInterfaceComms interfaceComms, KlineMessage.KlineDigitalRDITypes digitalRDI);
    }
}
