namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System.Diagnostics;

    using Fenmerex.WP.Applications.Programmer.Libraries.BL.Models.Messages;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
    using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
    using Fenmerex.WP.Common.Services.Libraries.KLine;
    using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
    using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

    /// <summary>
    /// Fenmerex model supporting the comminications aspects of the RollingRoadLFactorWizard. 
    /// </summary>
    public class FenmerexRollingRoadPortuguese2400ModelCommsHelper : FenmerexRollingRoadPortugueseModelCommsHelper
    {
        #region Constants

        /// <summary>
        /// Pause after each line exchange, passed to myInterfaceComms.Wait.
        /// </summary>
        private const int DEFAULT_DURATION = 20;

        #endregion Constants

        #region Constructors and Destructors

        /// <summary>
        /// Constructor.
        /// </summary>
        public FenmerexRollingRoadPortuguese2400ModelCommsHelper(
            IKLineMessageRoutines klineMessageRoutines,
            ITachoDataProvider tachoDataProvider,
            IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        #endregion

        #region Public Methods
        /// <summary>
        /// Initialise comunications with the VU.
        /// </summary>
        /// <param name="openForWriting">Stipulate whether to apply security.</param>
        /// <returns>True if the comms are opened successfully, false otherwise.</returns>
        public override bool InitiateComms(bool openForWriting = false)
        {
            Trace.WriteLine("[Test] " + GetType().Name +"InitiateComms");
            // Recorded so that StopCommsResources picks the matching shutdown path.
            myCommsOpenForWriting = openForWriting;

            // Start standard comms.
            KlineHeader.responseMesssage response = myKlineMessageRoutines.StartKlineComms(
                myInterfaceComms, 6000);
            PerformWait(response);
            // Set before the secure steps, so a failure in one of them still leaves comms marked
            // open for StopCommsResources to shut down.
            myCommsOpen = true;

            // Completes the secure access process currently specific to 2400 implementations.
            if (openForWriting)
            {
                Trace.WriteLine("FenmerexRollingRoadPortuguese2400ModelCommsHelper");
                // Session, security and fingerprint steps have to run in this order. Each is
                // checked by PerformWait, which can throw and skip the steps after it.
                response = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 0x02, true);
                PerformWait(response);

                response = myKlineMessageRoutines.SecurityProcess(
                    myInterfaceComms,
                    "2400",
                    string.Empty);
                PerformWait(response);

                response = myKlineMessageRoutines.WriteFingerPrint(
                    myInterfaceComms, "2400", myFingerprint);
                PerformWait(response);


            }

            // In read mode this is the start-comms status; otherwise it is the fingerprint-write
            // status.
            return response.status;
        }

        /// <summary>
        /// Stop communications with the VU.
        /// </summary>
        /// <returns>True if the comms are stopped successfully, false otherwise.</returns>
        public override bool StopCommsResources()
        {
            Trace.WriteLine("[Test] " + GetType().Name + "StopCommsResources");
            bool retVal = true;
            if (myCommsOpen)
            {
                // Cleared first so that a second call does nothing, even if the shutdown below
                // throws.
                myCommsOpen = false;
                KlineHeader.responseMesssage response;
                if (myCommsOpenForWriting)
                {
                    // Use the secure comms stop as the in write state
                    // but using the standard shutdown may give rise
                    // to open sessions on the VU.
                    response = myKlineMessageRoutines.StopCommsResourcesFromWriteState(
                        myInterfaceComms,
                        "2400");
                    PerformWait(response);
                }
                else
                {
                    // Use the standard shutdown to end comms.
                    response = myKlineMessageRoutines.StopCommsResourcesFromReadState(
                        myInterfaceComms,
                        "2400",
                        false);
                    PerformWait(response);
                }

                retVal = response.status;
            }

            return retVal;
        }


        #endregion

        #region Private Methods

        /// <summary>
        /// Provide consistent between-call event timing.
        /// </summary>
        private void PerformWait(KlineHeader.responseMesssage response)
        {
            Trace.WriteLine("[Test] " + GetType().Name + "PerformWait");
            // Any error response is raised here before the pause, so no step after a failed one is
            // sent.
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }

        #endregion
    }
}
