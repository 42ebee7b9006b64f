using System.Threading;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// Detection of the tachograph on the K-line (same shape as SE5000CS's ITachoConnectModel, part 202).
    /// </summary>
    public interface ITachoConnectModel
    {
        ITachoType GetTachoType(CancellationTokenSource token);

        bool CloseComms();

        ITachoType GetTachoTypeFromDB(string name);

        void SetTachoTypeInDB(ITachoType tachoType);

        void ResetTachoType();
    }
}
