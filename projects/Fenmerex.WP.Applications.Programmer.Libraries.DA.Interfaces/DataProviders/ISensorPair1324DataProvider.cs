/*
 * Extends ISensorPairDataProvider with a cancellable PairSender and four settable flags: K-Line
 * write comms closing, K-Line write comms closed, pairing exception pending, and pairing timed
 * out.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ISensorPair1324DataProvider : ISensorPairDataProvider
    {
        bool PairSender(CancellationToken token);

        bool ClosingkLineWriteComms { get; set; }

        bool KLineWriteCommsClosed { get; set; }

        bool PairingExceptionPending { get; set; }

        bool SensorPairingHasTimedOut { get; set; }
    }
}
