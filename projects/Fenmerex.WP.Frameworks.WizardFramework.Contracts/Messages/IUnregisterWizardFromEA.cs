namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
{
    /// <summary>
    /// Asks a wizard to unsubscribe from the event aggregator; carries the page that asked.
    /// </summary>
    public interface IUnregisterWizardFromEA
    {
        object InvokingPage { get; }
    }
}
