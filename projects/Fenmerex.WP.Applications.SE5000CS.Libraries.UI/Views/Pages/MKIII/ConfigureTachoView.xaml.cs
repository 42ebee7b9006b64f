/*
 * Code-behind for the ConfigureTachoView page, which derives from UserControlBase and only loads
 * its XAML markup in the constructor.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for ConfigureTachoView.xaml
    /// </summary>
    public partial class ConfigureTachoView : UserControlBase
    {
        public ConfigureTachoView()
        {
            InitializeComponent();
        }
    }
}
