/*
 * Code-behind for the TextUpdateView page, which derives from UserControlBase and only loads its
 * XAML markup in the constructor.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for TextUpdateView.xaml
    /// </summary>
    public partial class TextUpdateView : UserControlBase
    {
        public TextUpdateView()
        {
            InitializeComponent();
        }
    }
}
