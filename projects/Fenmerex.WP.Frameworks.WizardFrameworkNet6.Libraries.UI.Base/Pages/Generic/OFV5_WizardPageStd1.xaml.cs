// Net6 twin of part 160's file of the same name (the hosts load ...WizardFrameworkNet6.Libraries.UI.Base.dll; no part holds it).
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.UI.Base.Views.Pages.Generic
{
    /// <summary>
    /// OFV5_WizardPageStd1
    /// </summary>
    public partial class OFV5_WizardPageStd1 : UserControlBase
    {
        /// <summary>
        /// Only builds the notes layout from XAML; the code-behind adds no behaviour.
        /// </summary>
        public OFV5_WizardPageStd1()
        {
            InitializeComponent();
        }
    }
}
