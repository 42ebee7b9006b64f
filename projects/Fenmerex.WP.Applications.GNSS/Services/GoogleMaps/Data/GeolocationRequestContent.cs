/*
 * Forms the body of a geolocation request. Json.NET writes the lower-case property names unchanged
 * as the JSON keys considerIp and wifiAccessPoints. GeolocationAPI sets considerIp to the string
 * "false", which is written as a JSON string, not a boolean.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.GNSS.BL;

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data
{
    public class GeolocationRequestContent
    {
        #region Private Member Variables
        private string _considerIp;
        private IList<WifiAccessPoint> _wifiAccessPoints;
        #endregion

        public string considerIp
        {
            get 
            { 
                return this._considerIp;
            }
            set 
            { 
                this._considerIp = value;
            }
        }

        public IList<WifiAccessPoint> wifiAccessPoints
        {
            get
            {
                return this._wifiAccessPoints;
            }
            set
            {
                this._wifiAccessPoints = value;
            }
        }

}
}
