/*
 * Opens and closes K-Line communications using the "2400" code for the security, fingerprint and
 * stop requests. Every request goes through PerformWait, which passes the response to
 * CheckForException and then pauses for DEFAULT_DURATION. InitiateComms records whether comms were
 * opened for writing. StopCommsResources later reads that flag to pick the matching write-state or
 * read-state stop request, so it expects InitiateComms to have run first.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance12400ModelCommsHelper : FixedDistance1ModelCommsHelper
    {
        /// <summary>
        /// Pause passed to myInterfaceComms.Wait after each K-Line request.
        /// </summary>
        private const int DEFAULT_DURATION = 20; 

        public FixedDistance12400ModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
         : base (klineMessageRoutines, tachoDataProvider, fingerprint)
        {

        }

        public override bool InitiateComms(bool openForWriting = false)
        {
            // Stored so that StopCommsResources can later choose the stop request that matches how
            // comms were opened.
            myCommsOpenForWriting = openForWriting;
            responseMesssage response = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
            PerformWait(response);

            // Set only after the start response has been through PerformWait; StopCommsResources
            // sends nothing while this is false.
            myCommsOpen = true;

            // In write mode three more requests run in this order: open the session, run the
            // security process, then write myFingerprint.
            if (openForWriting)
            {
                response = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 2, true);
                PerformWait(response);

                response = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, "2400", "");
                PerformWait(response);

                response = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, "2400", myFingerprint);
                PerformWait(response);
            }

            // This is the status of the last request sent: the start response when read-only, or
            // the fingerprint write response when opened for writing.
            return response.status;
        }
        
        public override bool StopCommsResources()
        {
            bool success = true;

            // If comms are not open, this returns true without sending anything. The flag is
            // cleared first, so a second call does nothing.
            if (myCommsOpen)
            {
                myCommsOpen = false;
                responseMesssage response;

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

        private void PerformWait(responseMesssage response)
        {
            myKlineMessageRoutines.CheckForException(response);
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }


    }
}
