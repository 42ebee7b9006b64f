/*
 * Builds a read/modify sub-wizard on an IReadModifyModel passed to the constructor. Its PIN page
 * comes before the read/modify page, and both pages have empty descriptions.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models; //for the IReadModifyModel
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.WizardDefinitions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
  public class OpenChoiceReadModifyWizardDefinition : SubWizardDefinitionBase<IReadModifyModel>
  {
    /// <summary>
    /// Only hands the model to the base class; no help section or EA subscription is set here.
    /// </summary>
    public OpenChoiceReadModifyWizardDefinition(IReadModifyModel model) : base(model)
    {
    }

    protected override IList<System.Lazy<IPageViewModel>>  InitialisePages()
    {
        return MakeWizard()
    .AddPageOfType<OpenChoiceReadModifyPINViewModel>().WithDescription("")
    .EndsWithPageOfType<OpenChoiceReadModifyViewModel>().WithDescription("");
    }
  }
}
