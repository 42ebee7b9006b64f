/*
 * Code-behind for a WPF page whose constructor only loads its paired XAML markup.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for RollingRoadFrenchCalculateView.xaml
    /// </summary>
    public partial class RollingRoadFrenchCalculateView : Themes.UserControlBase
    {
        public RollingRoadFrenchCalculateView()
        {
            // Named XAML elements stay null until this call creates them.
            InitializeComponent();
        }
    }
}
