using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.UI.Views.Pages.Generic
{
    
    /// <summary>
    ///     Display a report for printing
    /// </summary>
    public sealed partial class PagePrintPreviewView
    {
        /// <summary>
        ///     Initializes a new instance of the <see cref="PagePrintPreviewView" /> class.
        /// </summary>
        public PagePrintPreviewView()
        {
            // Named elements such as Print and DefaultPrinter are bound by name convention, so
            // renaming them breaks binding.
            InitializeComponent();
        }
    }
}
