namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    /// Unknown is the default until a tyre size is chosen.
    /// </summary>
    public enum EnumIxladexSelectedTyreSize
    {
        Unknown,
        TyreSize1,
        TyreSize2,
        TyreSize3,
        TyreSize4,
        TyreSize5,
        TyreSize6,
        TyreSize7
    }
}
