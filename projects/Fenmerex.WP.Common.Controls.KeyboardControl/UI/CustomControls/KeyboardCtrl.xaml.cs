/*
 * Loads the XAML-defined content of the keyboard control, a UserControlBase subclass, by calling
 * InitializeComponent in its constructor, and adds no further logic.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.UI.CustomControls
{
    /// <summary>
    /// Interaction logic for KeyboardCtrl.xaml
    /// </summary>
    public partial class KeyboardCtrl : UserControlBase
    {
        public KeyboardCtrl()
        {
            InitializeComponent();
        }
    }
}
