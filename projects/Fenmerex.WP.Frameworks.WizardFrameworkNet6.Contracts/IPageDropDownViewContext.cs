/*
 * Page contract for a drop-down: its list of strings and the selected option's text.
 */
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts
{
    public interface IPageDropDownViewContext : IPageViewContext
    {
        public IList<string> SimpleList { get; }
        public string SelecDropDownOption { get; }

    }
}
