/*
 * Disposable CAN logging provider with request and get calls that take a CancellationTokenSource,
 * a settable timeout flag, and power on and off switches.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ICanLoggingProvider : IDisposable
    {
        ITachoCanBusData GetLoggingData(System.Threading.CancellationTokenSource cancellationToken);

        void RequestCanLoggingData(System.Threading.CancellationTokenSource cancellationToken);

        bool TimeoutState { get; set; }

        void CanBusPowerEnable();

        void CanBusPowerDisable();
    }
}
