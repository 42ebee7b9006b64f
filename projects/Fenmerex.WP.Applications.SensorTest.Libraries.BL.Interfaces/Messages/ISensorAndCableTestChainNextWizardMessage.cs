using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Messages
{
    /// <summary>
    /// Chains the SensorTest menu to the chosen wizard (implemented by SensorAndCableTestChainNextWizardMessage).
    /// </summary>
    public interface ISensorAndCableTestChainNextWizardMessage : IChainNextWizardMessage
    {
    }
}
