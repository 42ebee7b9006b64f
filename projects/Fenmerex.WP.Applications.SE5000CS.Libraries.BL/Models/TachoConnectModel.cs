/*
 * Detects which tachograph is connected and matches it to the stored tacho type. A connection
 * provider reports the tacho name over an interface-comms object taken from the IoC container at
 * construction. That name is then looked up in the tacho data provider and, on the detailed path,
 * in the K-Line information provider. CloseComms later hands the same comms object back to the
 * connection provider. Reads, writes and resets of the stored type go straight to the data
 * provider.
 */
using System;
using System.Threading;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.KLineProviders;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;


namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Models
{
    public class TachoConnectModel : ITachoConnectModel
    {
        private readonly ITachoConnectKLineProvider _dataProvider;
        private readonly ITachoDataProvider _tachoDataProvider;
        /// <summary>
        /// Taken from the container and cast to the concrete class instead of being kept as the
        /// interface; the cast throws InvalidCastException if the container returns some other
        /// implementation.
        /// </summary>
        private readonly TachoInformationKLineProvider _kLineProvider;
        /// <summary>
        /// Fetched once in the constructor and shared by both detection methods and CloseComms.
        /// CloseComms tests it for null and reports success when there is none.
        /// </summary>
        private IInterfaceComms _interfaceComms;

        public TachoConnectModel(ITachoConnectKLineProvider dataProvider, ITachoDataProvider tachoDataProvider)
        {
            // Only the two injected providers are validated; the values resolved from IoC are
            // stored without any check.
            if (dataProvider == null) throw new ArgumentNullException("dataProvider");
            if (tachoDataProvider == null) throw new ArgumentNullException("tachoDataProvider");

            _kLineProvider = (TachoInformationKLineProvider)IoC.Get<ITachoInformationKLineProvider>();
            _interfaceComms = IoC.Get<IInterfaceComms>();
     
            _dataProvider = dataProvider;
            _tachoDataProvider = tachoDataProvider;
        }

        public ITachoType GetTachoType(CancellationTokenSource token)
        {
            // Cancellation is checked both before and after the detection call. A cancel raised
            // while detection runs therefore discards the name and returns null instead of
            // querying the database.
            if (token.IsCancellationRequested)
                return null;

            string name = _dataProvider.DetermineConnectedTachoType(_interfaceComms, token);

            if (token.IsCancellationRequested)
                return null;

            // Uses this class's own lookup, which passes straight to the data provider, so the
            // result is the stored type for the detected name.
            ITachoType retVal = GetTachoTypeFromDB(name);

            return retVal;
        }

        /// <summary>
        /// Returns tachograph information initialised with its stored type. Returns null when
        /// cancelled, when no name is detected, or when the name has no matching information. Any
        /// exception inside is wrapped in an SyleliaException.
        /// </summary>
        public ITachographInformation DetermineTachoType(CancellationTokenSource cancellationToken)
        {
            // A cancelled token skips detection entirely and falls through to the final null
            // return without throwing.
            if (!cancellationToken.IsCancellationRequested)
            {
                try
                {
                    var tachoName = string.Empty;

                    //  attempt to connect to the tacho, comms interface and get the tacho name
                    tachoName = _dataProvider.DetermineConnectedTachoType(_interfaceComms, cancellationToken);
                    
                    System.Diagnostics.Trace.WriteLine("TACHO NAME : " + tachoName);

                    // An empty name skips both lookups and ends at the final null return.
                    if (tachoName != string.Empty)
                    {
                        ITachographInformation varInfo = _kLineProvider.ReturnTachographInformation(tachoName);

                        if (varInfo != null)
                        {
                            // Init is given the database record for the same detected name, so the
                            // returned information object is set up from that stored type.
                            varInfo.Init(
                                _tachoDataProvider.GetTachoTypeFromDB(tachoName));

                            return varInfo;
                        }

                    }
                }
                catch (Exception ex)
                {
                    System.Diagnostics.Trace.WriteLine("SE5000CSModel : DetermineTachoType : ERROR : " + ex.Message);
                    // The message is traced first and the original exception is kept as the inner
                    // exception. Exceptions from the information lookup and from Init are wrapped
                    // the same way.
                    throw new Common.XCut.SyleliaExceptions.SyleliaException("Could not determine tacho type", ex, Common.XCut.Enum.EnumErrorCode.ErrorError, new SyleliaAppExtendedExceptionInfo());
                }
            }

            return null;
        }

        public bool CloseComms()
        {
            // With no comms object there is nothing to close, so the method reports success.
            if (_interfaceComms != null)
                return _dataProvider.CloseComms(_interfaceComms);
            else
                return true;
        }

        public ITachoType GetTachoTypeFromDB(string name)
        {
            return _tachoDataProvider.GetTachoTypeFromDB(name);
        }

        public void SetTachoTypeInDB(ITachoType tachoType)
        {
            _tachoDataProvider.SetTachoTypeInDB(tachoType);
        }

        /// <summary>
        /// Reset tacho type to "Unknown"
        /// </summary>
        public void ResetTachoType()
        {
            _tachoDataProvider.ResetTachoTypeInDB();
        }
    }
}
