using System;

namespace Fenmerex.WP.Applications.SensorTest.DA.Interfaces.DataModels
{
    /// <summary>
    /// Runs the cable test on the interface box (implemented by CableTestDataProvider).
    /// </summary>
    public interface ICableTestDataProvider : IDisposable
    {
        bool RunCableTest();
    }
}
