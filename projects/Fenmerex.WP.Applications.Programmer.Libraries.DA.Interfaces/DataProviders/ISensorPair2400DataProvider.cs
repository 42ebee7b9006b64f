/*
 * Extends ISensorPairDataProvider with a PairSender that takes a CancellationToken and returns a
 * bool.
 */
using System.Diagnostics.CodeAnalysis;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ISensorPair2400DataProvider : ISensorPairDataProvider
    {
        bool PairSender(CancellationToken token);
    }
}
