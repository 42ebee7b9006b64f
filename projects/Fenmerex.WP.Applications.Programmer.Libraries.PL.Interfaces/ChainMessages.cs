using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces
{
    /// <summary>Chains from the Programmer menu to the wizard of the pressed button (TachoModel.NextWizard).</summary>
    public interface IProgrammerMenuChainNextWizardMessage : IChainNextWizardMessage
    {
    }

    /// <summary>Chains from the clock test to its next wizard (ClockTestModel).</summary>
    public interface IClockTestChainNextWizardMessage : IChainNextWizardMessage
    {
    }
}
