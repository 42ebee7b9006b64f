using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Linq;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    /// <summary>
    /// Fixed distance helper used for communicating with tachographs
    /// Tachographs: All 2400 series
    /// </summary>
    public class IxladexFixedDistance2400ModelCommsHelper : IxladexFixedDistanceModelCommsHelper
    {
        #region constants

        private const int DEFAULT_DURATION = 20;

        #endregion

        #region methods

        /// <summary>
        /// Default constructor
        /// </summary>
        /// <param name="klineMessageRoutines">KLine message object</param>
        /// <param name="tachoDataProvider">Tacho data provider object</param>
        /// <param name="fingerprint">K-Line fingerprint object</param>
        /// <param name="settingsDataProvider">Settings data provider object</param>
        public IxladexFixedDistance2400ModelCommsHelper(IKLineMessageRoutines klineMessageRoutines, ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint, ISettingsDataProvider settingsDataProvider)
            : base(klineMessageRoutines, tachoDataProvider, fingerprint, settingsDataProvider)
        {
        }

        /// <summary>
        /// Implements interface inherited function
        /// Initalises serial communication with the interface board
        /// </summary>
        /// <param name="openForWriting">True if system will be writing to the tachograph, otherwise is system is just reading</param>
        /// <returns>True if communication either opens successfully or is already open</returns>
        public override bool InitiateComms(bool openForWriting = false)
        {
            // Recorded before any comms start so that StopCommsResources picks the matching
            // write-state or read-state shutdown.
            this.myCommsOpenForWriting = openForWriting;

            // Each step passes its response to DefaultWait, which raises on a failed response, so
            // a later step never runs after an earlier one fails.
            var response = myKlineMessageRoutines.StartKlineComms(myInterfaceComms, 6000);
            DefaultWait(response);

            // Set only once StartKlineComms has been checked, so a later failure in the write
            // sequence still leaves StopCommsResources able to close the line.
            myCommsOpen = true;

            // The session, security and fingerprint steps run in this order and only when writing;
            // a read-only open stops after the line is started.
            if (openForWriting)
            {
                response = myKlineMessageRoutines.StartKlineSession(myInterfaceComms, 2, true);
                DefaultWait(response);

                response = myKlineMessageRoutines.SecurityProcess(myInterfaceComms, "2400", "");
                DefaultWait(response);

                response = myKlineMessageRoutines.WriteFingerPrint(myInterfaceComms, "2400", myFingerprint);
                DefaultWait(response);
            }

            // Reports the status of the last response only: StartKlineComms when reading,
            // WriteFingerPrint when writing.
            return response.status;
        }

        /// <summary>
        /// Implements interface inherited function
        /// Closes serial communication with interface board
        /// </summary>
        /// <returns>True if communication closes successfully</returns>
        public override bool StopCommsResources()
        {
            bool retVal = true;

            if (myCommsOpen)
            {
                // Cleared before the stop messages go out, so a second call, or one after a failed
                // stop, does nothing and returns true.
                myCommsOpen = false;

                KlineHeader.responseMesssage response;
                if (myCommsOpenForWriting)
                {
                    response = myKlineMessageRoutines.StopCommsResourcesFromWriteState(myInterfaceComms, "2400");
                    DefaultWait(response);
                }
                else
                {
                    response = myKlineMessageRoutines.StopCommsResourcesFromReadState(myInterfaceComms, "2400", false);
                    DefaultWait(response);
                }

                // When comms were never opened, retVal stays true and no stop message is sent.
                retVal = response.status;
               
            }

            return (retVal);
        }

        /// <summary>
        /// Exception handling wrapping Wait for the default wait
        /// </summary>
        /// <param name="response">Respons received from last communication</param>
        private void DefaultWait(KlineHeader.responseMesssage response)
        {
            // Raises before the pause, so a failed response never costs the wait.
            myKlineMessageRoutines.CheckForException(response);
            // Fixed pause of DEFAULT_DURATION after every message, which gives the unit time
            // before the next one.
            myInterfaceComms.Wait(DEFAULT_DURATION);
        }

        #endregion
    }
}
