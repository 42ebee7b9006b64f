/*
 * Marks firmware failures with a distinct type derived from SyleliaException, so handlers can
 * catch them separately. The base class keeps the error code, optional inner exception, end-user
 * strings and extended info, and formats them in ToString.
 */
using System;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    /// <summary>
    /// Only passes arguments to SyleliaException; it adds no state and adds no serialization
    /// constructor of its own.
    /// </summary>
    public class SyleliaFirmwareException : SyleliaException
    {
        /// <summary>
        /// With no message, Message holds the default text of System.Exception, while ToString
        /// still leads with the error code.
        /// </summary>
        public SyleliaFirmwareException(EnumErrorCode errorCode)
            : base(errorCode)
        {
        }

        public SyleliaFirmwareException(string message, EnumErrorCode errorCode)
            : base(message, errorCode)
        {
        }

        public SyleliaFirmwareException(string message, Exception inner, EnumErrorCode errorCode)
            : base(message, inner, errorCode)
        {
        }

        /// <summary>
        /// ExtendedExceptionInfo is stored as given; null is accepted and is not replaced with a
        /// default instance.
        /// </summary>
        public SyleliaFirmwareException(string message, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, errorCode, extendedInfo)
        {
        }

        public SyleliaFirmwareException(string message, Exception inner, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, inner, errorCode, extendedInfo)
        {
        }

        public SyleliaFirmwareException(string message, string friendlyDescription, string suggestedResolution, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, friendlyDescription, suggestedResolution, errorCode, extendedInfo)
        {
        }

        /// <summary>
        /// Stores inner as InnerException, keeps both end-user strings and sets
        /// ErrorStringsAvailable to true.
        /// </summary>
        public SyleliaFirmwareException(string message, Exception inner, string friendlyDescription, string suggestedResolution, EnumSupportedTachographModel tachoType, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, inner, friendlyDescription, suggestedResolution, errorCode, extendedInfo)
        {
        }
    }
}
