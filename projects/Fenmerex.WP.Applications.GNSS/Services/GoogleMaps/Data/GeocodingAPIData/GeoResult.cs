/*
 * Represents one geocoding match. GeocodingAPI builds its result from Geometry.Location of the
 * first match and only traces the rest.
 */
namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData
{
    public class GeoResult
    {
        #region Private Member Variables
        private GeoGeometry _geometry;
        #endregion

        public GeoGeometry Geometry
        {
            get 
            { 
                return this._geometry;
            }
            set 
            { 
                this._geometry = value;
            }
        }
}
}
