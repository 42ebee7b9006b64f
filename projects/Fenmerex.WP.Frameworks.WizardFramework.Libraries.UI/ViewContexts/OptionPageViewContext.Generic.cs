using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts
{
    /// <summary>
    ///     A <see cref="PageViewContext" /> that holds the options for the <see cref="WizardPageStd" />
    /// </summary>
    /// <typeparam name="TMessage">The type of the <see cref="IDescriptionChangedMessage" /></typeparam>
    public sealed class OptionPageViewContext<TMessage> : OptionPageViewContext, IOptionPageViewContext<TMessage>
        where TMessage : IDescriptionChangedMessage
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="OptionPageViewContext{TMessage}" /> class.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="options">The options.</param>
        public OptionPageViewContext(string description, IEnumerable<string> options) : base(description, options)
        {
        }

        /// <summary>
        ///     The Description (Message) of this particular <see cref="WizardPageStd" />
        /// </summary>
        public override string Description
        {
            get
            {
                // Publishes a message on every read, so any binding refresh triggers a round trip
                // through the handlers before translation.
                RequestDescription<TMessage>(this);
                // Translation runs after the request, so a NewDescription reply is itself passed
                // through translation.
                return base.Description;
            }
            // Forwarding keeps the stored field in the base class, the one RequestDescription
            // falls back to.
            protected set { base.Description = value; }
        }
    }
}
