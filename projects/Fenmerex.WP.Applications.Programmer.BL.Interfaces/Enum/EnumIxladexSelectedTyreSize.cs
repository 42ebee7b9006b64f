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
        // The texts' names (WPIxladexTyreSize1-7) and the model's (its L-factor bands, in the order of its check)
        // for the seven sizes the page sets; NotSelected is the Unknown the sub menu waits on.
        Above1200mm = TyreSize7,
        All = TyreSize1,
        Below1000mm = TyreSize3,
        Below900mm = TyreSize2,
        Between1000And1100mm = TyreSize5,
        Between1100And1200mm = TyreSize6,
        Between900And1000mm = TyreSize4,
        DieselCarTyre = TyreSize1,
        DieselLgvTyre = TyreSize3,
        DieselLorryTyre = TyreSize4,
        LorryTyre1100 = TyreSize6,
        LorryTyre1260 = TyreSize5,
        LorryTyre350 = TyreSize7,
        NotSelected = Unknown,
        PetrolVanTyre = TyreSize2,
    }
}
