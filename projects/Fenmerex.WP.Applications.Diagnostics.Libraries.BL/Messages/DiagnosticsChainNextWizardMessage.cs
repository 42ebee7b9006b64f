// Declared in no part: the message DiagnosticsViewModel (part 193) publishes to chain the menu to the chosen tool.
using System;
using Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Messages;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Messages
{
    public sealed class DiagnosticsChainNextWizardMessage : IDiagnosticsChainNextWizardMessage
    {
        /// <summary>The menu page moves on as soon as a tool is chosen.</summary>
        public DiagnosticsChainNextWizardMessage(Type nextWizardType)
        {
            NextWizardType = nextWizardType;
        }

        public Type NextWizardType { get; private set; }

        public bool AutoAdvance => true;
    }
}
