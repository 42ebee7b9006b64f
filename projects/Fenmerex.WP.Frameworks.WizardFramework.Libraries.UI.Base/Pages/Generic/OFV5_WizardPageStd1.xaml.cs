/*
 * Code-behind for an unsealed UserControlBase control, so other views can derive from it; the
 * constructor only loads its XAML.
 */
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// OFV5_WizardPageStd1
    /// </summary>
    public partial class OFV5_WizardPageStd1 : UserControlBase
    {
        public OFV5_WizardPageStd1()
        {
            InitializeComponent();
        }
    }
}
