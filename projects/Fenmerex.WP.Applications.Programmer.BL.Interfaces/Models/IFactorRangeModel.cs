namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Declared in no part: common base of the K, L and W factor range models, each of which
    /// declares its own Min/Max. No caller uses the base type's members.
    /// </summary>
    public interface IFactorRangeModel
    {
    }
}
