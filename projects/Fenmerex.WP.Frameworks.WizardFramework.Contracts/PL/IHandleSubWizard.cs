using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL
{
    /// <summary>
    /// A wizard that invokes a sub-wizard when it receives <typeparamref name="TMessage"/>.
    /// </summary>
    public interface IHandleSubWizard<TMessage> : IHandle<TMessage>
        where TMessage : IInvokeSubWizardMessage
    {
    }
}
