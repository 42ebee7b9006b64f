using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.MkIII
{
    /// <summary>The view of KFactorAndDilViewModel (part 041), which part 042 lacks; written in the form of 042's MkIII views.</summary>
    public partial class KFactorAndDilView : UserControlBase
    {
        public KFactorAndDilView()
        {
            InitializeComponent();
        }
    }
}
