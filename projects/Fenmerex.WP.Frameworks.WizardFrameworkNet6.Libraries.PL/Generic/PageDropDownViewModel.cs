/*
 * Shows a drop-down of strings taken from the view context with a prompt text, and preselects the
 * model's chosen option on Populate. UpdateModel passes the current selection back to the model.
 */
using System.Collections.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.UI.ViewContexts;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public sealed class PageDropDownViewModel : PageViewModel
    {
        private readonly IPreselectedSimpleOptions model;
        private readonly IPageDropDownViewContext pageViewContext;

        public PageDropDownViewModel(IPreselectedSimpleOptions model, IPageDropDownViewContext pageViewContext)
        {
            CanPrevious = true;
            this.model = model;
            this.pageViewContext = pageViewContext;
        }

        /// <summary>
        /// The list and the prompt are read from the view context on each get, not copied.
        /// </summary>
        public IList<string> Collection => pageViewContext.SimpleList;

        /// <summary>
        /// Plain auto-property with no change notification; it can still be null on UpdateModel if
        /// nothing was preselected or chosen.
        /// </summary>
        public string SelectedListItem { get; set; }

        public string SelectAnItem => pageViewContext.SelecDropDownOption;

        public override void Populate()
        {
            Description = pageViewContext.Description;
            // Overwrites any earlier selection each time Populate runs.
            SelectedListItem = model.PreselectedOption();
        }

        public override void UpdateModel()
        {
            model.SelectedOption(SelectedListItem);
        }
    }
}
