using Fenmerex.WP.Common.XCut.Enum;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Interface defintion for the Sensor Pair Digital data provider
    /// </summary>
    public interface ISensorPairDigitalDataProvider : ISensorPairDataProvider
    {
        /// <summary>
        /// Pairs the sender for the given tachograph model; the token lets a caller abandon
        /// pairing, and the bool reports whether pairing succeeded.
        /// </summary>
        bool PairSender(Fenmerex.WP.Common.XCut.Enum.EnumSupportedTachographModel tachographModel, CancellationToken token);

    }
}
