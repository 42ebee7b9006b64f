using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces.WizardDefinitions
{
    /// <summary>
    /// Registration key of TachoSwapRootWizardDefinition.
    /// </summary>
    public interface ITachoSwapRootWizardDefinition : IWizardDefinition
    {
    }
}
