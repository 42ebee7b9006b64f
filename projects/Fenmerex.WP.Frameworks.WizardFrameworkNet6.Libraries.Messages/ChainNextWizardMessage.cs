using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using System;
using System.Linq;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.Messages
{
    /// <summary>
    /// This class is a messenger from the last wizard page in a biometric
    /// wizard to its presenter to chain to the next wizard
    /// </summary>
    public class ChainNextWizardMessage : IChainNextWizardMessage
    {
        /// <summary>
        /// AutoAdvance defaults to false, so the chained wizard waits for the user unless asked
        /// otherwise.
        /// </summary>
        public ChainNextWizardMessage(Type nextWizardType, bool autoAdvance = false)
        {
            NextWizardType = nextWizardType;
            AutoAdvance = autoAdvance;
        }

        public Type NextWizardType { get; private set; }
        public bool AutoAdvance { get; private set; }
    }
}
