using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Messages
{
    /// <summary>
    /// Chains the Diagnostics menu to the chosen tool's wizard (DiagnosticsWizardDefinition, part 156).
    /// </summary>
    public interface IDiagnosticsChainNextWizardMessage : IChainNextWizardMessage
    {
    }
}
