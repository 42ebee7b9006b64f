/*
 * Keeps a position both as decimal degrees and as degree, minute and second parts, and converts
 * between the two. CoordSyncDirection picks which side drives. In DMStoDD, the constructor's
 * default, setting any DMS part recomputes Lat or Lng through GetDD. In DDtoDMS, setting Lat or
 * Lng recomputes its DMS parts through GetDMS. Setting the driven side never syncs back, and
 * changing the direction does not resync values already set, so the direction has to be chosen
 * before any coordinate is assigned. The text forms and IsValid are computed from Lat and Lng on
 * each read.
 */
using System;
using System.Linq;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData
{
    public class GeoLocation
    {
        #region Private Member Variables
        private GeoCoordSyncDirection _coordSyncDirection;
        private Decimal _lat;
        private Decimal _lng;
        private Int32 _degreesLat;
        private Int32 _minutesLat;
        private Decimal _secondsLat;
        private Int32 _degreesLng;
        private Int32 _minutesLng;
        private Decimal _secondsLng;
        private String _latDegMinTenthMin;
        private String _lngDegMinTenthMin;
        private decimal _accuracy;
        #endregion

        public GeoLocation()
        {
            CoordSyncDirection = GeoCoordSyncDirection.DMStoDD;
        }

        #region Public methods and properties

        public GeoCoordSyncDirection CoordSyncDirection
        {
            get
            {
                return _coordSyncDirection;
            }
            set
            {
                _coordSyncDirection = value;
            }
        }

        public Decimal Lat
        {
            get
            {
                return _lat;
            }
            set
            {
                _lat = value;
                // The sync runs only in DDtoDMS. In that mode the DMS setters it calls do not sync
                // back, so there is no recursion.
                if (this.CoordSyncDirection == GeoCoordSyncDirection.DDtoDMS)
                    SyncDMSLat();
            }
        }

        private void SyncDMSLat()
        {
            Tuple<Int32, Int32, Decimal> result = GetDMS(this.Lat);

            this.DegreesLat = result.Item1;
            this.MinutesLat = result.Item2;
            this.SecondsLat = result.Item3;
        }

        public Decimal Lng
        {
            get
            {
                return _lng;
            }
            set
            {
                _lng = value;
                if (this.CoordSyncDirection == GeoCoordSyncDirection.DDtoDMS)
                    SyncDMSLng();
            }
        }

        private void SyncDMSLng()
        {
            Tuple<Int32, Int32, Decimal> result = GetDMS(this.Lng);

            this.DegreesLng = result.Item1;
            this.MinutesLng = result.Item2;
            this.SecondsLng = result.Item3;
        }

        public decimal Accuracy
        {
            get 
            { 
                return _accuracy;
            }
            set 
            { 
                _accuracy = value;
            }
        }

        public Int32 DegreesLat
        {
            get
            {
                return _degreesLat;
            }
            set
            {
                _degreesLat = value;
                // Each DMS setter recomputes Lat from all three parts, so Lat passes through
                // intermediate values while the parts are set one at a time. Starting from zeros
                // and setting 51, 30 and 45 in turn, Lat becomes 51, then 51.5, then 51.5125.
                if (this.CoordSyncDirection == GeoCoordSyncDirection.DMStoDD)
                    SyncDDLat();
            }
        }

        public Int32 MinutesLat
        {
            get
            {
                return _minutesLat;
            }
            set
            {
                _minutesLat = value;
                if (this.CoordSyncDirection == GeoCoordSyncDirection.DMStoDD)
                    SyncDDLat();
            }
        }

        public Decimal SecondsLat
        {
            get
            {
                return _secondsLat;
            }
            set
            {
                _secondsLat = value;
                if (this.CoordSyncDirection == GeoCoordSyncDirection.DMStoDD)
                    SyncDDLat();
            }
        }

        private void SyncDDLat()
        {
            Lat = GetDD(new Tuple<int, int, decimal>(this.DegreesLat, this.MinutesLat, this.SecondsLat));
        }

        public Int32 DegreesLng
        {
            get
            {
                return _degreesLng;
            }
            set
            {
                _degreesLng = value;
                if (this.CoordSyncDirection == GeoCoordSyncDirection.DMStoDD)
                    SyncDDLng();
            }
        }

        public Int32 MinutesLng
        {
            get
            {
                return _minutesLng;
            }
            set
            {
                _minutesLng = value;
                if (this.CoordSyncDirection == GeoCoordSyncDirection.DMStoDD)
                    SyncDDLng();
            }
        }

        public Decimal SecondsLng
        {
            get
            {
                return _secondsLng;
            }
            set
            {
                _secondsLng = value;

                if (this.CoordSyncDirection == GeoCoordSyncDirection.DMStoDD)
                    SyncDDLng();
            }
        }

        private void SyncDDLng()
        {
            Lng = GetDD(new Tuple<int, int, decimal>(this.DegreesLng, this.MinutesLng, this.SecondsLng));
        }

        public String LatDegMinTenthMin
        {
            get 
            { 
                return GetStringDegMinTenthMinCoords(this.Lat);
            }
            set 
            { 
                _latDegMinTenthMin = value;
            }
        }

        public String LngDegMinTenthMin
        {
            get 
            { 
                return GetStringDegMinTenthMinCoords(this.Lng);
            }
            set 
            { 
                _lngDegMinTenthMin = value;
            }
        }

        public bool IsValid
        {
            get
            {
                return CheckValid();
            }
        }

        /// <summary>
        /// A location exactly on the equator or the prime meridian also counts as invalid, because
        /// 0,0 is the value of a new GeoLocation.
        /// </summary>
        private bool CheckValid()
        {
            return (this.Lat != 0 && this.Lng != 0);
        }
        #endregion

        #region Private methods

        #region Coordinate system conversion (from degrees,minutes,seconds to decimal, and vice versa)

        /// <summary>
        /// The sign goes on degrees, or on minutes and seconds when whole degrees are zero, and minutes are
        /// truncated. Example: -51.5125 gives degrees -51, minutes 30 (0.5125 × 60 = 30.75) and
        /// seconds (0.5125 - 0.5) × 3600 = 45.
        /// </summary>
        public Tuple<Int32, Int32, Decimal> GetDMS(Decimal decimalDegrees)
        {
            Tuple<Int32, Int32, Decimal> result = null;

            bool isNegative = (decimalDegrees < 0); 

            // The work is done on the magnitude so that truncation goes toward zero for both
            // signs, and the sign is put back at the end. A magnitude beyond the Int32 range
            // throws OverflowException when it is cast to int for the degrees.
            decimalDegrees = Math.Abs(decimalDegrees);

            // Whole degrees are the truncated integer part
            int degrees = (int)decimalDegrees;
            // multiply the decimal part by 60 to get minutes 
            int minutes = (int)((decimalDegrees - degrees) * 60);
            // truncate any integer part again and produce the seconds
            // (total value) - (current whole part) - (decimal part in minutes / 60.0)
            decimal seconds = ((decimalDegrees - degrees - (decimal)minutes / 60) * 60 * 60);

            if (isNegative && degrees != 0)
                degrees *= -1;
            else if (isNegative)
            {
                minutes *= -1;
                seconds *= -1;
            }

            result = new Tuple<Int32, Int32, Decimal>(degrees, minutes, seconds);

            return result;
        }

        /// <summary>
        /// This is the inverse of GetDMS. With negative degrees, minutes and seconds are negated
        /// too, so (-51, 30, 45) gives -51 - 0.5 - 0.0125 = -51.5125. With zero degrees, any signs
        /// already on minutes and seconds are used as they are, so (0, -30, -45) gives -0.5125. If
        /// minutes and seconds arrive negative alongside negative degrees, they flip to positive.
        /// </summary>
        public Decimal GetDD(Tuple<Int32, Int32, Decimal> degreesMinutesSeconds)
        {
            Decimal decimalDegrees = 0;

            Int32 degrees = degreesMinutesSeconds.Item1;
            Decimal minutes = degreesMinutesSeconds.Item2;
            Decimal seconds = degreesMinutesSeconds.Item3;

            if (degrees < 0)
            {
                minutes *= -1;
                seconds *= -1;
            }

            decimalDegrees = (Decimal)degrees + (minutes / 60) + (seconds / 3600);

            return decimalDegrees;
        }

        /// <summary>
        /// Formats whole degrees followed by decimal minutes, where the fraction of a minute is
        /// seconds/60 rounded to three places away from zero. For 51.5125, GetDMS gives (51, 30,
        /// 45) and 45/60 = 0.75, so the text is 51, the separator character, then 30.75. For
        /// -0.5125 the degrees are 0, so a leading minus is added and Math.Abs drops the sign from
        /// the minutes. Rounding does not carry into the next minute: 59 minutes with 59.99 seconds
        /// gives 60 minutes. ToString uses the current culture's decimal separator.
        /// </summary>
        public String GetStringDegMinTenthMinCoords(Decimal decimalDegrees)
        {
            String result = String.Empty;

            Tuple<Int32, Int32, Decimal> dms = GetDMS(decimalDegrees);

            int deg = dms.Item1;
            int min = dms.Item2;
            decimal seconds = dms.Item3;

            Decimal decimalMinutes = (seconds / (decimal)6);
            Decimal decimalSevenTenthsMinutes = Decimal.Round((decimalMinutes / (decimal)10), 3, MidpointRounding.AwayFromZero);

            result = (decimalDegrees < 0 && deg == 0 ? "-" : "") + deg + char.ConvertFromUtf32(0xB0) + Math.Abs((Decimal)min + decimalSevenTenthsMinutes).ToString();

            return result;
        }
        #endregion

        #endregion
    }
}
