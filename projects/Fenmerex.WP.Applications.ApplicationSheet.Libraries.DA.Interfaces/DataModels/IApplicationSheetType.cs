namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels
{
    using Fenmerex.WP.Common.XCut.Enum;

    /// <summary>
    /// Written from its implementer in part 110 (ApplicationSheetType) and its callers.
    /// </summary>
    public interface IApplicationSheetType
    {
        EnumApplicationSheetType Type { get; set; }
        string ButtonImage { get; set; }
        string Name { get; set; }
    }
}
