namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Asks the running wizard to invoke a sub-wizard over the given model.
    /// </summary>
    public interface IInvokeSubWizardMessage
    {
        object Model { get; }
    }
}
