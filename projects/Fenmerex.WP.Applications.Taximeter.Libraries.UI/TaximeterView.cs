/*
 * Page control whose constructor builds its declared content; it holds no other logic.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class TaximeterView : UserControlBase {
        public TaximeterView() {
            InitializeComponent();
        }
    }
}
