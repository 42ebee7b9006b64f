using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.MkIII
{
    

    /// <summary>
    ///     Display the Cross Ref Sheet
    /// </summary>
    public partial class CrossReferenceSheetView : UserControlBase
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="CrossReferenceSheetView" /> class.
        /// </summary>
        public CrossReferenceSheetView()
        {
            // The layout is an empty grid; any content is supplied outside this view.
            InitializeComponent();
        }
    }
}
