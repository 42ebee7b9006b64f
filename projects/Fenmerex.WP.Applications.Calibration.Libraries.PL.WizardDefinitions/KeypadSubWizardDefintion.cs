/*
 * Defines a one-page keypad sub-wizard over a ParameterEx model. The constructor copies the
 * model's help-section number into HelpFileSection, and the only page is KeyboardPageViewModel,
 * with an empty description.
 */
namespace Fenmerex.WP.Applications.Calibration.Libraries.PL.WizardDefinitions.MK
{
    using System.Collections.Generic;
    using Fenmerex.WP.Applications.Calibration.Libraries.PL.ViewModels.Pages.MKIII;
    using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
    using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
    using Common.Controls.KeyboardControl.BL.Models;
    using Common.XCut.Enum;

    public class KeypadSubWizardDefintion : SubWizardDefinitionBase<ParameterEx>
    {
        public KeypadSubWizardDefintion(ParameterEx model)
            : base(model)
        {
            // The integer cast does no range check, so a value outside EnumHelpFileSection is
            // stored as it is.
            HelpFileSection = (EnumHelpFileSection) model.IntEnumHelpFileSection;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            return MakeWizard().EndsWithPageOfType<KeyboardPageViewModel>().WithDescription(string.Empty);
        }
    }
}
