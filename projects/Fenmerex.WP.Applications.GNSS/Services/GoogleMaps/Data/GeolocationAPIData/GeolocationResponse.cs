/*
 * Holds the location and accuracy returned by the geolocation service, as deserialized by
 * GeolocationAPI.
 */
using System;

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData
{
    public class GeolocationResponse
    {
        #region Private Member Variables
        private Location _location;
        private Decimal _accuracy;
        #endregion

        #region Public Methods and properties
        public Location Location
        {
            get 
            { 
                return _location;
            }
            set 
            { 
                _location = value;
            }
        }

        public Decimal Accuracy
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

        /// <summary>
        /// True only when latitude, longitude and accuracy are all nonzero, so the zero response
        /// that GeolocationAPI builds after a WebException is invalid. Location must not be null
        /// when this is read, or a NullReferenceException is thrown.
        /// </summary>
        public bool IsValid
        {
            get
            {
                return CheckValid();
            }
        }
        #endregion
        #region Private Methods
        private bool CheckValid()
        {
            return (this.Location.Lat != 0 && this.Location.Lng != 0 && this.Accuracy != 0);
        }
        #endregion
    }
}
