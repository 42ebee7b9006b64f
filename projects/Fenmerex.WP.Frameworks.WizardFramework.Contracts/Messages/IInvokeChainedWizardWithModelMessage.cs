#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Asks for the chained wizard to be invoked with the given model.
    /// </summary>
    public interface IInvokeChainedWizardWithModelMessage
    {
        object ChainedModel { get; }
    }
}
