using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.Messages;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.ViewContexts
{
    /// <summary>
    ///     A <see cref="PageViewContext" /> that holds the options for the <see cref="WizardPageStd" />
    ///     <remarks>Needed because of the way we bubble generics!!</remarks>
    /// </summary>
    public class OptionPageViewContext : PageViewContext, IOptionPageViewContext
    {
        /// <summary>
        ///     The options
        /// </summary>
        private readonly IEnumerable<string> options;

        /// <summary>
        ///     Initializes a new instance of the <see cref="OptionPageViewContext" /> class.
        /// </summary>
        /// <param name="description">The description.</param>
        /// <param name="options">The options.</param>
        public OptionPageViewContext(string description, IEnumerable<string> options) : base(description)
        {
            // The sequence is stored as given, so a lazy query is re-run on each enumeration and
            // later changes to a list show through.
            this.options = options;
        }

        /// <summary>
        ///     Gets the options.
        /// </summary>
        /// <value>
        ///     The options.
        /// </value>
        public IEnumerable<string> Options
        {
            // May be null when null was passed in; callers binding to Options must allow for that.
            get { return options; }
        }
    }
}
