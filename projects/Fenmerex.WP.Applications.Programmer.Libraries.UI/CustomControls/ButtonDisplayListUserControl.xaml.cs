/*
 * Code-behind whose constructor only builds the control from its markup-declared layout, adding no
 * other behaviour.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.CustomControls
{
    public partial class ButtonDisplayListUserControl
    {
        public ButtonDisplayListUserControl()
        {
            InitializeComponent();
        }
    }
}
