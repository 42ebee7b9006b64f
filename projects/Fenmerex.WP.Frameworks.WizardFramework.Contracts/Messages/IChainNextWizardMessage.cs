using System;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Asks the running wizard to hand on to the next wizard of a chain.
    /// </summary>
    public interface IChainNextWizardMessage
    {
        Type NextWizardType { get; }

        bool AutoAdvance { get; }
    }
}
