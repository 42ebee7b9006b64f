/*
 * Code-behind for the OEMPartNumberView page, which derives from UserControlBase and whose
 * constructor only loads the XAML markup through InitializeComponent.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for OEMPartNumberView.xaml
    /// </summary>
    public partial class OEMPartNumberView : UserControlBase
    {
        public OEMPartNumberView()
        {
            InitializeComponent();
        }
    }
}
