namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Asks for the chained wizard to be invoked; the type alone is the signal.
    /// </summary>
    public interface IInvokeChainedWizardMessage
    {
    }
}
