/*
 * Wraps a digital-sensor pairing data provider, using the tacho data provider to name the session
 * and label errors. StartComms opens a session named by the stored tachograph's name id,
 * PairSender forwards the chosen tachograph model and cancellation token, and CloseComms ends the
 * session. Each failure sets CommsHasFailed and throws. Start and close failures throw a
 * communication exception tagged with the tachograph type, while a pairing exception first closes
 * comms. Every tachograph lookup calls GetTachoTypeFromDB again instead of caching the result.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using System.Threading;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    public class SensorPairDigitalModel : ISensorPairDigitalModel
    {
        #region Fields and Properties
        private readonly ISensorPairDigitalDataProvider sensorPairDigitalDataProvider;
        private readonly ITachoDataProvider tachoDataProvider;

        public bool CommsHasFailed { get; set; }

        public KLineSensorTypes SensorType { get; set; }

        public string SecondSourceOfMotion { get; set; }
        #endregion
        #region Construction
        public SensorPairDigitalModel(ISensorPairDigitalDataProvider sensorPairDigitalDataProvider, ITachoDataProvider tachoDataProvider)
        {
            this.sensorPairDigitalDataProvider = sensorPairDigitalDataProvider;
            this.tachoDataProvider = tachoDataProvider;
        }
        #endregion
        #region Methods

        public bool StartComms()
        {
            // The session name comes from GetTachoNameID, so the tacho data provider is queried
            // before comms start.
            if (sensorPairDigitalDataProvider.StartComms(GetTachoNameID()) == false)
            {
                CommsHasFailed = true;
               // On failure the tachograph is looked up a second time just to fill TachoType in
               // the exception.
               throw new SyleliaCommunicationException(
                    "Unable to start comms or set session",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        TachoType = tachoDataProvider.GetTachoTypeFromDB().TachoId,
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            return true;
        }

        public bool PairSender(EnumSupportedTachographModel tachographModel, CancellationToken token)
        {
            bool status = false;
            try
            {
                status = sensorPairDigitalDataProvider.PairSender(tachographModel, token);
            }
            catch (Exception e)
            {
                CommsHasFailed = true;
                // The close result is ignored; the pairing exception is what the caller sees.
                sensorPairDigitalDataProvider.CloseComms();
                throw (e);
            }
            
            return status;
        }
        
        /// <summary>
        /// Returns the stored tachograph model rather than a bool, leaving the caller to decide
        /// whether it is acceptable.
        /// </summary>
        public EnumSupportedTachographModel ValidateTachoType()
        {
            var tachoType = tachoDataProvider.GetTachoTypeFromDB();
            return tachoType.TachoId;
        }
        
        public string GetTachoNameID()
        {
            var tachoType = tachoDataProvider.GetTachoTypeFromDB();
            return tachoType.TachoNameId;
        }
        
        public bool CloseComms()
        {
            if (sensorPairDigitalDataProvider.CloseComms() == false)
            {
                CommsHasFailed = true;
                // The tachograph is read only on this failure path, to tag the exception.
                var tachoType = tachoDataProvider.GetTachoTypeFromDB();
                
                throw new SyleliaCommunicationException(
                    "Unable to close comms or set default session",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        TachoType = tachoType.TachoId,
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            return true;
        }

        #endregion
    }
}
