/*
 * Declares reads of analogue parameters, one method per result type: byte, string, ushort or byte
 * array. Each takes the board link, a tacho string, an analogue RDI and a flag, and returns the
 * value paired with an EnumErrorCode, so a caller gets the code alongside the value.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    public interface IFormatDisplayAnalogueParameters
    {
        (byte Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueSingleByteResponse(IInterfaceComms interfaceComms, string tacho, KlineMessage.KlineRDITypes analogueRDI, bool flag);
        (string Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueStringResponse(IInterfaceComms interfaceComms, string tacho, KlineMessage.KlineRDITypes analogueRDI, bool flag);
        (ushort Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueUshortResponse(IInterfaceComms interfaceComms, string tacho, KlineMessage.KlineRDITypes analogueRDI, bool flag);
        (byte[] Value, EnumErrorCode ErrorCode) FormatDisplayAnalogueByteArrayResponse(IInterfaceComms interfaceComms, string tacho, KlineMessage.KlineRDITypes analogueRDI, bool flag);
    }
}
