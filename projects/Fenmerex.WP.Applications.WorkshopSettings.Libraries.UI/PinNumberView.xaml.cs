/*
 * Code-behind for a WPF page that only builds its markup.
 */
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for PinNumberView.xaml
    /// </summary>
    public partial class PinNumberView
    {
        public PinNumberView()
        {
            // Named elements stay null until this call has run.
            InitializeComponent();
        }
    }
}
