using System;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.Messages
{
    /// <summary>
    /// ErrorDescriptionMessage inherits from DescriptionChangedMessage.
    /// Constructor takes the exception and stores its message, stack trace
    /// and, when present, the message of its inner exception.
    /// 
    /// Example:  ErrorDescriptionMessage desc = new ErrorDescriptionMessage(new Exception("Help me!"));
    /// </summary>
    public sealed class ErrorDescriptionMessage : DescriptionChangedMessage, IErrorDescriptionMessage
    {
        /// <summary>
        /// Variable to store the exception message.
        /// </summary>
        public string ExceptionMessage = string.Empty;
        /// <summary>
        /// Stays empty when the exception has no inner exception.
        /// </summary>
        public string ExceptionInnerMessage = string.Empty;
         /// <summary>
        /// Variable to store the exceptionstack trace.
        /// </summary>
        public string ExceptionStackTrace = string.Empty;


        public ErrorDescriptionMessage(Exception ex)
        {
            if (ex == null)
                throw new ArgumentNullException("Exception passed into ErrorDescriptionMessage was null");

            ExceptionMessage = ex.Message;
            // StackTrace is null for an exception that was never thrown, as in the class example,
            // so this field can end up null despite its empty default.
            ExceptionStackTrace = ex.StackTrace;
            // Only the immediate inner exception's message is kept; deeper inner exceptions are
            // not captured.
            if (ex.InnerException != null)
                ExceptionInnerMessage = ex.InnerException.Message;
        }
    }
}
