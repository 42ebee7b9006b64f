namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
{
    /// <summary>
    /// Asks the running wizard to invoke a sub-wizard over the given model.
    /// </summary>
    public interface IInvokeSubWizardMessage
    {
        object Model { get; }
    }
}
