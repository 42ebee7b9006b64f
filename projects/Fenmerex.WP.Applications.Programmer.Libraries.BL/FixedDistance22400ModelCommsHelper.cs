/*
 * Opens and closes K-Line comms for the 2400 tachograph variant, with every request followed by an
 * exception check and a fixed pause. The write flag and open flag set in InitiateComms are the
 * shared state that StopCommsResources reads to choose its stop routine and to decide whether
 * anything needs stopping.
 */
using System;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using KlineHeader = Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    public class FixedDistance22400ModelCommsHelper : FixedDistance2ModelCommsHelper
    {
        #region Constructors

        public FixedDistance22400ModelCommsHelper
        (
            IKLineMessageRoutines klineMessageRoutines, 
            ITachoDataProvider tachoDataProvider,
            Fenmerex.WP.Common.Services.Contracts.KLine.Messaging.IKLineFingerprint fingerprint
        )
            : base(klineMessageRoutines, tachoDataProvider, fingerprint)
        {
        }

        #endregion

        #region Properties

        #endregion

        private const int DEFAULT_DURATION = 20;

        #region Methods

        public override bool InitiateComms(bool openForWriting = false)
        {
            // Stored before any request so a later stop picks the matching write-state or
            // read-state routine even if the open fails partway.
            this.myCommsOpenForWriting = openForWriting;

            var response = this.myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
            PerformWait(response);
            // Set once the basic link start has been checked, before the write steps, so a failure
            // during session, security or fingerprint still leaves the helper marked open for
            // StopCommsResources.
            this.myCommsOpen = true;

            // Writing needs three further steps in this order: start a session, run the security
            // process, then write the fingerprint.
            if (openForWriting)
            {
                response = this.myKlineMessageRoutines.StartKlineSession(this.myInterfaceComms, 2);
                PerformWait(response);

                response = this.myKlineMessageRoutines.SecurityProcess(this.myInterfaceComms, "2400", String.Empty);
                PerformWait(response);

                response = this.myKlineMessageRoutines.WriteFingerPrint(this.myInterfaceComms, "2400", myFingerprint);
                PerformWait(response);
            }

            // Returns the status of the last response: the link start when read-only, the
            // fingerprint write when opened for writing.
            return response.status;
        }

        public override bool StopCommsResources()
        {
            bool status = true;

            // When comms are not open nothing is sent and true is returned.
            if (this.myCommsOpen)
            {
                // Cleared before the stop message, so a repeated call returns true without sending
                // another stop, even if this one throws.
                this.myCommsOpen = false;

                KlineHeader.responseMesssage response;
                
                if (this.myCommsOpenForWriting)
                {
                    response = this.myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms, "2400");
                    PerformWait(response);
                }
                else
                {
                    response = this.myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms, "2400");
                    PerformWait(response);
                }

                status = response.status;
            }

            return status;

        }

        /// <summary>
        /// Each response goes through CheckForException before the pause of DEFAULT_DURATION passed
        /// to Wait.
        /// </summary>
        private void PerformWait(KlineHeader.responseMesssage response)
        {
            this.myKlineMessageRoutines.CheckForException(response);
            this.myInterfaceComms.Wait(FixedDistance22400ModelCommsHelper.DEFAULT_DURATION);
        }

        #endregion
    }
}
