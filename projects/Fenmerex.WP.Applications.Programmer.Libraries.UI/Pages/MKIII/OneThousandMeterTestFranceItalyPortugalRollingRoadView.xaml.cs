/*
 * Constructs a WPF page whose constructor loads its markup and nothing else.
 */
using System.Windows;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.Views.Pages.MKIII
{
    public partial class OneThousandMeterTestFranceItalyPortugalRollingRoadView
    {
        public OneThousandMeterTestFranceItalyPortugalRollingRoadView()
        {
            InitializeComponent();
        }
    }
}
