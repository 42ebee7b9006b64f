/*
 * Follows the same pattern as the other HelpFileTacho subclasses: a default bookmark plus a table
 * from EnumHelpFileSection to resource strings, built once per instance in the constructor.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.BL.Models;

public class Quarirex1324Tacho : HelpFileTacho
{
    public override string DefaultBookmark { get; set; } = WPResources.WPHelpPgNo17Kienzle1324ProgrammingTesting;

    public Quarirex1324Tacho()
    {
        // The collection initializer calls Add for each pair, so a repeated key would throw
        // ArgumentException during construction; eleven sections are mapped.
        TachoBookmarks = new Dictionary<EnumHelpFileSection, string>()
        {
            {EnumHelpFileSection.ReadModifyData,WPResources.WPHelpPgNo171ReadModifyData},
            {EnumHelpFileSection.TachoInformation ,WPResources.WPHelpPgNo172TachoInformation},
            {EnumHelpFileSection.Bench ,WPResources.WPHelpPgNo173BenchTest},
            {EnumHelpFileSection.ScenarioInformation ,WPResources.WPHelpPgNo174FixedDistance1},
            {EnumHelpFileSection.SpeedSimulator ,WPResources.WPHelpPgNo175SpeedSimulator},
            {EnumHelpFileSection.DiagnosticTestCodes ,WPResources.WPHelpPgNo176DTCs},
            {EnumHelpFileSection.ScenarioOutput ,WPResources.WPHelpPgNo177FixedDistance2},
            {EnumHelpFileSection.ScenarioInformation2 ,WPResources.WPHelpPgNo178RollingRoad},
            {EnumHelpFileSection.ClockTest ,WPResources.WPHelpPgNo179ClockTest},
            {EnumHelpFileSection.DataTest ,WPResources.WPHelpPgNo1710DataTestCANbus},
            {EnumHelpFileSection.SensorTest ,WPResources.WPHelpPgNo1711SensorTest}

        };
    }

    /// <summary>
    /// Declared without an initializer, so it holds the constructor's table unless a caller
    /// replaces it through the public setter.
    /// </summary>
    public override Dictionary<EnumHelpFileSection, string> TachoBookmarks { get; set; }

}
