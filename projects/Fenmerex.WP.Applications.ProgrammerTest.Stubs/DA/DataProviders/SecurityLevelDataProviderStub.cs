/*
 * Moves a tacho between security levels over K-Line. Each method opens an extended diagnostic
 * session, runs a security step and then starts tester present, waiting after each call. Both
 * methods overwrite the shared responseMessage field, and only the raise path reads it.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using KlineMessage = Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    class SecurityLevelDataProviderStub
    {
        private KlineHeader.responseMesssage responseMessage;
        private KLineMessageRoutines kLineMessageRoutines = new KLineMessageRoutines();
        private IInterfaceComms InterfaceComms;

        public SecurityLevelDataProviderStub(IInterfaceComms interfaceComms)
        {
            InterfaceComms = interfaceComms;
        }

        public void SetToSystemLevelSecurity()
        {
            responseMessage = kLineMessageRoutines.StartKlineSession(InterfaceComms, (byte)KlineSessions.extendedDiagnosticSession, true);
            InterfaceComms.Wait(20);
            // Security access and tester present run only if the session opened; otherwise the
            // method returns with nothing more sent. The security access status is stored but not
            // checked before tester present starts.
            if (responseMessage.status)
            {
                responseMessage = kLineMessageRoutines.TachoDigitalSE5000CSSecurityAccess(InterfaceComms);
                InterfaceComms.Wait(20);
                kLineMessageRoutines.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.TestKline);
                InterfaceComms.Wait(50);
            }
        }

        public void ResetToStandardLevelSecurity(string tachoType)
        {
            responseMessage = kLineMessageRoutines.StartKlineSession(InterfaceComms, (byte)KlineSessions.extendedDiagnosticSession, true);
            InterfaceComms.Wait(20);
            // Unlike SetToSystemLevelSecurity, this runs whatever the session status was, calling
            // SecurityProcess with an empty level string.
            responseMessage = kLineMessageRoutines.SecurityProcess(InterfaceComms, tachoType, "");
            InterfaceComms.Wait(20);
            kLineMessageRoutines.StartTesterPresent(InterfaceComms, KLineMessageRoutines.Test.TestKline);
            InterfaceComms.Wait(50);
        }
    }
}
