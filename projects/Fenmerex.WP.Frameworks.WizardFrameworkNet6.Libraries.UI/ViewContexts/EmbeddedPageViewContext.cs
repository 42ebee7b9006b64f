using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.ViewContexts;

/// <summary>
/// The embedded page view context.
/// </summary>
public class EmbeddedPageViewContext : PageViewContext, IEmbeddedPageViewContext
{
    /// <summary>
    /// Leaves all navigation flags false and the description null.
    /// </summary>
    public EmbeddedPageViewContext()
    {
    }

    /// <summary>
    /// Sets the description and fixes which navigation buttons are allowed for the page; only
    /// subclasses can change the flags later.
    /// </summary>
    public EmbeddedPageViewContext(string description, bool canCancel, bool canPrevious, bool canNext, bool canFinish)
        : base(description)
    {
        this.CanCancel = canCancel;
        this.CanPrevious = canPrevious;
        this.CanNext = canNext;
        this.CanFinish = canFinish;
    }

    /// <summary>
    /// A flag telling if the user can exit
    /// </summary>
    public bool CanCancel { get; protected set; }

    /// <summary>
    /// A flag telling if the user can go back
    /// </summary>
    public bool CanPrevious { get; protected set; }

    /// <summary>
    /// A flag telling if the user can go forward
    /// </summary>
    public bool CanNext { get; protected set; }

    /// <summary>
    /// A flag telling if the user can finish the process
    /// </summary>
    public bool CanFinish { get; protected set; }
}
