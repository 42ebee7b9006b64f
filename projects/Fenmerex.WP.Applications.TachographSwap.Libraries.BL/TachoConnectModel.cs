/*
 * Finds out which tachograph is connected over the K-Line link and looks up its stored type record
 * by the name it reports. The same model also passes saving and resetting of the stored type to
 * the data provider. The comms object is kept for the model's lifetime and handed to the K-Line
 * provider on every call. GetTachoType checks for cancellation before and after the device query,
 * so a cancelled run returns null without reaching the database.
 */
using System.Threading;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models
{
    public class TachoConnectModel : ITachoConnectModel
    {
        private readonly ITachoConnectKLineProvider _klineProvider;
        private readonly ITachoDataProvider _tachoDataProvider;
        private IInterfaceComms _interfaceComms;
        public TachoConnectModel(IInterfaceComms interfaceComms, ITachoConnectKLineProvider klineProvider, ITachoDataProvider tachoDataProvider)
        {
            _interfaceComms = interfaceComms; _klineProvider = klineProvider; _tachoDataProvider = tachoDataProvider;
        }
        public ITachoType GetTachoType(CancellationTokenSource token)
        {
            if (token.IsCancellationRequested) return null;
            string connectedTachoName = _klineProvider.DetermineConnectedTachoType(_interfaceComms, token);

            // Checking again here means a cancel that arrives during the device exchange still
            // skips the lookup and yields null.
            if (token.IsCancellationRequested) return null;
            return GetTachoTypeFromDB(connectedTachoName);
        }

        public bool CloseComms() //addin to make sure we can call the dispose in the tidy up method.
        {
            // With no comms object there is nothing to close, so the method reports success as
            // true.
            if (_interfaceComms != null)
                return _klineProvider.CloseComms(_interfaceComms);
            return true;
        }

        /// <summary>
        /// GetTachoType sends the detected name through this lookup.
        /// </summary>
        public ITachoType GetTachoTypeFromDB(string name)
        {
            return _tachoDataProvider.GetTachoTypeFromDB(name);
        }

        public void SetTachoTypeInDB(ITachoType tachoType)
        {
            _tachoDataProvider.SetTachoTypeInDB(tachoType);
        }

        public void ResetTachoType()
        {
            _tachoDataProvider.ResetTachoTypeInDB();
        }
    }
}
