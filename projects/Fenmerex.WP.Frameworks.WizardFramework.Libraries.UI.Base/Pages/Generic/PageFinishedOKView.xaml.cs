/*
 * Code-behind for a sealed UserControlBase control whose constructor only loads the layout
 * declared in its XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// PageFinishedOKView
    /// </summary>
    public sealed partial class PageFinishedOKView : UserControlBase
    {
        public PageFinishedOKView()
        {
            InitializeComponent();
        }
    }
}
