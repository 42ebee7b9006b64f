/*
 * A one-page sub-wizard that shows the Ixladex speed verification page over the
 * IRollingRoadIxladexModel passed to its constructor. It takes the model in place of a previous
 * definition and uses the translations help section. Disposing it unsubscribes it from the event
 * aggregator once.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Frameworks.WizardFramework.Contracts.PL.Pages.Generic;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.WizardDefinitions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.WizardDefinitions.MK
{
    public class SpeedVerificationIxladexWizardDefinition : XSubWizardDefinitionBase<IRollingRoadIxladexModel>
    {
        public SpeedVerificationIxladexWizardDefinition(IRollingRoadIxladexModel model)
            : base(model)
        {
            HelpFileSection = EnumHelpFileSection.Translations;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // With no AddPageOfType call, the verification page is both the first and the last
            // page.
            return MakeWizard().EndsWithPageOfType<RollingRoadIxladexVerificationViewModel>().WithDescription(string.Empty);
        }

        public override void Dispose(bool disposeManagedObjects)
        {
            // Only the first call unsubscribes; the disposeManagedObjects argument is not checked,
            // so true and false behave the same.
            if (disposing)
                return;

            disposing = true;
            EA.Unsubscribe(this);
        }
    }
}
