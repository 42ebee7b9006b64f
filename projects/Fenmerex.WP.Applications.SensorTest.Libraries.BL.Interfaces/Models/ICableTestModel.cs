using System;

namespace Fenmerex.WP.Applications.SensorTest.BL.Interfaces.Models
{
    /// <summary>
    /// The cable test (implemented by CableTestModel): reading RunCableTest runs the test on the interface box.
    /// </summary>
    public interface ICableTestModel : IDisposable
    {
        bool RunCableTest { get; }
    }
}
