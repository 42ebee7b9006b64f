using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts
{
    /// <summary>
    /// An option page view context whose description is asked for afresh through a TMessage on each
    /// read (implemented by part 042's OptionPageViewContext&lt;TMessage&gt;).
    /// </summary>
    public interface IOptionPageViewContext<TMessage> : IOptionPageViewContext where TMessage : IDescriptionChangedMessage
    {
    }
}
