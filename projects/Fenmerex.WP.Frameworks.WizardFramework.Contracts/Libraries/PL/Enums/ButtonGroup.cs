#if NET
namespace Fenmerex.WP.Frameworks.WizardFrameworkNet6.Libraries.PL.Enums
#else
namespace Fenmerex.WP.Frameworks.WizardFramework.Libraries.PL.Enums
#endif
{
    /// <summary>
    /// The menu button group a [TachoMenu]-style wizard is shown in (written from the attributes'
    /// users; no part declares it).
    /// </summary>
    public enum ButtonGroup
    {
        Group1,
        Group2,
        Group3,
        Group5,
        TestGroup,
        DotPointGroup,
        Button2,
        Button4,
        Buttons4,
        Calibration,
        Calibrations,
        Programming,
        Test,
        BottomLeft,
        Col1_Top,
        IconButton
    }
}
