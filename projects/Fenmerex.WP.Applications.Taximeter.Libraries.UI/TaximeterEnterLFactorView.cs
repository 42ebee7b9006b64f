/*
 * User control page whose constructor just calls InitializeComponent to build its markup-declared
 * content.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class TaximeterEnterLFactorView : UserControlBase {
        public TaximeterEnterLFactorView() {
            InitializeComponent();
        }
    }
}
