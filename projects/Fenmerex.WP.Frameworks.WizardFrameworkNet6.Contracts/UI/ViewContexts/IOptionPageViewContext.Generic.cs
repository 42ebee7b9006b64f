using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    /// <summary>
    /// A page view context whose description is asked for afresh through a TMessage on each read
    /// (implemented by part 018's OptionPageViewContext<TMessage>).
    /// </summary>
    public interface IOptionPageViewContext<TMessage> : IOptionPageViewContext where TMessage : IDescriptionChangedMessage
    {
    }
}
