/*
 * Wraps a 2400 sensor-pairing data provider and turns its failures into the CommsHasFailed flag
 * plus an exception. StartComms opens a session identified as "2400", PairSender forwards the
 * cancellation token to the provider, and CloseComms ends the session. Every failure sets
 * CommsHasFailed. An exception during pairing also closes comms before it is rethrown.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using System.Threading;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;


    public class SensorPair2400Model : ISensorPair2400Model
    {
        #region Fields and Properties
        private readonly ISensorPair2400DataProvider _sensorPair2400DataProvider;
        
        public SynchronizationContext MainSynchronizationContext { get; set; }

        /// <summary>
        /// Set to true by any failing method in this class and never reset here.
        /// </summary>
        public bool CommsHasFailed { get; set; }

        public KLineSensorTypes SensorType { get; set; }


        #endregion
        #region Construction
        public SensorPair2400Model(ISensorPair2400DataProvider sensorPair2400DataProvider)
        {
            _sensorPair2400DataProvider = sensorPair2400DataProvider;
        }
        #endregion
        #region Methods
        public bool PairSender(CancellationToken token)
        {
            bool status = false;
            try
            {
                status = _sensorPair2400DataProvider.PairSender(token);
            }
            catch (Exception e)
            {
                CommsHasFailed = true;
                // The close result is ignored; the pairing exception is what propagates to the
                // caller.
                _sensorPair2400DataProvider.CloseComms();
                throw (e);
            }
            
            return status;
        }
 
        public bool StartComms()
        {
            // A false start sets the flag and throws, so any value returned is true.
            if (_sensorPair2400DataProvider.StartComms("2400") == false)
            {
                CommsHasFailed = true;
                throw new SyleliaCommunicationException(
                    "Unable to start comms or set session",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo
                    {                        
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            return true;
        }

        public bool CloseComms()
        {
            // Same pattern as StartComms: a failed close throws, so callers only ever receive
            // true.
            if (_sensorPair2400DataProvider.CloseComms() == false)
            {
                CommsHasFailed = true;
                throw new SyleliaCommunicationException(
                    "Unable to close comms or set default session",
                    EnumErrorCode.Unknown,
                    new SyleliaAppExtendedExceptionInfo
                    {
                        SupportingData = "Unable to get exact error due to code abstraction"
                    });
            }

            return true;
        }

        #endregion
    }
}
