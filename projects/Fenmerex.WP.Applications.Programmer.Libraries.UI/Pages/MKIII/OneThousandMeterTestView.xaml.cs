/*
 * Code-behind for a test page whose only work is building the content declared in its XAML markup.
 */
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    /// <summary>
    /// Interaction logic for OneThousandMeterTestView.xaml
    /// </summary>
    public partial class OneThousandMeterTestView : UserControlBase
    {
        public OneThousandMeterTestView()
        {
            // Loads the markup and named elements.
            InitializeComponent();
        }
    }
}
