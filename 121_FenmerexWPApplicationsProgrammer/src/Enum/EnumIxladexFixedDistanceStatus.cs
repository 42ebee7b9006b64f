namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum
{
    /// <summary>
    ///  Status of the ixladex fixed distance wizard
    /// </summary>
    public enum EnumIxladexFixedDistanceStatus
    {
       /// <summary>
       /// Off is zero, so an unset status reads as Off.
       /// </summary>
       Off = 0,
       On,
       Finish,
       Auto,
       FinishAuto
    }
}
