using System;

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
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
