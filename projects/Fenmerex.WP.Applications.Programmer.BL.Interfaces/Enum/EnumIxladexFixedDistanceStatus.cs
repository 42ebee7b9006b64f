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
       // The names the models, the comms helper and the pages give the statuses above. Manual test: not started
       // (Off), started (On), stopped (Finish, which lets the page move on). Automatic test: waiting (Auto), the
       // first roller edge (On), the measurement done (FinishAuto, which lets the page move on).
       Complete = Finish,
       EnmPulseCalculationComplete = FinishAuto,
       EnmWaitingForCommand = Auto,
       Fail = FinishAuto,
       Finished = Finish,
       FinishedAuto = FinishAuto,
       NotStarted = Off,
       ON = On,
       Pass = On,
       Start = On,
       Stop = Finish,
    }
}
