namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// A model handed on from one wizard to the wizard chained after it (with an
    /// IInvokeChainedWizardWithModelMessage).
    /// </summary>
    public interface IWizardChainedModel
    {
    }
}
