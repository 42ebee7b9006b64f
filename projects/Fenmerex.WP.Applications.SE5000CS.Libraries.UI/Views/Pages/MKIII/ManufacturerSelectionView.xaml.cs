/*
 * Code-behind for the ManufacturerSelectionView page, which derives from UserControlBase and whose
 * constructor only loads the XAML markup through InitializeComponent.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for ManufacturerSelectionView.xaml
    /// </summary>
    public partial class ManufacturerSelectionView : UserControlBase
    {
        public ManufacturerSelectionView()
        {
            InitializeComponent();
        }
    }
}
