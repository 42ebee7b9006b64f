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
        SixBySix
    }
}
