/*
 * Presents a page of named options, each paired with a lazily created wizard definition, which
 * Populate copies from the model. Next starts disabled and is enabled on the first selection, and
 * the parent is refreshed to pick that up. Previous is always enabled. UpdateModel passes the
 * chosen pair back to the model.
 */
using System;
using System.Collections.ObjectModel;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to the wizard based UI that presents a selection
  /// of items in a radio button array
  /// </summary>
  public sealed class PageRadioArrayViewModel 
    : PageViewModel, 
      IPageRadioArrayViewModel
  {
    // BL
    readonly IOptions model;

    public PageRadioArrayViewModel(IOptions model)
    {
      this.model = model;

      this.CanNext = false;
    }

    public ObservableCollection<Tuple<string, Lazy<IWizardDefinition>>> Options { get; private set; }

    private Tuple<string, Lazy<IWizardDefinition>> selectedOption;
    public Tuple<string, Lazy<IWizardDefinition>> SelectedOption
    {
      get
      {
        return this.selectedOption;
      }
      set
      {
        this.selectedOption = value;
        // Any assignment, null included, enables Next, and nothing disables it again.
        this.CanNext = true;
        ParentRefresh();
      }
    }

    public override bool CanPrevious
    {
      get
      {
        return true;
      }
    }

    public override void Populate()
    {
      Description = this.model.OptionsDescription;

     // Each Populate builds a new collection as a copy of the model's options.
     Options = new ObservableCollection<Tuple<string, Lazy<IWizardDefinition>>>(model.Options);
    }

    public override void UpdateModel()
    {
      model.SelectedOption(SelectedOption);
    }
  }
}
