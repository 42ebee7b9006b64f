/*
 * Code-behind for a WPF view on UserControlBase; the constructor does nothing but load its XAML.
 */
using System.Windows.Controls;
using Fenmerex.WP.Resources;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for TachoSelectView.xaml
    /// </summary>
    public partial class TachoSelectView : UserControlBase
    {
        
        public TachoSelectView()
        {
            // Creates the XAML-declared controls.
            this.InitializeComponent();
        }
    }
}
