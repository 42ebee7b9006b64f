/*
 * Two settable flags that record whether comms are open and whether saving has been initialised.
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IReadModifyComms
    {
        bool CommsOpen { get; set; }
        bool SaveInitialised { get; set; }
    }
}
