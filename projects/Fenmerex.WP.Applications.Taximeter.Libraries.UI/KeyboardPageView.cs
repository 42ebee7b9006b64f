/*
 * Page control built on UserControlBase; its constructor only loads the declared layout through
 * InitializeComponent.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.Taximeter.Libraries.UI.Views.Pages {
    
    public partial class KeyboardPageView : UserControlBase {
        public KeyboardPageView() {
            InitializeComponent();
        }
    }
}
