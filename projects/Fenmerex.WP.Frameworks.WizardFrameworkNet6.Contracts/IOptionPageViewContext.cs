/*
 * Page contract that adds a read-only sequence of option strings to the description.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IOptionPageViewContext : IPageViewContext
    {
        public IEnumerable<string> Options { get; }
    }
}
