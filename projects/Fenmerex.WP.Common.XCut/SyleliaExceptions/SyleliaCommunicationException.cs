/*
 * Gives communication failures their own exception type, so catch blocks can tell them apart from
 * other SyleliaException types. The base class stores and formats everything: error code, message,
 * inner exception, end-user strings and extended info.
 */
using System;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    /// <summary>
    /// Only passes arguments to SyleliaException; it adds no state, so the error code and text
    /// behave exactly as in the base class.
    /// </summary>
    public class SyleliaCommunicationException : SyleliaException
    {
        /// <summary>
        /// Sets only the error code, so Message falls back to the default text of System.Exception.
        /// </summary>
        public SyleliaCommunicationException(EnumErrorCode errorCode)
            : base(errorCode)
        {
        }

        /// <summary>
        /// This overload and the next leave ErrorStringsAvailable false, and FriendlyDescription
        /// and SuggestedResolution stay null.
        /// </summary>
        public SyleliaCommunicationException(string message, EnumErrorCode errorCode)
            : base(message, errorCode)
        {
        }

        public SyleliaCommunicationException(string message, Exception inner, EnumErrorCode errorCode)
            : base(message, inner, errorCode)
        {
        }

        public SyleliaCommunicationException(string message, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, errorCode, extendedInfo)
        {
        }

        public SyleliaCommunicationException(string message, Exception inner, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, inner, errorCode, extendedInfo)
        {
        }

        /// <summary>
        /// Goes to the base overload that stores both end-user strings and sets
        /// ErrorStringsAvailable to true.
        /// </summary>
        public SyleliaCommunicationException(string message, string friendlyDescription, string suggestedResolution, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, friendlyDescription, suggestedResolution, errorCode, extendedInfo)
        {
        }

        /// <summary>
        /// Like the previous overload, but also keeps inner as InnerException, which the base
        /// ToString output includes.
        /// </summary>
        public SyleliaCommunicationException(string message, Exception inner, string friendlyDescription, string suggestedResolution, EnumSupportedTachographModel tachoType, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo)
            : base(message, inner, friendlyDescription, suggestedResolution, errorCode, extendedInfo)
        {
        }
    }
}
