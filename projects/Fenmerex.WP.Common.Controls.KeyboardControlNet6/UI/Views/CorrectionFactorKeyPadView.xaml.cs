/*
 * Code-behind for a user control that holds no logic of its own; the constructor only loads its
 * XAML layout through InitializeComponent.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.UI.Views
{
    /// <summary>
    /// Interaction logic for CorrectionFactorKeyPadView.xaml
    /// </summary>
    public partial class CorrectionFactorKeyPadView : Fenmerex.WP.ThemesNet6.UserControlBase
    {
        public CorrectionFactorKeyPadView()
        {
            InitializeComponent();
        }
    }
}
