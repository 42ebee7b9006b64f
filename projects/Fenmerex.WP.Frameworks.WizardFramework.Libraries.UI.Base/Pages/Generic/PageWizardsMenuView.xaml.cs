/*
 * Code-behind for a themed user control whose constructor loads its XAML; template application is
 * passed straight to the base class.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Pages.Generic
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

        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
        }
    }
}
