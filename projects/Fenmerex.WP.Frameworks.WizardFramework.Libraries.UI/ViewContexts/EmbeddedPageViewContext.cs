namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts
{
    using Contracts.UI.ViewContexts;

    /// <summary>
    ///     A <see cref="PageViewContext" /> that holds the default controls buttons for an embedded window
    /// </summary>
    public class EmbeddedPageViewContext : PageViewContext, IEmbeddedPageViewContext
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="EmbeddedPageViewContext" /> class.
        /// </summary>
        /// <remarks>
        ///     This Ctor will not initialize <see cref="EmbeddedPageViewContext" />.<br />
        ///     Needed for the generic version of this class!!
        /// </remarks>
        public EmbeddedPageViewContext()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="EmbeddedPageViewContext" /> class.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="canCancel">if set to <c>true</c> [can cancel].</param>
        /// <param name="canPrevious">if set to <c>true</c> [can previous].</param>
        /// <param name="canNext">if set to <c>true</c> [can next].</param>
        /// <param name="canFinish">if set to <c>true</c> [can finish].</param>
        public EmbeddedPageViewContext(string description, bool canCancel, bool canPrevious, bool canNext, bool canFinish)
            : base(description)
        {
            // The four button states are fixed at construction; only derived types can change them
            // through the protected setters.
            CanCancel = canCancel;
            // Previous and Next are set independently, so a page may allow going back while
            // blocking going forward.
            CanPrevious = canPrevious;
            // CanNext and CanFinish are not tied together; both may be true, and which button wins
            // is left to the page that reads them.
            CanNext = canNext;
            // With the parameterless constructor all four states stay false, disabling every
            // button until a subclass sets them.
            CanFinish = canFinish;
        }

        /// <summary>
        ///     Gets a value indicating whether this instance can cancel.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can cancel; otherwise, <c>false</c>.
        /// </value>
        public bool CanCancel { get; protected set; }

        /// <summary>
        ///     Gets a value indicating whether this instance can previous.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can previous; otherwise, <c>false</c>.
        /// </value>
        public bool CanPrevious { get; protected set; }

        /// <summary>
        ///     Gets a value indicating whether this instance can next.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can next; otherwise, <c>false</c>.
        /// </value>
        public bool CanNext { get; protected set; }

        /// <summary>
        ///     Gets a value indicating whether this instance can finish.
        /// </summary>
        /// <value>
        ///     <c>true</c> if this instance can finish; otherwise, <c>false</c>.
        /// </value>
        public bool CanFinish { get; protected set; }
    }
}
