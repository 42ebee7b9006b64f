/*
 * Opens comms, opens a session, and closes comms for a tachograph name. The ref parameters let an
 * implementation replace the caller's IInterfaceComms and IKLineMessageRoutines instances, so
 * callers should read those variables after the call rather than rely on earlier copies.
 */
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ISensorCommonComms
    {
        bool OpenComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines, IKLineFingerprint fingerprint);

        bool OpenSession(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines, IKLineFingerprint fingerprint);

        bool CloseComms(string tacho, ref IInterfaceComms interfaceComms, ref IKLineMessageRoutines kLineMessageRoutines);
    }
}
