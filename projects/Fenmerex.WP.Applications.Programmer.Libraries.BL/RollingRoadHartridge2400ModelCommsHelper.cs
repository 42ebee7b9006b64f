namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

    /// <summary>
    /// The <see cref="RollingRoadHartridge2400ModelCommsHelper"/> implements the communication activities required to support a Hartridge rolling road test for 2400 Digital DigiPlus.
    /// </summary>
    public class RollingRoadHartridge2400ModelCommsHelper : RollingRoadHartridgeModelCommsHelper
    {
        /// <summary>
        /// Pause in milliseconds after each diagnostic-line exchange; PerformWait always adds it
        /// once the response has been checked.
        /// </summary>
        private const int DEFAULT_DURATION = 20;

        #region Constructor

        /// <summary>
        /// Initialises a new instance of the <see cref="RollingRoadHartridge2400ModelCommsHelper"/> class.
        /// </summary>
        /// <param name="klineMessageRoutines">An instance of <see cref="IKLineMessageRoutines"/> to use for KLine message functionality.</param>
        /// <param name="tachoDataProvider">An instance of <see cref="ITachoDataProvider"/> that implements the data provider.</param>
        /// <param name="fingerprint">An instance of <see cref="IKLineFingerprint"/> to use for KLine fingerprint functionality.</param>
        public RollingRoadHartridge2400ModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
            // Do nothing
        }

        #endregion
        
        #region Public methods
        /// <summary>
        /// Initialises the comms lines ready to talk to the tachograph.
        /// This includes performing fast initialisation to enable the communication between the interface board and the tachograph.
        /// If requested it will also start a KLine session and perform a security process followed by writing the fingerprint.
        /// </summary>
        /// <param name="openForWriting">Whether comms should commence for programming.</param>
        /// <returns>True if successful; False otherwise.</returns>
        public override bool InitiateComms(bool openForWriting = false)
        {
            myCommsOpenForWriting = openForWriting;

            // Fast initialisation with a 6000 ms timeout; this must succeed before any session,
            // security or fingerprint request is sent.
            KlineHeader.responseMesssage response = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
            PerformWait(response);

            // Set before the write steps so StopCommsResources still tidies up if one of the later
            // requests throws.
            myCommsOpen = true;
            if (openForWriting)
            {
                // Order matters: the programming session must be open before the security process,
                // and the security process must pass before the fingerprint can be written.
                response = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 2, true);
                PerformWait(response);

                response = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, "2400", string.Empty);
                PerformWait(response);

                response = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, "2400", myFingerprint);
                PerformWait(response);
            }

            // Holds the status of the last exchange only, so for a read-only open it reflects fast
            // initialisation and for writing it reflects the fingerprint write.
            return response.status;
        }

        /// <summary>
        /// Stops any communications with the tachograph in a tidy manner.
        /// </summary>
        /// <returns>True if successful; False otherwise.</returns>
        public override bool StopCommsResources()
        {
            bool success = true;

            // Does nothing and reports success when comms were never opened, so calling it twice
            // is harmless.
            if (myCommsOpen)
            {
                // Cleared first so a later call does not try to close the line again, even if the
                // close request below throws.
                myCommsOpen = false;

                KlineHeader.responseMesssage response;

                // The shutdown sequence depends on whether InitiateComms opened the line for
                // writing.
                if (myCommsOpenForWriting)
                {
                    response = myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms, "2400");
                    PerformWait(response);
                }
                else
                {
                    response = myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms, "2400");
                    PerformWait(response);
                }

                success = response.status;
            }

            return success;
        }
        #endregion

        /// <summary>
        /// Lets CheckForException raise on a failed response, then pauses DEFAULT_DURATION so the
        /// next request is not sent too soon.
        /// </summary>
        private void PerformWait(KlineHeader.responseMesssage response)
        {
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }
    }
}
