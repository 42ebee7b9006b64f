/*
 * Clock test data access: comms setup, reading one DateTimeWrapper with no arguments, reading a
 * list of them for a tachograph type, sending a time string, and stepping the tachograph's time up
 * or down.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface IClockTestDataProvider
    {
        void ConfigureComms();
        void InheritComms(IInterfaceComms comms);
        void CloseInterfaceComms();
        DateTimeWrapper GetOptimoDateTime();
        List<DateTimeWrapper> GetDateTimes(ITachoType _tachoType, CancellationTokenSource token);
        /// <summary>
        /// Callers that omit seconds pass 0. C# compiles that default into each call site, so
        /// changing it takes effect only when callers are rebuilt.
        /// </summary>
        ClockTestSendCurrentTimeEventArgs SendTimeToTacho(string timedate, ITachoType tachoName, CancellationTokenSource token, byte seconds = 0);
        bool EditLocalTachoTime(ITachoType tachoType, bool isIncrement, CancellationTokenSource token);
    }
}
