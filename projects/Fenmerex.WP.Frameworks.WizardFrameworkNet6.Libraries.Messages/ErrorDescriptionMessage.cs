/*
 * Copies an exception's message, stack trace and direct inner message into public string fields,
 * rejecting a null exception outright.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using System;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class ErrorDescriptionMessage : DescriptionChangedMessage, IErrorDescriptionMessage
    {
        public string ExceptionMessage = string.Empty;
        public string ExceptionInnerMessage = string.Empty;
        public string ExceptionStackTrace = string.Empty;

        public ErrorDescriptionMessage(Exception ex)
        {
            if (ex == null)
                throw new ArgumentNullException("Exception passed into ErrorDescriptionMessage was null");
            ExceptionMessage = ex.Message;
            ExceptionStackTrace = ex.StackTrace;
            // Without an inner exception the inner message stays empty; StackTrace can be null for
            // an exception that was never thrown.
            if (ex.InnerException != null)
                ExceptionInnerMessage = ex.InnerException.Message;
        }
    }
}
