/*
 * Stores a page's raw description and translates it through Utils.Translate on every read. The
 * generic subclass first resolves a TMessage from IoC on each read and publishes it through EA. If
 * a handler filled in NewDescription, that text replaces the stored one before translation.
 */
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;
using Fenmerex.WP.Resources;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.ViewContexts;

/// <summary>
/// The page view context.
/// </summary>
public class PageViewContext : IPageViewContext
{
    public PageViewContext()
    {
    }

    public PageViewContext(string description)
        : this()
        => this.description = description;

    /// <summary>
    /// This is the text to show on a window title, alert, or page diplay.
    /// </summary>
    private string description;

    public virtual string Description
    {
        get => Utils.Translate(this.description);
        protected set => this.description = value;
    }

    protected internal static void RequestDescription<TMessage>(PageViewContext pvc)
        where TMessage : IDescriptionChangedMessage
    {
        TMessage message = IoC.Get<TMessage>();
        EA.Publish(message);
        // A blank or whitespace NewDescription writes the stored raw text back unchanged.
        // Otherwise the new text replaces it permanently, so later reads start from it.
        pvc.Description = string.IsNullOrWhiteSpace(message.NewDescription) ? pvc.description : message.NewDescription;
    }
}

/// <summary>
/// The page view context.
/// </summary>
public sealed class PageViewContext<TMessage> : PageViewContext, IPageViewContext<TMessage> where TMessage : IDescriptionChangedMessage
{
    public PageViewContext(string description)
        : base(description)
    {
    }

    public override string Description
    {
        get
        {
            RequestDescription<TMessage>(this);
            return base.Description;
        }

        protected set => base.Description = value;
    }
}
