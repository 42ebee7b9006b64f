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
       FinishAuto,
       Complete = 5,
       EnmPulseCalculationComplete = 6,
       EnmWaitingForCommand = 7,
       Fail = 8,
       Finished = 9,
       FinishedAuto = 10,
       NotStarted = 11,
       ON = 12,
       Pass = 13,
       Start = 14,
       Stop = 15,
    }
}
