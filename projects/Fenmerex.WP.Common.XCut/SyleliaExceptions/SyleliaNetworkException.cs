/*
 * Exception type for network failures. Its single constructor always uses the base overload that
 * stores FriendlyDescription and SuggestedResolution and sets ErrorStringsAvailable to true.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    public class SyleliaNetworkException : SyleliaException
    {
        public SyleliaNetworkException(string message, string friendlyDescription, string suggestedResolution, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo) : 
            base(message, friendlyDescription, suggestedResolution, errorCode, extendedInfo)
        {
        }
    }
}
