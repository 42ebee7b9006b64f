/*
 * A wizard page that collects free-text notes and writes them to the IReportNotes model. Populate
 * takes the description from a resource, not from the model.
 */
using System.ComponentModel;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.ViewModels.Pages.Generic
{
    public sealed class PageReportNotesViewModel : PageViewModel, IPageReportNotesViewModel
    {
        private readonly IReportNotes model;

        public PageReportNotesViewModel(IReportNotes model)
        {
            this.model = model;
        }

        public string Notes { get; set; }

        public override void Populate()
        {
            Description = WPResources.NoResource;
        }

        public override void UpdateModel()
        {
            // Notes is only copied here, so text entered on the page reaches the model only once
            // UpdateModel is called.
            model.Notes = Notes;
        }
    }
}
