using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    /// <summary>
    /// A page view context whose description is asked for afresh through a TMessage on each read
    /// (implemented by part 018's PageViewContext<TMessage>).
    /// </summary>
    public interface IPageViewContext<TMessage> : IPageViewContext where TMessage : IDescriptionChangedMessage
    {
    }
}
