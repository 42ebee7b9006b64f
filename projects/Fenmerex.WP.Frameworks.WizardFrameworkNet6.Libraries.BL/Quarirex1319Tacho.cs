/*
 * Maps the wizard's help sections to bookmark strings from the shared resources for one tacho
 * model. It overrides two HelpFileTacho members so that both the default bookmark and the
 * per-section table come from this model's resources.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.BL.Models;

public class Quarirex1319Tacho : HelpFileTacho
{
    public override string DefaultBookmark { get; set; } = WPResources.WPHelpPgNo18Kienzle1319ProgrammingTesting;

    public Quarirex1319Tacho()
    {
        // Seven sections get entries here, and sections such as TachoInformation and
        // DiagnosticTestCodes have no key in this table.
        TachoBookmarks = new Dictionary<EnumHelpFileSection, string>()
        {
            {EnumHelpFileSection.ReadModifyData,WPResources.WPHelpPgNo181ReadModifyData},
            {EnumHelpFileSection.Bench ,WPResources.WPHelpPgNo182BenchTestSpeedScaleSelection},
            {EnumHelpFileSection.ScenarioInformation ,WPResources.WPHelpPgNo183FixedDistance1},
            {EnumHelpFileSection.SpeedSimulator ,WPResources.WPHelpPgNo184SpeedSimulator},
            {EnumHelpFileSection.ScenarioOutput ,WPResources.WPHelpPgNo185FixedDistance2},
            {EnumHelpFileSection.ScenarioInformation2 ,WPResources.WPHelpPgNo186RollingRoad},
            {EnumHelpFileSection.ClockTest ,WPResources.WPHelpPgNo187ClockTest}

        };
    }
    public override Dictionary<EnumHelpFileSection, string> TachoBookmarks { get; set; }

}
