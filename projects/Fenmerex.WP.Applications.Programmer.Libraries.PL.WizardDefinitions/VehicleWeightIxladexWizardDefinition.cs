/*
 * A one-page sub-wizard that shows the Ixladex vehicle weight page over the
 * IRollingRoadIxladexModel its constructor receives. It uses the translations help section.
 * Dispose unsubscribes it from the event aggregator once, however it is called.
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
    public class VehicleWeightIxladexWizardDefinition : XSubWizardDefinitionBase<IRollingRoadIxladexModel>
    {
        public VehicleWeightIxladexWizardDefinition(IRollingRoadIxladexModel model)
            : base(model)
        {
            HelpFileSection = EnumHelpFileSection.Translations;
        }

        protected override IList<System.Lazy<IPageViewModel>> InitialisePages()
        {
            // The only page is the closing page, so the sub-wizard consists of this one vehicle
            // weight page.
            return MakeWizard().EndsWithPageOfType<RollingRoadIxladexVehicleWeightViewModel>().WithDescription("Vehicle weight sub wizard");
        }

        public override void Dispose(bool disposeManagedObjects)
        {
            // The disposing flag makes repeat calls return at once; disposeManagedObjects is
            // ignored, so either value unsubscribes.
            if (disposing)
                return;

            disposing = true;
            EA.Unsubscribe(this);
        }
    }
}
