using Caliburn.Micro;
#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL
#endif
{
    /// <summary>
    /// A wizard that invokes a sub-wizard when it receives <typeparamref name="TMessage"/>.
    /// </summary>
    public interface IHandleSubWizard<TMessage> : IHandle<TMessage>
        where TMessage : IInvokeSubWizardMessage
    {
    }
}
