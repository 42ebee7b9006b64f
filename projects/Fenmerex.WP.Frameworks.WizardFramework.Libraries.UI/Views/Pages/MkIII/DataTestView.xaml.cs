using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.MkIII
{

    /// <summary>
    ///     Display the combined results of the data test
    /// </summary>
    public partial class DataTestView : UserControlBase
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="DataTestView" /> class.
        /// </summary>
        public DataTestView()
        {
            // The layout is an empty grid; the results are supplied outside this view.
            InitializeComponent();
        }
    }
}
