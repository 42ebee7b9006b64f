/*
 * Disposable CAN bus test provider with separate request and get calls, a settable timeout flag
 * and power on and off switches. The data calls take a CancellationTokenSource, so the callee can
 * cancel as well as observe.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ICanBusTestDataProvider : IDisposable
    {
        ITachoCanBusData GetCanBusData(System.Threading.CancellationTokenSource cancellationToken);

        void RequestCanBusData(System.Threading.CancellationTokenSource cancellationToken);

        bool TimeoutState { get; set; }

        void CanBusPowerEnable();

        void CanBusPowerDisable();
    }
}
