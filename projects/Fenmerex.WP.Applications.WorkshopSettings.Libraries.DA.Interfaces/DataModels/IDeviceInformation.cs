// Declared in no part: written from its implementer (DeviceInformation, part 137) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    public interface IDeviceInformation
    {
        /// <summary>
        /// Every member, including speeds, distances and checksums, is a string, so callers must
        /// parse any number they need.
        /// </summary>
        string Language { get; set; }
        string Country { get; set; }
        string InternetConnection { get; set; }
        /// <summary>
        /// Connection states are strings as well, not bools.
        /// </summary>
        string BluetoothConnection { get; set; }
        string ProductRevision { get; set; }
        string SwChecksum { get; set; }
        string WirelessRev { get; set; }
        string WirelessChecksum { get; set; }
        /// <summary>
        /// RollingRoadTestSpeed, FixedDistance1 and FixedDistance2 are the values that
        /// DeviceInformation2ViewModel shows on its page.
        /// </summary>
        string RollingRoadTestSpeed { get; set; }
        string FixedDistance1 { get; set; }
        string FixedDistance2 { get; set; }
        /// <summary>
        /// Separate software version strings for the rolling road and for fixed distance.
        /// </summary>
        string RollingRoadSwVersion { get; set; }
        string FixedDistanceSwVersion { get; set; }
    }
}
