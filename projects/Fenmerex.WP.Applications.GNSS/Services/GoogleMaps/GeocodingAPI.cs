using System;
using System.Linq;
using System.IO;
using System.Net;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData;
using Newtonsoft.Json;
using System.Configuration;
using System.Diagnostics;


using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Common.XCut.SyleliaExceptions; 
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps
{
    #region Static Class File Overview
    /// <summary>
    /// 
    ///     Make a request to a Google Geocoding API e.g. https://developers.google.com/maps/documentation/geocoding/intro
    ///
    ///     URL :https://maps.googleapis.com/maps/api/geocode/output?parameters
    /// 
    /// </summary>
    #endregion

    public class GeocodingAPI
    {
        #region Static Methods (Public)
        /// <summary>
        /// Gets location (latitude/longitude) from supplied post code address
        /// </summary>
        /// <returns>GeoLocation of the first result</returns>
        public static GeoLocation GetLocation(string address)
        {
            // Returns the first result's location on OK and null on ZERO_RESULTS. Any
            // WebException, including non-success HTTP statuses, gives a GeoLocation at 0,0 whose
            // IsValid is false. Any other status throws SyleliaException with
            // GnssExceptionWifiApiFailed.
            GeoLocation geoLocationResult = null;

            MessageTimings messageTimings = (MessageTimings)IoC.Get(typeof(MessageTimings));
            string decryptKey = SymmetricEncryption.Decrypt(ConfigurationManager.AppSettings["EncryptedGoogleApiKey"], messageTimings.SendMessageTime);

            // The address is appended as given, so it must already be URL-encoded. An unencoded &
            // or # would split or cut the query.
            string geocodingAPIURL = ConfigurationManager.AppSettings["GeocodingApiUrl"] + "?address=" + address + "&sensor=false&key=" + decryptKey;

            // set the http web request for http method type
            WebResponse response = null;

            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(geocodingAPIURL);
                request.Method = "GET";

                response = (HttpWebResponse)request.GetResponse();

                if (response != null)
                {
                    String responseBody = null;
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            responseBody = reader.ReadToEnd();
                        }
                    }

                    GeoCodingResponse GeoCodingResponse = JsonConvert.DeserializeObject<GeoCodingResponse>(responseBody);

                    // See: https://developers.google.com/maps/documentation/geocoding/intro
                    // Each response will also indicate its status via the status field (and potentially an error_message field).
                    switch (GeoCodingResponse.Status)
                    {
                        case "OK":
                            // Only the first result is used. With the default DMStoDD direction,
                            // these assignments fill Lat and Lng but leave the DMS fields at zero.
                            geoLocationResult = new GeoLocation()
                            {
                                Lat = GeoCodingResponse.Results[0].Geometry.Location.Lat,
                                Lng = GeoCodingResponse.Results[0].Geometry.Location.Lng,
                                Accuracy = CalculateGeoLocationResultAccuracy(GeoCodingResponse.Results[0].Geometry)
                            };

                            // Every result is traced, not just the one used.
                            for (int i = 0; i < GeoCodingResponse.Results.Length; i++)
                            {
                                Trace.WriteLine("Lat: " + GeoCodingResponse.Results[i].Geometry.Location.Lat);
                                Trace.WriteLine("Lng: " + GeoCodingResponse.Results[i].Geometry.Location.Lng);
                            }
                            break;

                        // Leaves the result null, which callers can tell apart from the 0,0
                        // offline value.
                        case "ZERO_RESULTS":
                            Trace.WriteLine(String.Format("GeocodingAPI.GetLocation() JSON response returned no results, status is '{0}'", GeoCodingResponse.Status));
                            break;

                        default:
                            Trace.WriteLine(String.Format("GeocodingAPI.GetLocation() JSON response failed, status is '{0}'", GeoCodingResponse.Status));
                            // SyleliaException is not a WebException, so it leaves this method.
                            // The finally block still closes the response.
                            throw new SyleliaException(EnumErrorCode.GnssExceptionWifiApiFailed);
                    }
                }
            }
            catch (WebException ex)
            {
                Trace.WriteLine("GeocodingAPI.GetLocation()... System.Net.WebException:Status=" + ex.Status + ", " + ex.Message);

                // absorb exception here, this will happen whenever there's no internet or there's no Google API call permissions, and we will
                // return back a zero-valued response that will take the system into its 'offline' map mode when called in the right context

                Trace.WriteLine("GeolocationAPI.GetLocation()... Internet access error, returning ZERO location response...");

                // A default GeoLocation has Lat and Lng at 0, so IsValid is false.
                geoLocationResult = new GeoLocation();
            }
            finally
            {
                // Doing the job here that USING does, but also handling exceptions on connection.
                Trace.WriteLine("Clean up");

                if (response != null)
                {
                    response.Close();
                    response = null;
                }
            }

            Trace.WriteLine("Done.");

            return geoLocationResult;
        }
        #endregion

        #region Static Methods (Private)
        private static Decimal CalculateGeoLocationResultAccuracy(GeoGeometry resultGeoGeometry)
        {
            return 0;
        }
        #endregion
    }
}
