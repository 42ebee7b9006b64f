/*
 * Four settable extras: an Rtc-fitted flag, a version string, and customer and software build
 * types stored as bytes (0 to 255).
 */
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ITachoTypeExt
    {
        bool IsRtcFitted { get; set; }

        string Version { get; set; }

        byte CustomerType { get; set; }

        byte SoftwareBuildType { get; set; }
    }
}
