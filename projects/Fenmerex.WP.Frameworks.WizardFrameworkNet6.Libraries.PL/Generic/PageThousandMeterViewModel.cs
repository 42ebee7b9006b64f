/*
 * A page view model that adds no members beyond those of PageViewModel.
 */
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public class PageThousandMeterViewModel : PageViewModel
    {
    }
}
