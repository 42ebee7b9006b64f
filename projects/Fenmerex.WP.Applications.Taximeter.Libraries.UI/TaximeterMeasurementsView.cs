/*
 * User control page with no code besides the constructor that builds its declared layout.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class TaximeterMeasurementsView : UserControlBase {
        public TaximeterMeasurementsView() {
            InitializeComponent();
        }
    }
}
