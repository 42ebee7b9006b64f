using System;

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData
{
    /// <summary>
    /// A latitude/longitude pair. The parameterless constructor leaves both at 0, which the IsValid
    /// checks treat as no location.
    /// </summary>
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
        #endregion
    }
}
