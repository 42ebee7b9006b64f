/*
 * Code-behind for a page control derived from UserControlBase; constructing it loads its markup
 * and adds no other behavior.
 */
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for WirelessDetailsUpdateView.xaml
    /// </summary>
    public partial class WirelessDetailsUpdateView : UserControlBase
    {
        public WirelessDetailsUpdateView()
        {
            this.InitializeComponent();
        }
    }
}
