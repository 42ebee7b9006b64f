/*
 * Code-behind for a user control whose constructor only calls InitializeComponent to load its XAML
 * layout.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for TimePadView.xaml
    /// </summary>
    public partial class TimePadView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public TimePadView()
        {
            InitializeComponent();
        }

    }
}
