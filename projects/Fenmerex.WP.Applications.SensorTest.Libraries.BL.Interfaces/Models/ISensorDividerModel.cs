using System;
using Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.Enums;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// Reads and sets the sensor pulse divider (implemented by SensorDividerModel).
    /// </summary>
    public interface ISensorDividerModel : IDisposable
    {
        int? GetDivider();

        bool SetDivider(EnumSensorDividerRatio divider);
    }
}
