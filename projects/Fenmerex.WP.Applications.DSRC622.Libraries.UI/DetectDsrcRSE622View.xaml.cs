/*
 * WPF page view code-behind; the constructor only loads the XAML layout.
 */
using Fenmerex.WP.Themes;
using System.Windows;
using System.Windows.Controls;
using Telerik.Windows.Controls;
using Telerik.Windows.Controls.Gauge;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for DetectDsrcRSE622View.xaml
    /// </summary>
    public partial class DetectDsrcRSE622View : UserControlBase
    {
        public DetectDsrcRSE622View()
        {
            // Named XAML elements stay null until this call loads the markup.
            InitializeComponent();
        }
    }
}
