// Net6 twin of part 160's file of the same name (the hosts load ...WizardFrameworkNet6.Libraries.UI.Base.dll; no part holds it).
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// PageWizardsMenuView
    /// </summary>
    public sealed partial class PageWizardsMenuView : UserControlBase
    {
        public PageWizardsMenuView()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Only calls the base method and adds no behaviour of its own.
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
