/*
 * Nullable flag, so C2 CAN support can be true, false or unset (null).
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ITachoAuxParams
    {
        bool? C2CanSupported { get; set; }
    }
}
