/*
 * Message carrying the Type of whoever announced an application shutdown, fixed at construction.
 */
using System;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class ApplicationShutDownMessage
    {
        public Type Sender { get; private set; }

        public ApplicationShutDownMessage(Type sender)
        {
            Sender = sender;
        }

    }
}
