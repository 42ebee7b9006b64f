namespace Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Messages
{
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

    /// <summary>
    /// Chains the ApplicationSheet wizards (ApplicationSheetChainNextWizardMessage, part 081; ApplicationSheetWizardDefinition, part 171).
    /// </summary>
    public interface IApplicationSheetChainNextWizardMessage : IChainNextWizardMessage
    {
    }
}
