using System;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Common.Services.Contracts.ComPort
{
    /// <summary>
    /// Hands the interface box's com port to one lease holder at a time (implemented by part 130's
    /// AllocationManager; written from its implementer and callers).
    /// </summary>
    public interface IAllocationManager
    {
        bool PortInstanceAvailable { get; }

        bool PortReleaseRequested { get; }

        IInterfaceComms RequestComPort(ICommsDisposableObject comPortLeaseHolder);

        void ReleaseComPort(ICommsDisposableObject comPortLeaseHolder);

        void EnsureComPortIsFree(Type caller, ComPortForceReleaseReason releaseReason);
    }
}
