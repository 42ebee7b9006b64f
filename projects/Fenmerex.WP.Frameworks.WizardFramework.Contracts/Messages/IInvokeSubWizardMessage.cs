#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages
#endif
{
    /// <summary>
    /// Asks the running wizard to invoke a sub-wizard over the given model.
    /// </summary>
    public interface IInvokeSubWizardMessage
    {
        object Model { get; }
    }
}
