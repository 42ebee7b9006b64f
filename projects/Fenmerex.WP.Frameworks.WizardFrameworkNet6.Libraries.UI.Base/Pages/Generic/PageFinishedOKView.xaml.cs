// Net6 twin of part 160's file of the same name (the hosts load ...WizardFrameworkNet6.Libraries.UI.Base.dll; no part holds it).
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// PageFinishedOKView
    /// </summary>
    public sealed partial class PageFinishedOKView : UserControlBase
    {
        /// <summary>
        /// Only builds the layout from XAML; the code-behind adds no behaviour.
        /// </summary>
        public PageFinishedOKView()
        {
            InitializeComponent();
        }
    }
}
