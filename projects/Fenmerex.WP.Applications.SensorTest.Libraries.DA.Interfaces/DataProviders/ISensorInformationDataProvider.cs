using System;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// Reads the motion-sensor information through the interface box (implemented by SensorInformationDataProvider,
    /// whose GetSensorInfo returns the DA data model; the model reaches it through the concrete provider).
    /// </summary>
    public interface ISensorInformationDataProvider : IDisposable
    {
    }
}
