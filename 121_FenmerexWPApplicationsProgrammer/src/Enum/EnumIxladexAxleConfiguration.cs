namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Unknown is the default until an axle layout is chosen.
    /// </summary>
    public enum EnumIxladexAxleConfiguration
    {
        Unknown,
        FourByTwo,
        FourByFour,
        SixByFour,
        SixBySix,
        FourBy2 = 5,
        FourBy4 = 6,
        SixBy4 = 7,
        SixBy6 = 8,
    }
}
