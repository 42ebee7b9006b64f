/*
 * Declares a wizard page view model whose behaviour comes wholly from the PageViewModel base.
 */
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.MkIII
{
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    public class CalculatorViewModel : PageViewModel
    {

    }
}
