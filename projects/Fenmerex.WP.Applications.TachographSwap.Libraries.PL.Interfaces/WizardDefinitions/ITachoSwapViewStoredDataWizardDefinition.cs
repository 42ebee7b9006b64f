using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.PL.Interfaces.WizardDefinitions
{
    /// <summary>
    /// Registration key of TachoSwapViewStoredDataWizardDefinition.
    /// </summary>
    public interface ITachoSwapViewStoredDataWizardDefinition : IWizardDefinition
    {
    }
}
