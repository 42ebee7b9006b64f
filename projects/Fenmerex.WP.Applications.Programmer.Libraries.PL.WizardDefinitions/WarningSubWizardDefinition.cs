/*
 * Defines a one-page sub-wizard that shows a warning page for a ParameterEx model supplied by the
 * caller, with the help section taken from that model. It matches the checkbox list sub-wizard
 * except for the page type.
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
    public class WarningSubWizardDefinition : SubWizardDefinitionBase<ParameterEx>
    {
        public WarningSubWizardDefinition(ParameterEx model)
            : base(model)
        {
            // The cast from the numeric field to EnumHelpFileSection is unchecked, so any number,
            // whether it matches a named member or not, becomes the help section.
            HelpFileSection = (EnumHelpFileSection)model.IntEnumHelpFileSection;
        }

        protected override IList<Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard()
              .EndsWithPageOfType<WarningPageViewModel>().WithDescription(string.Empty);
        }
    }
}
