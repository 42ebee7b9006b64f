/*
 * Creates a WPF page; the constructor loads the markup and adds no other state or handlers.
 */
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    public partial class CanBusDataTestView 
    {
        public CanBusDataTestView()
        {
            InitializeComponent();
        }        
    }
}
