/*
 * Code-behind for a user control whose constructor only calls InitializeComponent to build the
 * layout declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for NumPadView.xaml
    /// </summary>
    public partial class NumPadView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public NumPadView()
        {
            InitializeComponent();
        }
    }
}
