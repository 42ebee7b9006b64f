/*
 * Opens and closes K-Line communications for this model, passing "2400" to the security,
 * fingerprint and stop routines. InitiateComms always starts K-Line comms and, when opened for
 * writing, also starts a session, runs security access and writes the fingerprint. Each step's
 * response goes through PerformWait before the next step runs. InitiateComms records whether comms
 * were opened for writing, and StopCommsResources later uses that to pick the write-state or
 * read-state stop routine, so the two must be called in that order.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance1Dutch2400ModelCommsHelper : FixedDistance1DutchModelCommsHelper
    {
        private const int DEFAULT_DURATION = 20;

        public FixedDistance1Dutch2400ModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider,IKLineFingerprint fingerprint)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        /// <summary>
        /// Initiates the comms with the device
        /// </summary>
        /// <returns>True = successfull, False = unsuccessfull</returns>
        public override bool InitiateComms(bool openForWriting = false)
        {
            // Stored before any message is sent because StopCommsResources reads it to choose
            // which stop routine to send.
            myCommsOpenForWriting = openForWriting;
            //Start Kline Comms
            responseMesssage response = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
            PerformWait(response);
            // Set only after the start step and its PerformWait return, so StopCommsResources
            // sends a stop routine only once this point has been reached.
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
            // Only the status of the last response is returned: the start response in read mode,
            // or the fingerprint write response in write mode.
            return response.status;
        }

        /// <summary>
        /// Stops the comms with the device
        /// </summary>
        /// <returns>True = successfull, False = unsuccessfull</returns>
        public override bool StopCommsResources()
        {
            // Defaults to true, so a call made while comms are not open reports success without
            // sending anything.
            bool response = true;
            if (myCommsOpen)
            {
                // Cleared before the stop routine is sent, so a second call does nothing, whatever
                // the first stop attempt does.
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
            // Every K-Line step passes its response to CheckForException and then pauses for
            // DEFAULT_DURATION before the caller continues.
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }
        #endregion
    }
}
