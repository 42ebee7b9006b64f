namespace Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums
{
    /// <summary>
    /// The taximeter test states (the members TaximeterModel and TaximeterMeasurementsViewModel use; values as in the
    /// Programmer's EnumTaximeterState, part 121).
    /// </summary>
    public enum EnumTaximeterState
    {
        Done = 3,
        Reference1 = 4,
        Reference2 = 5,
        Reference3 = 6,
        Reference4 = 7,
        Reference5 = 8,
        Reference6 = 9,
        Service = 10,
        Startup = 11,
        Unknown = 12,
    }
}
