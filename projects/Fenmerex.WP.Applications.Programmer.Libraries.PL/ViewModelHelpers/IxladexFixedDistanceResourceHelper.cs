/*
 * Maps each fixed-distance status enum value to its localized label. The dictionary is filled when
 * an instance is created, so the WPResources strings are read once at that moment rather than on
 * each lookup.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers
{
    public class IxladexFixedDistanceResourceHelper
    {
        internal Dictionary<EnumIxladexFixedDistanceStatus, string> FixedDistanceStatusResources = new Dictionary<EnumIxladexFixedDistanceStatus, string>()
        {
            { EnumIxladexFixedDistanceStatus.Off, WPResources.Off },
            { EnumIxladexFixedDistanceStatus.ON, WPResources.ON },
            { EnumIxladexFixedDistanceStatus.Auto, WPResources.Auto },
            { EnumIxladexFixedDistanceStatus.Finished, WPResources.WPIxladexFinish },
            { EnumIxladexFixedDistanceStatus.FinishedAuto, WPResources.WPIxladexFinishAuto }
        };
    }
}
