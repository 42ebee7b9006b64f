using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;

namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts
{
    /// <summary>
    /// A page view context whose description is asked for afresh through a TMessage on each read
    /// (implemented by part 042's PageViewContext&lt;TMessage&gt;).
    /// </summary>
    public interface IPageViewContext<TMessage> : IPageViewContext where TMessage : IDescriptionChangedMessage
    {
    }
}
