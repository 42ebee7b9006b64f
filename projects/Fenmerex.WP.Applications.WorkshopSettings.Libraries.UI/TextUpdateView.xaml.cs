/*
 * Code-behind for a WPF page; its constructor only loads the markup.
 */
using System.Windows.Controls;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.UI.Views.Pages
{
    /// <summary>
    /// Interaction logic for TextUpdateView.xaml
    /// </summary>
    public partial class TextUpdateView
    {
        public TextUpdateView()
        {
            // Named elements from the markup are assigned here.
            InitializeComponent();
        }
    }
}
