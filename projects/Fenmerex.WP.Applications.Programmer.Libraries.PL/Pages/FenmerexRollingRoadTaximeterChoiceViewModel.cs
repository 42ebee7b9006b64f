using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.PL.Interfaces;
using Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModels.Pages.MKIII
{
    /// <summary>
    /// Written from its callers (no part holds it): the first page of the Portuguese rolling road (part 097), before
    /// the L-factor track entry, which launches the rolling road the model names (NextWizardAttrName). The
    /// Fenmerex rolling road ("FenmerexRR") is the one that takes the track value on the Portuguese path.
    /// </summary>
    public class FenmerexRollingRoadTaximeterChoiceViewModel : PageViewModel, IFenmerexRollingRoadTaximeterChoiceViewModel
    {
        /// <summary>The [RollingRoad] name of the wizard the Portuguese path chains to.</summary>
        private const string FenmerexRollingRoad = "FenmerexRR";

        public FenmerexRollingRoadTaximeterChoiceViewModel(IFenmerexRollingRoadTaximeterChoiceModel model)
        {
            model.NextWizardAttrName = FenmerexRollingRoad;
            Description = WPResources.Taximeter;
            CanPrevious = false;
            CanNext = true;
        }
    }
}
