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
        TyreSize7,
        Above1200mm = 8,
        All = 9,
        Below1000mm = 10,
        Below900mm = 11,
        Between1000And1100mm = 12,
        Between1100And1200mm = 13,
        Between900And1000mm = 14,
        DieselCarTyre = 15,
        DieselLgvTyre = 16,
        DieselLorryTyre = 17,
        LorryTyre1100 = 18,
        LorryTyre1260 = 19,
        LorryTyre350 = 20,
        NotSelected = 21,
        PetrolVanTyre = 22,
    }
}
