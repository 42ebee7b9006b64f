/*
 * Carries decoded RTM readings as plain read/write properties behind IDecryptedRtmData, so code
 * such as TransactionStatusEventArgs.DecryptedData can pass it by interface. No property validates
 * or derives anything. Until a caller sets them, the DateTime fields hold DateTime.MinValue and
 * the flags hold false, so an unfilled instance reads like a failed check.
 */
using Fenmerex.WP.Applications.DSRC622.Libraries.DA.Interfaces;
using System;

namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel
{
    public class DecryptedRtmData : IDecryptedRtmData
    {
        private string _vrn;
        private DateTime _lastCalibrationDate;
        private DateTime _tachoConnectionDate;
        private DateTime _rtmDataTimestamp;
        private bool _timestampOk;
        private bool _frameRateOk;
        /// <summary>
        /// Nothing ties this percentage to FrameRateOk, so callers must set both.
        /// </summary>
        private double _frameRatePercent;

        public string Vrn
        {
            get { return _vrn; }
            set { _vrn = value; }
        }

        public DateTime LastCalibrationDate
        {
            get { return _lastCalibrationDate; }
            set { _lastCalibrationDate = value; }
        }

        public DateTime TachoConnectionDate
        {
            get { return _tachoConnectionDate; }
            set { _tachoConnectionDate = value; }
        }

        public DateTime RtmDataTimestamp
        {
            get { return _rtmDataTimestamp; }
            set { _rtmDataTimestamp = value; }
        }

        public bool TimestampOk
        {
            get { return _timestampOk; }
            set { _timestampOk = value; }
        }

        public bool FrameRateOk
        {
            get { return _frameRateOk; }
            set { _frameRateOk = value; }
        }

        public double FrameRatePercent
        {
            get { return _frameRatePercent; }
            set { _frameRatePercent = value; }
        }
    }
}
