using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts
{
    /// <summary>
    ///     A <see cref="PageViewContext" /> that retrieves the description from a
    ///     <see cref="IDescriptionChangedMessage" />
    /// </summary>
    /// <typeparam name="TMessage">The type of the <see cref="IDescriptionChangedMessage" /></typeparam>
    public sealed class PageViewContext<TMessage> : PageViewContext, IPageViewContext<TMessage>
        where TMessage : IDescriptionChangedMessage
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PageViewContext{TMessage}" /> class.
        /// </summary>
        /// <remarks>Needed for the generic version of this class!!</remarks>
        /// <param name="description">The description.</param>
        public PageViewContext(string description) : base(description)
        {
        }

        /// <summary>
        ///     The Description (Message) of this particular <see cref="WizardPageStd" />
        /// </summary>
        public override string Description
        {
            get
            {
                // Every read of Description publishes a message, so bindings that re-read often
                // cause repeated requests.
                RequestDescription<TMessage>(this);
                // The base getter translates whatever the request stored, whether the original
                // text or the supplied reply.
                return base.Description;
            }
            // Forwards to the base setter so the field read by RequestDescription stays the single
            // store.
            protected set { base.Description = value; }
        }
    }
}
