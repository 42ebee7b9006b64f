/*
 * Page control on UserControlBase with no logic beyond building its declared content on
 * construction.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class TaximeterCorrectingLFactorView : UserControlBase {
        public TaximeterCorrectingLFactorView() {
            InitializeComponent();
        }
    }
}
