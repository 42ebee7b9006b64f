/*
 * Disposable CAN DSRC test provider. It offers a TxCanDsrcDiagRequest send, a data get with a poll
 * option, two filter setups that each return a byte, power switches and a timeout flag.
 * MessageNumber and DcCanMessage have the same types as the send's parameters, but this contract
 * does not link them.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using System;
using System.Threading;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface ICanDsrcTestDataProvider : IDisposable
    {
        ITachoCanBusData GetCanDsrcData(bool pollMessage, System.Threading.CancellationTokenSource cancellationToken);

        bool TimeoutState { get; set; }

        void TxCanDsrcDiagRequest(byte messageNumber, bool DcCanMessage, System.Threading.CancellationTokenSource cancellationToken);

        byte MessageNumber { get; set; }

        bool DcCanMessage { get; set; }

        byte SetUpCanDsrcFilters500(System.Threading.CancellationTokenSource cancellationToken);

        byte SetUpCanDsrcFilters250(System.Threading.CancellationTokenSource cancellationToken);

        void CanBusPowerEnable();

        void CanBusPowerDisable();
    }
}
