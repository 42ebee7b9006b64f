/*
 * Code-behind for a user control that adds no behaviour; the constructor only calls
 * InitializeComponent to build its XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for KeyboardShellView.xaml
    /// </summary>
    public partial class KeyboardShellView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public KeyboardShellView()
        {
            InitializeComponent();
        }
    }
}
