/*
 * Code-behind whose sole job is loading the paired XAML via InitializeComponent; any keys,
 * bindings and styling are declared in markup instead.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.Views
{
    /// <summary>
    /// Interaction logic for MultiParameterKeyboardView.xaml
    /// </summary>
    public partial class MultiParameterKeyboardView : UserControlBase
    {
        public MultiParameterKeyboardView()
        {
            this.InitializeComponent();
        }
    }
}
