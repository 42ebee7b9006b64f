namespace Fenmerex.WP.Common.Services.Contracts.ComPort
{
    /// <summary>
    /// Marker: types implementing it may force the com port free (AllocationManager.EnsureComPortIsFree).
    /// </summary>
    public interface ICanForceComPortRelease
    {
    }
}
