/*
 * Page on UserControlBase that only builds its declared content once, when it is constructed.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class TaximeterSelectTariffsView : UserControlBase {
        public TaximeterSelectTariffsView() {
            InitializeComponent();
        }
    }
}
