/*
 * Code-behind for a user control that adds no behaviour; its constructor only calls
 * InitializeComponent to build the XAML-declared layout.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for SecurityKeyPadView.xaml
    /// </summary>
    public partial class SecurityKeyPadView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public SecurityKeyPadView()
        {
            InitializeComponent();
        }
    }
}
