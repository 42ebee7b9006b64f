/*
 * A one-page sub-wizard that shows the Ixladex tyre size page over the IRollingRoadIxladexModel
 * handed to its constructor. It uses the translations help section. Disposing it unsubscribes it
 * from the event aggregator on the first call only.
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
    public class TyreSizeIxladexWizardDefinition : XSubWizardDefinitionBase<IRollingRoadIxladexModel>
    {
        public TyreSizeIxladexWizardDefinition(IRollingRoadIxladexModel model)
            : base(model)
        {
            HelpFileSection = EnumHelpFileSection.Translations;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // The single tyre size page is both the first and the last page, so finishing it ends
            // the sub-wizard.
            return MakeWizard().EndsWithPageOfType<RollingRoadIxladexTyreSizeViewModel>().WithDescription("Tyre Size sub wizard");
        }

        public override void Dispose(bool disposeManagedObjects)
        {
            // Later calls return at once, and the argument is not checked, so the first call
            // always unsubscribes.
            if (disposing)
                return;

            disposing = true;
            EA.Unsubscribe(this);
        }
    }
}
