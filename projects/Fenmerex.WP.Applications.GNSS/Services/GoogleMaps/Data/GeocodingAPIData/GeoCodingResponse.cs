/*
 * Holds a geocoding reply as deserialized by Json.NET. Status carries the service's status text,
 * such as OK or ZERO_RESULTS. Results holds the matches, of which GeocodingAPI uses only the first
 * for the location.
 */
using System;

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData
{
    public class GeoCodingResponse
    {
        #region Private Member Variables
        private String _status;
        private GeoResult[] _results;
        #endregion

        public String Status
        {
            get    
            { 
                return _status;
            }
            set 
            { 
                _status = value;
            }
        }

        public GeoResult[] Results
        {
            get 
            { 
                return _results;
            }
            set 
            { 
                _results = value;
            }
        }
    }
}
