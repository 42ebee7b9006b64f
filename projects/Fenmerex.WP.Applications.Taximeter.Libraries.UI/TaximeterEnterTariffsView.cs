/*
 * Page deriving from UserControlBase; it adds no behaviour beyond constructing its declared visual
 * tree.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class TaximeterEnterTariffsView : UserControlBase {
        public TaximeterEnterTariffsView() {
            InitializeComponent();
        }
    }
}
