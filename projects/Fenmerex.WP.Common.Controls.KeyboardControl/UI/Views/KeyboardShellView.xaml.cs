/*
 * Code-behind for the keyboard shell view; it adds no behaviour of its own beyond loading the
 * layout defined in its markup.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for KeyboardShellView.xaml
    /// </summary>
    public partial class KeyboardShellView : UserControlBase
    {
        public KeyboardShellView()
        {
            InitializeComponent();

        }
    }
}
