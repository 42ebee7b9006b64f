using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.ViewContexts;

/// <summary>
/// The option page view context.
/// </summary>
public class OptionPageViewContext : PageViewContext, IOptionPageViewContext
{
    public OptionPageViewContext(string description, IEnumerable<string> options)
        : base(description)
    {
        // Keeps the sequence as given, so a lazy sequence is enumerated again on each read of
        // Options.
        this.options = options;
    }

    /// <summary>
    /// An enumeration of options.
    /// </summary>
    private readonly IEnumerable<string> options;
    public IEnumerable<string> Options => this.options;
}

/// <summary>
/// The option page view context.
/// </summary>
/// <typeparam name="TMessage">
/// The message type for the custom description
/// </typeparam>
public sealed class OptionPageViewContext<TMessage> : OptionPageViewContext, IOptionPageViewContext<TMessage>
    where TMessage : IDescriptionChangedMessage
{
    public OptionPageViewContext(string description, IEnumerable<string> options)
        : base(description, options)
    {
    }

    /// <summary>
    /// Each read publishes a message so other modules may supply a replacement title before it is
    /// translated.
    /// </summary>
    public override string Description
    {
        get
        {
            // This may overwrite the stored description, so a replacement sticks for later reads.
            RequestDescription<TMessage>(this);
            return base.Description;
        }

        protected set => base.Description = value;
    }
}
