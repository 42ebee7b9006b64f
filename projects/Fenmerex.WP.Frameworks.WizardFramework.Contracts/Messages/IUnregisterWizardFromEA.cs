#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Asks a wizard to unsubscribe from the event aggregator; carries the page that asked.
    /// </summary>
    public interface IUnregisterWizardFromEA
    {
        object InvokingPage { get; }
    }
}
