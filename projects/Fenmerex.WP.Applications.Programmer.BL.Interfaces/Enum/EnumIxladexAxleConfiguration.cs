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
        // The page's names for the four layouts above (the model stores the value in the database).
        FourBy2 = FourByTwo,
        FourBy4 = FourByFour,
        SixBy4 = SixByFour,
        SixBy6 = SixBySix,
    }
}
