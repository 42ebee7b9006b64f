/*
 * Loads the XAML-defined layout of the input-type buttons control, a UserControlBase subclass,
 * through InitializeComponent in its constructor; it has no other logic.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;


namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.CustomControls
{
    /// <summary>
    /// Interaction logic for InputTypeButtonsCtrl.xaml
    /// </summary>
	public partial class InputTypeButtonsCtrl : UserControlBase
    {
        public InputTypeButtonsCtrl()
        {
            this.InitializeComponent();
        }
    }

}
