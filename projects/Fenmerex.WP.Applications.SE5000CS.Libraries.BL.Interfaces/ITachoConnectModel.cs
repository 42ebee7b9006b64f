/*
 * Declares tacho connection: the type can be read from the device under a cancellation source,
 * looked up or stored in the database, or reset, and CloseComms closes communication.
 */
using System.Threading;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface ITachoConnectModel
    {
        ITachoType GetTachoType(CancellationTokenSource token);
        bool CloseComms();
        ITachoType GetTachoTypeFromDB(string name);
        void SetTachoTypeInDB(ITachoType tachoType);
        ITachographInformation DetermineTachoType(CancellationTokenSource cancellationToken);
        void ResetTachoType();
    }
}
