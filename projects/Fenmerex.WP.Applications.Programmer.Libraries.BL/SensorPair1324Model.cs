/*
 * Wraps a 1324 sensor-pairing data provider, passing calls through and turning failures into flags
 * or exceptions. The pairing-timeout and pending-exception properties read and write the
 * provider's own values, so that state lives in the provider, not here. StartComms opens a session
 * identified as "1324" and throws on failure. PairSender forwards to the provider and marks a
 * pending pairing exception before rethrowing. CloseComms returns the provider's result without
 * throwing, and ResetCommsClosureFlags clears the provider's K-line closure flags.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    using System;
    using System.Diagnostics;
    using System.Threading;
    using Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;


    public class SensorPair1324Model : ISensorPair1324Model
    {
        #region Fields and Properties
        private readonly ISensorPair1324DataProvider sensorPair1324DataProvider;

        public SynchronizationContext MainSynchronizationContext { get; set; }

        /// <summary>
        /// Set to true only by a failed StartComms in this class; nothing here clears it.
        /// </summary>
        public bool CommsHasFailed { get; set; }

        public KLineSensorTypes SensorType { get; set; }

        public bool SensorPairingHasTimedOut
        {
            get
            {
                return sensorPair1324DataProvider.SensorPairingHasTimedOut;
            }
            set
            {
                sensorPair1324DataProvider.SensorPairingHasTimedOut = value;
            }
        }

        public bool SensorPairingExceptionPending
        {
            get
            {
                return sensorPair1324DataProvider.PairingExceptionPending;
            }
            set
            {
                sensorPair1324DataProvider.PairingExceptionPending = value;
            }
        }
        #endregion
        #region Construction
        public SensorPair1324Model(ISensorPair1324DataProvider sensorPair1324DataProvider)
        {
            this.sensorPair1324DataProvider = sensorPair1324DataProvider;
        }
        #endregion

        #region Methods
        public bool PairSender(CancellationToken token)
        {
            bool status = false;
            try
            {
                status = sensorPair1324DataProvider.PairSender(token);
            }
            catch (Exception e)
            {
                Trace.WriteLine(this.GetType().Name + ".PairSender() : exception caught from " + e.Source);
                // Marks the failure on the provider before rethrowing. The bare throw keeps the
                // original exception and its stack trace, and CommsHasFailed is left unchanged on
                // this path.
                sensorPair1324DataProvider.PairingExceptionPending = true;
                Trace.WriteLine(this.GetType().Name + ".PairSender() : exception re-throw.");
                throw;
            }
            
            return status;
        }
 
        public bool StartComms()
        {
            // A false start is never returned: it sets CommsHasFailed and throws, so any value
            // returned is true.
            if (sensorPair1324DataProvider.StartComms("1324") == false)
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
            Trace.WriteLine(this.GetType().Name + ".CloseComms() entered. Calling sensorPair1324DataProvider.CloseComms().");
            // Unlike StartComms, a false result goes back to the caller with no exception and no
            // flag set.
            return sensorPair1324DataProvider.CloseComms();
        }

        public void ResetCommsClosureFlags()
        {
            // Both closure flags are cleared together, so the provider sees the write channel as
            // neither closing nor closed.
            sensorPair1324DataProvider.ClosingkLineWriteComms = false;
            sensorPair1324DataProvider.KLineWriteCommsClosed = false;
        }
        #endregion
    }
}
