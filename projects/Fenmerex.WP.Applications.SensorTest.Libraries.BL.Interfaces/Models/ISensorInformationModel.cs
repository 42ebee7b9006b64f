using System;

namespace Fenmerex.WP.Applications.SensorTest.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// Reads the motion-sensor information (implemented by SensorInformationModel; its GetSensorInfo returns the DA data
    /// model, which the view model reaches through the concrete model).
    /// </summary>
    public interface ISensorInformationModel : IDisposable
    {
    }
}
