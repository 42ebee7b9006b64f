using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Encapsulates Fenmerex specific Rolling Road m3/m3ex/v3 model specific comms and save functionality
    /// specifically for the French specific flags.
    /// This class maintains state over all comms calls
    /// Typically used for dependancy injection to FenmerexRollingRoadModel with an singleton lifetime
    /// </summary>
    public class RollingRoadFrench2400ModelCommsHelper : RollingRoadFrenchModelCommsHelper
    {
        #region Constants
        /// <summary>
        /// Pause passed to the interface Wait after every K-line step in this class, so each
        /// request gets the same settling gap before the next one.
        /// </summary>
        const int DEFAULT_DURATION = 20;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of RollingRoadFrench2400ModelCommsHelper, injecting required parameters.
        /// Used for cutover to IoC usage, allowing better mocking and testing of units
        /// </summary>
        /// <param name="klineMessageRoutines">Kline message routines to use when interacting with the tacho</param>
        /// <param name="tachoDataProvider">Data provider to use during interaction with the tacho</param>
        /// <param name="fingerprint">Fingerprint required to unlock the tacho</param>
        /// <param name="dataProvider">Data provider to gain access to the current tacho type</param>
        public RollingRoadFrench2400ModelCommsHelper(IKLineMessageRoutines klineMessageRoutines,
                                                      ITachoDataProvider tachoDataProvider,
                                                      IKLineFingerprint fingerprint,
                                                     Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders.ISettingsDataProvider dataProvider)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint, dataProvider)
        {
        }
        #endregion

        #region Public Interface
        /// <summary>
        /// Always opens the K-line link. Only when openForWriting is true does it go on to start
        /// the session, run the security process and write the fingerprint, in that order. The
        /// write-state flag is stored first so StopCommsResources later picks the matching shutdown
        /// path.
        /// </summary>
        public override bool InitiateComms(bool openForWriting = false)
        {
            myCommsOpenForWriting = openForWriting;
            responseMesssage responce = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
            PerformWait(responce);
            // Set as soon as the link has started, before any session steps, so a later
            // StopCommsResources still closes it if one of those steps throws.
            myCommsOpen = true;

            if (openForWriting)
            {
                responce = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 2, true);
                PerformWait(responce);

                responce = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, "2400", "");
                PerformWait(responce);

                responce = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, "2400", myFingerprint);
                PerformWait(responce);
            }

            // Only the status of the last call made is returned. The earlier calls are checked
            // through PerformWait, which throws on failure.
            return responce.status;
        }

        /// <summary>
        /// Returns true when nothing was open. The open flag is cleared before the stop call, so a
        /// second call after a throw will not try to close the link again.
        /// </summary>
        public override bool StopCommsResources()
        {
            bool status = true;

            if (myCommsOpen)
            {
                myCommsOpen = false;

                responseMesssage finalResponse;
                if (myCommsOpenForWriting)
                {
                    finalResponse = myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms, "2400");
                    PerformWait(finalResponse);
                }
                else
                {
                    finalResponse = myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms, "2400", false);
                    PerformWait(finalResponse);
                }

                status = finalResponse.status;
            }

            return status;
        }
        #endregion

        #region Private Implementation
        /// <summary>
        /// Turns a failed response into an exception before waiting, so callers never move on to
        /// the next step after a failed one.
        /// </summary>
        private void PerformWait(responseMesssage response)
        {
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }
        #endregion
    }
}
