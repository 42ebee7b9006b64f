namespace Fenmerex.WP.Applications.Taximeter.BL.Interfaces.Models.Enums
{
    /// <summary>
    /// The taximeter test states (the members TaximeterModel and TaximeterMeasurementsViewModel use). Startup and Service
    /// are the speed thread's states (TaximeterModel's ThreadStates 1, 2); the measurements page counts Reference1 up to
    /// NumberOfTariffs + 2, one reference run per tariff, and then sets Done.
    /// </summary>
    public enum EnumTaximeterState
    {
        Unknown = 0,
        Startup = 1,
        Service = 2,
        Reference1 = 3,
        Reference2 = 4,
        Reference3 = 5,
        Reference4 = 6,
        Reference5 = 7,
        Reference6 = 8,
        Done = 9,
    }
}
