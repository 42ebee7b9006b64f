namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    using Common.Services.Libraries.IFBoardComms;
    using Common.Services.Libraries.KLine;
    using Common.Services.Libraries.KLine.Messaging;

/// <summary>
/// Moves the tacho between security levels; each method opens an FBUS session first and leaves the
/// tacho with tester present running.
/// </summary>
internal class SecurityLevelDataProvider
{
#region Comms

    private IInterfaceComms InterfaceComms;
    private KlineHeader.responseMesssage responseMessage;
    private KLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();

    #endregion

#region Constructor

    public SecurityLevelDataProvider(IInterfaceComms interfaceComms)
    {
        this.InterfaceComms = interfaceComms;
    }

    #endregion

#region Methods

    public void SetToSystemLevelSecurity()
    {
        // The session response is kept only so the status check below can decide whether to
        // request access.
        this.responseMessage = this.kLineMessageRoutines.StartKlineSession(
            this.InterfaceComms,
            (byte)KLineMessageRoutines.Test.FBUS,
            true);
        // The fixed waits are the gaps between K-Line requests.
        this.InterfaceComms.Wait(20);

        if (this.responseMessage.status)
        {
            // The security access result is not checked; tester present is started regardless.
            this.responseMessage = this.kLineMessageRoutines.TachoDigitalSE5000CSSecurityAccess(this.InterfaceComms);
            this.InterfaceComms.Wait(20);

                // set the last test presend to highest (and most secure) level that had been used in the test process
                // so for DTCO, this is system level
                this.kLineMessageRoutines.StartTesterPresent(this.InterfaceComms, KLineMessageRoutines.Test.Kline);
                this.InterfaceComms.Wait(50);
            }
    }

    public void ResetToStandardLevelSecurity(string tachoType)
    {
        // Unlike the other methods, the session result is not checked before the security process
        // runs.
        this.responseMessage = this.kLineMessageRoutines.StartKlineSession(
            this.InterfaceComms,
            (byte)KLineMessageRoutines.Test.FBUS,
            true);
        this.InterfaceComms.Wait(20);

        // Note passing "" as write finger print is 'false'
        this.responseMessage = this.kLineMessageRoutines.SecurityProcess(this.InterfaceComms, tachoType, "");
        this.InterfaceComms.Wait(20);

            // set the last test presend to highest (and most secure) level that had been used in the test process
            // so for DTCO, this is  standard level
            this.kLineMessageRoutines.StartTesterPresent(this.InterfaceComms, KLineMessageRoutines.Test.Kline);
            this.InterfaceComms.Wait(50);
        }

    public void SetToQUARIREXLevel1Security()
    {
        this.responseMessage = this.kLineMessageRoutines.StartKlineSession(
            this.InterfaceComms,
            (byte)KLineMessageRoutines.Test.FBUS,
            true);
        this.InterfaceComms.Wait(20);

        if (this.responseMessage.status)
        {
            // When the session fails, no access request is sent and nothing reports the failure.
            this.responseMessage = this.kLineMessageRoutines.TachoDigital1381SecurityAccess(this.InterfaceComms);
            this.InterfaceComms.Wait(20);
        }
    }
    #endregion
    }
}
