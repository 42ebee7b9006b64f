/*
 * Distinct exception type for a missing card. The first constructor supplies end-user strings; the
 * second leaves them null, with ErrorStringsAvailable false.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    public class SyleliaNoCardException : SyleliaException
    {
        public SyleliaNoCardException(string message, string friendlyDescription, string suggestedResolution, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo) : 
            base(message, friendlyDescription, suggestedResolution, errorCode, extendedInfo)
        {
        }

        public SyleliaNoCardException(string message, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo) : 
            base(message, errorCode, extendedInfo)
        {
        }
    }
}
