using System;

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models
{
    /// <summary>The photocell wheel-pulse test on the interface box (WirelessPhotocellTestModel).</summary>
    public interface IWirelessPhotocellTestModel : IDisposable
    {
        void RunWirelessPhotocellTest();

        void ReleaseComms();
    }
}

namespace Fenmerex.WP.Applications.WirelessPhotocellTest.BL.Interfaces.Models.Messages
{
    /// <summary>The test's progress and result, published by the model (WirelessPhotocellTestStatusMessage).</summary>
    public interface IWirelessPhotocellTestStatusMessage
    {
        bool TestInProgress { get; }

        bool TestPassed { get; }

        byte PulsesCaptured { get; }
    }
}
