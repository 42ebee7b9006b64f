namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Declared in no part: the steps of the Hartridge rolling-road capture thread, in the order
    /// RollingRoadHartridgeModel moves through them.
    /// </summary>
    public enum EnumStateStepRollingRoadHartridge
    {
        ReceivingPulses = 0,
        WaitingToDumpPulses = 1,
        ReceivingData = 2,
    }
}
