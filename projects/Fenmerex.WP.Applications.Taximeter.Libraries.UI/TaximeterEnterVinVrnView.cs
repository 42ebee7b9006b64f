/*
 * Page control whose only code builds its declared content through InitializeComponent in the
 * constructor.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class TaximeterEnterVinVrnView : UserControlBase {
        public TaximeterEnterVinVrnView() {
            InitializeComponent();
        }
    }
}
