using System;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.UDS
{
    /// <summary>
    /// A UDS response that is missing, too short or answers another service.
    /// </summary>
    public class UDSException : SyleliaException, IUDSException
    {
        public UDSException(string message, EnumErrorCode errorCode)
            : base(message, errorCode)
        {
        }
    }
}
