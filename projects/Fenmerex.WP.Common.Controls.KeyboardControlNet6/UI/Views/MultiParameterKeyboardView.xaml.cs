/*
 * Code-behind for a user control that holds no logic of its own; its constructor only loads the
 * XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for MultiParameterKeyboardView.xaml
    /// </summary>
    public partial class MultiParameterKeyboardView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public MultiParameterKeyboardView()
        {
            InitializeComponent();
        }
    }
}
