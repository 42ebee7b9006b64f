/*
 * Exception type for web service failures. Its one constructor requires a message, end-user
 * description, resolution, error code and extended info, and sets ErrorStringsAvailable to true.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    public class SyleliaWebServiceException : SyleliaException
    {
        public SyleliaWebServiceException(string message, string friendlyDescription, string suggestedResolution, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo) : 
            base(message, friendlyDescription, suggestedResolution, errorCode, extendedInfo)
        {
        }
    }
}
