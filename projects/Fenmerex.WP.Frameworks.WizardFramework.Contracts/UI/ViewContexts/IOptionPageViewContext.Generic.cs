#if NET
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
#else
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
#endif

#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts
#endif
{
    /// <summary>
    /// An option page view context whose description is asked for afresh through a TMessage on each
    /// read (implemented by part 042's OptionPageViewContext&lt;TMessage&gt;; Net6: 018's).
    /// </summary>
    public interface IOptionPageViewContext<TMessage> : IOptionPageViewContext where TMessage : IDescriptionChangedMessage
    {
    }
}
