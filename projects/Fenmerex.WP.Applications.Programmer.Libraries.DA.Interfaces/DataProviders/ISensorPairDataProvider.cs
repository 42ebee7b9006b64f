/*
 * Base sensor pairing contract that starts comms for a tachograph name and closes them.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ISensorPairDataProvider
    {
        bool StartComms(string tacho);

        bool CloseComms();
    }
}
