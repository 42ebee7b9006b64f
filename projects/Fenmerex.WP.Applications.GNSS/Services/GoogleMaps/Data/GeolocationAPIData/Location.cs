/*
 * Holds a plain latitude and longitude pair in decimal degrees. It is used for geolocation results
 * and for the corners of map bounds.
 */
using System;

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData
{
    public class Location
    {
        #region Private Member Variables
        private Decimal _lat;
        private Decimal _lng;
        #endregion

        #region Constructors
        public Location()
        {
        }
        public Location(Decimal lat, Decimal lng)
        {
            Lat = lat;
            Lng = lng;
        }
        #endregion

        #region Public Methods and Properties
        public Decimal Lat
        {
            get
            {
                return _lat;
            }
            set
            {
                _lat = value;
            }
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
            }
        }

        /// <summary>
        /// Great-circle distance in metres (haversine, mean earth radius 6371 km).
        /// </summary>
        public double DistanceTo(Location other)
        {
            double rad = Math.PI / 180;
            // As an example, two points one degree of latitude apart on the same meridian give a
            // dLat of about 0.017453 rad, an h of about 7.6e-5 and a distance near 111,195 m. The
            // decimal values are converted to double, so the result carries double rounding.
            double dLat = (double)(other.Lat - Lat) * rad, dLng = (double)(other.Lng - Lng) * rad;
            double h = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos((double)Lat * rad) * Math.Cos((double)other.Lat * rad) * Math.Pow(Math.Sin(dLng / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(h));
        }
        #endregion
    }
}
