/*
 * Wraps a geocoding result's location. Json.NET fills Lat and Lng through GeoLocation's setters in
 * its default DMStoDD mode.
 */
namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData
{
    public class GeoGeometry
    {
        #region Private Member Variables
        private GeoLocation _location;
        #endregion

        public GeoLocation Location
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

    }
}
