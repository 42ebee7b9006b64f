using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts
{
    #region using directives
    #endregion

    /// <summary>
    ///     A View Context that contains information to display in a <see cref="WizardPageStd" />
    /// </summary>
    public class PageViewContext : IPageViewContext
    {
        /// <summary>
        ///     The Description (Message) of this particular <see cref="WizardPageStd" />
        /// </summary>
        private string description;

        /// <summary>
        ///     Initializes a new instance of the <see cref="PageViewContext" /> class.
        /// </summary>
        /// <remarks>Needed for the generic version of this class!!</remarks>
        public PageViewContext()
        {
        }

        /// <summary>
        ///     Initializes a new instance of the <see cref="PageViewContext" /> class.
        /// </summary>
        /// <remarks>Needed for the generic version of this class!!</remarks>
        /// <param name="description">The description.</param>
        public PageViewContext(string description) : this()
        {
            // The raw, untranslated text is kept; translation happens on every read of
            // Description, so a change of language is picked up without rebuilding the context.
            this.description = description;
        }

        /// <summary>
        ///     The Description (Message) of this particular <see cref="WizardPageStd" />
        /// </summary>
        public virtual string Description
        {
            // Translation is applied on each get, never on set, so the field always holds the key
            // or untranslated text.
            get { return Resources.Utils.Translate(description); }
            protected set { description = value; }
        }

       

        /// <summary>
        ///     Requests the description from the associated IoC Container
        /// </summary>
        /// <typeparam name="TMessage">The type of the t message.</typeparam>
        /// <param name="pvc">The pvc.</param>
        protected internal static void RequestDescription<TMessage>(PageViewContext pvc)
            where TMessage : IDescriptionChangedMessage
        {
            // A fresh message is resolved from the container on each call, so handlers fill in
            // NewDescription on a new instance every time.
            var message = IoC.Get<TMessage>();
            // Publishing is expected to let handlers set NewDescription on this message before it
            // is read below.
            EA.Publish(message);
            // A null, empty or whitespace reply keeps the current description; otherwise the reply
            // replaces the stored field, so later empty replies fall back to the last supplied
            // text.
            pvc.Description = string.IsNullOrWhiteSpace(message.NewDescription) ? pvc.description : message.NewDescription;
        }
    }
}
