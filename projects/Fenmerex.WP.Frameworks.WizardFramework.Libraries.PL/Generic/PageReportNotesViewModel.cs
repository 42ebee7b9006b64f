using Caliburn.Micro;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to the wizard based UI that captures notes for a report
  /// </summary>
  public sealed class PageReportNotesViewModel 
    : PageViewModel, 
      IPageReportNotesViewModel
  {
    // BL
    private readonly IReportNotes model;

    // PL
    private string notes;

    // IoC
    public PageReportNotesViewModel(IReportNotes model)
    {
      this.model = model;
    }

    // Caliburn.Micro one way UI bindings
    public string Notes
    {
      get
      {
        return this.notes;
      }

      set
      {
        this.notes = value;
      }
    }

    public override void Populate()
    {
        Description = WPResources.NoResource;
    }

    public override void UpdateModel()
    {
        this.model.Notes = Notes;
    }
  }
}
