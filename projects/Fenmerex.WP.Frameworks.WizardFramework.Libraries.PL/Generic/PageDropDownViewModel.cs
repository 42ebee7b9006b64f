/*
 * Shows a drop-down page. Its item list and prompt text are read straight from the view context,
 * and its selection is exchanged with the options model: Populate sets the description and
 * preselects the model's option, and UpdateModel hands the current selection back to the model.
 */
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.BL;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.UI.ViewContexts;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using System.Collections.Generic;

namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.ViewModels.Pages.Generic
{
  /// <summary>
  /// A 'page' to the wizard based UI that presents a selection
  /// of items in a drop down list
  /// </summary>
  public sealed class PageDropDownViewModel 
    : PageViewModel
  {
    // BL
    readonly IPreselectedSimpleOptions model;
    private readonly IPageDropDownViewContext pageViewContext;

        public PageDropDownViewModel(IPreselectedSimpleOptions model, IPageDropDownViewContext pageViewContext)
    {
      this.CanPrevious = true;

      this.model = model;
      this.pageViewContext = pageViewContext;
    }

    public IList<string> Collection
    {
      get
      {
        return this.pageViewContext.SimpleList;
      }
    }

    /// <summary>
    /// Set by Populate and by the view. It is a plain auto-property, so it raises no change
    /// notification of its own.
    /// </summary>
    public string SelectedListItem { get; set; }

    public string SelectAnItem
    {
      get
      {
        return this.pageViewContext.SelecDropDownOption;
      }
    }

    public override void Populate()
    {
      Description = pageViewContext.Description;

      SelectedListItem = model.PreselectedOption();
    }

    public override void UpdateModel()
    {
      model.SelectedOption(SelectedListItem);
    }
  }
}
