using System;
using System.Runtime.Serialization;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.SyleliaExceptions
{
    /// <summary>
    /// Only errorCode is written by GetObjectData, so ExtendedExceptionInfo, FriendlyDescription,
    /// SuggestedResolution, ErrorStringsAvailable and DisplayOption come back at their defaults
    /// after deserialization.
    /// </summary>
    [Serializable]
    public class SyleliaException : Exception
    {
        private EnumErrorCode errorCode;

        /// <summary>
        /// Used to determined at a high level whether this exception was initialized with 
        /// FriendlyDescription and SuggestedResolution. There are two overloads of the constructor that specify those parameters.
        /// </summary>
        public bool ErrorStringsAvailable { get; private set; }
        public SyleliaAppExtendedExceptionInfo ExtendedExceptionInfo { get; private set; }
        public string FriendlyDescription { get; private set; }
        public string SuggestedResolution { get; private set; }

        /// <summary>
        /// Constructor specifies the errorCode.
        /// </summary>
        /// <param name="errorCode"></param>
        public SyleliaException(EnumErrorCode errorCode)
        {
            // Message, extended info and the friendly strings stay at their defaults here, and
            // ErrorStringsAvailable stays false.
            this.errorCode = errorCode;
        }

        /// <summary>
        /// Constructor specifies the message and errorCode.
        /// Execution around the Exception:
        /// Message is logged as an unhandled exception.
        /// Then the events get aggregated such that worker and main threads
        /// get a new exception.
        /// Finally the new exception is logged as well. Both contain the
        /// error type string highlighted in red. So the person in charge
        /// of reviewing the logs will notice the issue which caused the
        /// unhandled exception.
        /// </summary>
        /// <param name="message"></param>
        public SyleliaException(string message)
            : this(message, EnumErrorCode.GeneralError)
        {
        }

        public SyleliaException(string message, EnumErrorCode errorCode)
            : base(message)
        {
            this.errorCode = errorCode;
            ErrorStringsAvailable = false;
        }

        /// <summary>
        /// Constructor specifies the message, inner exception and errorCode.
        /// Execution around the Exception:
        /// Message is logged as an unhandled exception.
        /// Then the events get aggregated such that worker and main threads
        /// get a new exception.
        /// Finally the new exception is logged as well. Both contain the
        /// error type string highlighted in red. So the person in charge
        /// of reviewing the logs will notice the issue which caused the
        /// unhandled exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="inner"></param>
        public SyleliaException(string message, Exception inner, EnumErrorCode errorCode)
            : base(message, inner)
        {
            this.errorCode = errorCode;
            ErrorStringsAvailable = false;
        }

        /// <summary>
        /// Constructor specifies the message, extended information, and errorCode.
        /// Execution around the Exception:
        /// Message is logged as an unhandled exception.
        /// Then the events get aggregated such that worker and main threads
        /// get a new exception.
        /// Finally the new exception is logged as well. Both contain the
        /// error type string highlighted in red. So the person in charge
        /// of reviewing the logs will notice the issue which caused the
        /// unhandled exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="extendedInfo"></param>
        public SyleliaException(string message, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo) :
            base(message)
        {
            this.errorCode = errorCode;
            ExtendedExceptionInfo = extendedInfo;
            ErrorStringsAvailable = false;
        }

        /// <summary>
        /// Constructor specifies the message, and extended information.
        /// Execution around the Exception:
        /// Message is logged as an unhandled exception.
        /// Then the events get aggregated such that worker and main threads
        /// get a new exception.
        /// Finally the new exception is logged as well. Both contain the
        /// error type string highlighted in red. So the person in charge
        /// of reviewing the logs will notice the issue which caused the
        /// unhandled exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="extendedInfo"></param>
        /// <param name="inner"></param>
        public SyleliaException(string message, Exception inner, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo) :
            base(message, inner)
        {
            this.errorCode = errorCode;
            ExtendedExceptionInfo = extendedInfo;
            ErrorStringsAvailable = false;
        }

        /// <summary>
        /// Constructor specifies the message and friendly description and resolution for an end-user.
        /// Execution around the Exception:
        /// Message is logged as an unhandled exception and enhanced logging with end-user specific data.
        /// Then the events get aggregated such that worker and main threads
        /// get a new exception.
        /// Finally the new exception is logged as well. Both contain the
        /// error type string highlighted in red. So the person in charge
        /// of reviewing the logs will notice the issue which caused the
        /// unhandled exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="friendlyDescription"></param>
        /// <param name="suggestedResolution"></param>
        public SyleliaException(string message, string friendlyDescription, string suggestedResolution, EnumErrorCode errorCode = EnumErrorCode.UncategorisedError, SyleliaAppExtendedExceptionInfo extendedInfo = null) :
            base(message)
        {
            this.errorCode = errorCode;
            ExtendedExceptionInfo = extendedInfo;
            // True only in the two overloads that take friendlyDescription and
            // suggestedResolution; the strings themselves may still be null or empty.
            ErrorStringsAvailable = true;
            FriendlyDescription = friendlyDescription;
            SuggestedResolution = suggestedResolution;
        }

        /// <summary>
        /// Constructor specifies the message and friendly description and resolution for an end-user.
        /// Execution around the Exception:
        /// Message is logged as an unhandled exception and enhanced logging with end-user specific data.
        /// Then the events get aggregated such that worker and main threads
        /// get a new exception.
        /// Finally the new exception is logged as well. Both contain the
        /// error type string highlighted in red. So the person in charge
        /// of reviewing the logs will notice the issue which caused the
        /// unhandled exception.
        /// </summary>
        /// <param name="message"></param>
        /// <param name="friendlyDescription"></param>
        /// <param name="suggestedResolution"></param>
        /// <param name="inner"></param>
        public SyleliaException(string message, Exception inner, string friendlyDescription, string suggestedResolution, EnumErrorCode errorCode, SyleliaAppExtendedExceptionInfo extendedInfo = null) :
            base(message, inner)
        {
            this.errorCode = errorCode;
            ErrorStringsAvailable = true;
            ExtendedExceptionInfo = extendedInfo;
            FriendlyDescription = friendlyDescription;
            SuggestedResolution = suggestedResolution;
        }

        /// <summary>
        /// These Exceptions may get disposed in certain contexts. Also, some code may flush messages
        /// thus removing the observer. Therefore, this allows persistence of the messsages
        /// the way the Exception is crafted when thrown.
        /// </summary>
        /// <param name="info"></param>
        /// <param name="context"></param>
        protected SyleliaException(SerializationInfo info, StreamingContext context)
            : base(info, context)
        {
            if (info != null)
            {
                // The code is stored by name, so Enum.Parse throws if a serialized name no longer
                // exists in EnumErrorCode.
                this.errorCode = (EnumErrorCode)System.Enum.Parse(typeof(EnumErrorCode), info.GetString("errorCode"));
            }
        }

        public override void GetObjectData(SerializationInfo info, StreamingContext context)
        {
            base.GetObjectData(info, context);
            if (info != null)
            {
                // Written as the enum name rather than the number, and it must use the same key
                // the deserialization constructor reads.
                info.AddValue("errorCode", this.errorCode.ToString());
            }
        }

        public EnumErrorCode ErrorCode
        {
            get { return this.errorCode; }
        }
        public ExceptionDisplayOption DisplayOption { get; set; }

        /// <summary>
        /// Gets the key Exception values hex formatted that appear in logs to aid in manual reporting in the field.
        /// </summary>
        /// <returns></returns>
        public override string ToString()
        {
            // Puts the error code ahead of the standard text, for example "Error Code: X(4, 0x04).
            // " followed by base.ToString().
            return GetToString(ErrorCode, base.ToString());
        }

        /// <summary>
        /// Additional core Exception information used for logging.
        /// NOTE: this information can be used for other situations, but where used
        /// does not imply this is the type of Exception thrown. Just that the logging
        /// is similar.
        /// </summary>
        /// <returns></returns>
        internal static string GetToString(EnumErrorCode errorCode, string exceptionToString)
        {
            // The cast to byte keeps only the low 8 bits, so any code above 255 wraps, for example
            // 260 becomes 4, and the decimal shown is never negative.
            var decimalValue = (byte) errorCode;
            string hexValue = ConvertToSignedPaddedHex(decimalValue);

            // Whitespace-only or null input becomes empty, and then no separating space is added
            // after the period.
            exceptionToString = string.IsNullOrWhiteSpace(exceptionToString) ? string.Empty : exceptionToString;
            var space = string.IsNullOrWhiteSpace(exceptionToString) ? string.Empty : " ";

            var toString = string.Format("Error Code: {0}({1}, {2}).{3}{4}",
                                         errorCode.ToString(), decimalValue.ToString(), hexValue, space,
                                         exceptionToString);
            return toString;
        }

        /// <summary>
        /// Converts an integer value to a hex value (as a string) with parity (at least one character before the so-called '0x'. 
        /// Example: 0x04
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string ConvertToSignedPaddedHex(int value)
        {
            const string numberFormatHex = "0x{0}";
            const string numberFormatNegativeHex = "-0x{0}";

            // Negative input is rendered by flipping the sign and prefixing "-0x"; int.MinValue
            // cannot be flipped and stays negative.
            var formatSpecification = numberFormatHex; //defaulting format for positive numbers (that should be given).

            if (value < 0)
            {
                formatSpecification = numberFormatNegativeHex;
                value = -value;
            }

            var hexValue = string.Format("{0:X}", value);
            // Pads to an even digit count, for example 4 gives "4" then "04" giving "0x04", and
            // 0x1FF gives "01FF" giving "0x01FF".
            var requiredOffsetLen = hexValue.Length + (hexValue.Length%2);

            return string.Format(formatSpecification, hexValue.PadLeft(requiredOffsetLen, '0'));
        }
    }
}
