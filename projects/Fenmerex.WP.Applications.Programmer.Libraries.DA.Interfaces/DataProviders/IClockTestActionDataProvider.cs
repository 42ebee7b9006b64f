/*
 * Disposable clock test driver. Its comms are either configured or inherited from an existing
 * IInterfaceComms, and can be closed. A test starts under a CancellationToken and stops for a
 * given tachograph type, and PulseFired is raised with ClockPulseEventArgs.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface IClockTestActionDataProvider : IDisposable
    {
        void ConfigureComms();
        void InheritComms(IInterfaceComms comms);
        void CloseInterfaceComms();
        void BeginTachoClockTest(CancellationToken token, ITachoType tachoType);
        void StopClockTest(ITachoType tachoType);
        event EventHandler<ClockPulseEventArgs> PulseFired;
    }
}
