/*
 * Defines a one-page sub-wizard that shows a checkbox list page for a ParameterEx model supplied
 * by the caller. The help section is taken from that model rather than set to a fixed value.
 */
#region

using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using ParameterEx = Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models.ParameterEx;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using System.ComponentModel.Composition;

#endregion

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    public class CheckboxListSubWizardDefinition : SubWizardDefinitionBase<ParameterEx>
    {
        public CheckboxListSubWizardDefinition(ParameterEx model)
            : base(model)
        {
            // The numeric section value is cast straight to EnumHelpFileSection. C# does not
            // range-check enum casts, so a number with no named member is stored unchanged.
            HelpFileSection = (EnumHelpFileSection)model.IntEnumHelpFileSection;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
              .EndsWithPageOfType<CheckboxListPageViewModel>().WithDescription(string.Empty);
        }
    }
}
