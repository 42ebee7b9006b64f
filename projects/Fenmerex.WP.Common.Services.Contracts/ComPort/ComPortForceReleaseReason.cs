namespace Fenmerex.WP.Common.Services.Contracts.ComPort
{
    /// <summary>
    /// Why a caller forces the com port free (logged by AllocationManager.EnsureComPortIsFree). Members are the ones callers use.
    /// </summary>
    public enum ComPortForceReleaseReason
    {
        OtherCommsInProgressIsNotSpecific,
        Tacho,
        FieldFlash,
        DisplayComPortsDialog,
        ExnternalProcessCallChangedTempo,
    }
}
