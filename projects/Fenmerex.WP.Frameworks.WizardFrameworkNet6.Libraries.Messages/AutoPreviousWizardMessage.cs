/*
 * Message with one public, settable Type field, null unless assigned.
 */
using System;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    public sealed class AutoPreviousWizardMessage
    {
        public Type AllowForcedNavigationFromType;

    }
}
