/*
 * Declares writes of a single byte or a ushort to an analogue parameter; each takes a tacho
 * string, an analogue RDI and a flag, and returns a bool.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    public interface IFormatSendAnalogueParameters
    {
        bool FormatSendAnalogueSingleByteParameter(IInterfaceComms interfaceComms, string tacho, byte value, KlineMessage.KlineRDITypes analogueRDI, bool flag);
        bool FormatSendAnalogueUshortParameter(IInterfaceComms boardComms, string tacho, ushort value, KlineMessage.KlineRDITypes analogueRDI, bool flag);
    }
}
