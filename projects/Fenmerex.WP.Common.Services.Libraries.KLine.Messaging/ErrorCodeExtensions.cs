using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Messaging
{
    /// <summary>
    /// KLineMessageRoutines.CheckForParameterSupported in the form part 134 calls it (errorCode.CheckForParameterSupported()).
    /// </summary>
    public static class ErrorCodeExtensions
    {
        public static bool CheckForParameterSupported(this EnumErrorCode errorCode)
        {
            return KLineMessageRoutines.CheckForParameterSupported(errorCode);
        }
    }
}
