using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Calibration.BL.Interfaces.Messages
{
    /// <summary>
    /// Chains the Calibration menu to the chosen wizard (implemented by CalibrationChainNextWizardMessage).
    /// </summary>
    public interface ICalibrationChainNextWizardMessage : IChainNextWizardMessage
    {
    }
}
