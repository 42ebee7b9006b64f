/*
 * Code-behind for a control derived from UserControlBase; its constructor only builds the element
 * tree declared in markup.
 */
using Fenmerex.WP.Themes;
using System.Diagnostics.CodeAnalysis;


namespace Fenmerex.WP.Applications.Programmer.Libraries.UI.CustomControls
{
    public partial class ClockTestBlackLabelUserControl : UserControlBase
    {
        public ClockTestBlackLabelUserControl()
        {
            InitializeComponent();
        }
    }
}
