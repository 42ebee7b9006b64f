/*
 * Page view model adding nothing beyond PageViewModel; its constructor body is empty.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.MkIII
{
    public class CrossReferenceSheetViewModel: PageViewModel
    {
        public CrossReferenceSheetViewModel()
        {
            
        }
    }
}
