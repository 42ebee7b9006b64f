/*
 * Access modes for a parameter, where R, W and RW are implicitly 0, 1 and 2.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    public enum TachoParameterAccess
    {
        R,
        W,
        RW,
        ReadOnly = 3,
        ReadOnlyRestricted = 4,
        ReadWrite = 5,
    }
}
