namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Asks for the chained wizard to be invoked with the given model.
    /// </summary>
    public interface IInvokeChainedWizardWithModelMessage
    {
        object ChainedModel { get; }
    }
}
