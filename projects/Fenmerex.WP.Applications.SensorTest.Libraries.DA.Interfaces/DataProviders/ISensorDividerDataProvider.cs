using System;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Reads and sets the sensor pulse divider on the interface box (implemented by SensorDividerDataProvider).
    /// </summary>
    public interface ISensorDividerDataProvider : IDisposable
    {
        int? GetDivider();

        bool SetDivider(EnumSensorDividerRatio divider);
    }
}
