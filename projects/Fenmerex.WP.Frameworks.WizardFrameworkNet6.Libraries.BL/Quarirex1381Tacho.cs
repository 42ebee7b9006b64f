/*
 * Supplies the help bookmarks for another tacho model: a default bookmark and a constructor-built
 * table keyed by EnumHelpFileSection. It covers more sections than the other two models, including
 * PINWA, ConfigTest and BangTest.
 */
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.BL.Models;

public class Quarirex1381Tacho : HelpFileTacho
{
    /// <summary>
    /// The property initializer runs before the constructor body, so DefaultBookmark is already set
    /// when TachoBookmarks is filled.
    /// </summary>
    public override string DefaultBookmark { get; set; } = WPResources.WPHelpPgNo16DTCO1381ProgrammingTesting;

    public Quarirex1381Tacho()
    {
        // Fourteen keys are mapped; keys must be distinct or the initializer's Add throws, but
        // values may repeat.
        TachoBookmarks = new Dictionary<EnumHelpFileSection, string>()
        {
            {EnumHelpFileSection.ReadModifyData,WPResources.WPHelpPgNo161ReadandModifyData},
            {EnumHelpFileSection.TachoInformation ,WPResources.WPHelpPgNo162TachoInformation},
            {EnumHelpFileSection.Bench ,WPResources.WPHelpPgNo163BenchTest},
            {EnumHelpFileSection.ScenarioInformation ,WPResources.WPHelpPgNo164FixedDistance1},
            {EnumHelpFileSection.SpeedSimulator ,WPResources.WPHelpPgNo165SpeedSimulator},
            {EnumHelpFileSection.DiagnosticTestCodes ,WPResources.WPHelpPgNo166DTCs},
            {EnumHelpFileSection.ScenarioOutput ,WPResources.WPHelpPgNo167FixedDistance2},
            {EnumHelpFileSection.ScenarioInformation2 ,WPResources.WPHelpPgNo168RollingRoad},
            {EnumHelpFileSection.ClockTest ,WPResources.WPHelpPgNo169ClockTest},
            {EnumHelpFileSection.PINWA ,WPResources.WPHelpPgNo1610PIN},
            {EnumHelpFileSection.DataTest ,WPResources.WPHelpPgNo1611DataTestCANbus},
            {EnumHelpFileSection.ConfigTest ,WPResources.WPHelpPgNo16121000mTest},
            {EnumHelpFileSection.BangTest ,WPResources.WPHelpPgNo16121000mTest},
            {EnumHelpFileSection.SensorTest ,WPResources.WPHelpPgNo1613SensorTest}
        };
    }

    public override Dictionary<EnumHelpFileSection, string> TachoBookmarks { get; set; }
}
