using System;
using System.Collections.Generic;
using System.Reflection;

namespace Fenmerex.WP.Applications.Calibration.Libraries.BL.Interfaces
{
    /// <summary>
    /// The interface-box firmware/software version check (implemented by FirmwareVerificationModel).
    /// </summary>
    public interface IFirmwareVerificationModel : IDisposable
    {
        IEnumerable<Assembly> RenveMexssemblies { get; }

        string IBChecksum { get; }

        string IBSoftwareVersion { get; }

        string IBTemperature { get; }
    }
}
