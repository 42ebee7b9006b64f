/*
 * Opens and closes K-Line communications for the rolling road model, using "2400" as the
 * identifier for security access, the fingerprint write and the stop routines, and passing a
 * settings data provider on to its base class. InitiateComms starts K-Line comms and, only when
 * writing, follows with an extended session, security access and a fingerprint write. PerformWait
 * runs after every step. StopCommsResources depends on the open and write flags set by
 * InitiateComms, so comms must be initiated before they are stopped.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using System.Linq;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class RollingRoadIxladex2400ModelCommsHelper : RollingRoadIxladexModelCommsHelper
    {
        private const int DEFAULT_DURATION = 20;

        public RollingRoadIxladex2400ModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint, ISettingsDataProvider settingsDataProvider)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint, settingsDataProvider)
        {
        }

        /// <summary>
        /// Initiates the comms with the device
        /// </summary>
        /// <returns>True = successfull, False = unsuccessfull</returns>
        public override bool InitiateComms(bool openForWriting = false)
        {
            // Recorded first so that a later StopCommsResources sends the write-state stop rather
            // than the read-state stop.
            myCommsOpenForWriting = openForWriting;
            //Start Kline Comms
            responseMesssage response = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
            PerformWait(response);
            // Marked open only after the start step has passed PerformWait; until then
            // StopCommsResources sends nothing.
            myCommsOpen = true;
            if (openForWriting)
            {
                //StartKline Comms Session  ,cn Extended, True 
                response = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 0x02, true);
                PerformWait(response);
                //Security Access Routine
                response = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, "2400", string.Empty);
                PerformWait(response);
                //Write fingerprint
                response = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, "2400", myFingerprint);
                PerformWait(response);
            }
            // In write mode this is the status of the fingerprint write alone, and in read mode
            // the status of the start step.
            return response.status;
        }

        /// <summary>
        /// Stops the comms with the device
        /// </summary>
        /// <returns>True = successfull, False = unsuccessfull</returns>
        public override bool StopCommsResources()
        {
            // Stays true when comms were never opened, so stopping closed comms counts as success.
            bool response = true;
            if (myCommsOpen)
            {
                // Cleared before the stop is sent, so repeated calls do not send the stop routine
                // again.
                myCommsOpen = false;
                responseMesssage theResponse;
                if (myCommsOpenForWriting)
                {
                    theResponse = myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms, "2400");
                    PerformWait(theResponse);
                }
                else
                {
                    theResponse = myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms, "2400", false);
                    PerformWait(theResponse);

                }
                // The result is the status of the single stop routine that was sent.
                response = theResponse.status;
            }
            return response;
        }

        #region Private functions

        /// <summary>
        /// Performs a wait after carried out a generic command to the KLine Device
        /// </summary>
        /// <param name="response">The response from KLine Message</param>
        private void PerformWait(responseMesssage response)
        {
            // Each K-Line response is handed to CheckForException, and then the interface waits
            // DEFAULT_DURATION before the next step.
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }
        #endregion
    }
}
