/*
 * Code-behind whose constructor only loads the paired XAML through InitializeComponent; the view
 * declares no fields, handlers or logic here.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for SecurityKeyPadView.xaml
    /// </summary>
    public partial class SecurityKeyPadView : UserControlBase
    {
        public SecurityKeyPadView()
        {
            this.InitializeComponent();
        }
    }
}
