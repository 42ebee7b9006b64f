using System;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Calibration.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Reads the interface box status (firmware version, checksum, ...) (implemented by FirmwareVerificationDataProvider).
    /// </summary>
    public interface IFirmwareVerificationModelDataProvider : IDisposable
    {
        string RunIBStatus(EnumIBStatusMessageType messageType);
    }
}
