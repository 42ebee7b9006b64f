/*
 * Asks the geolocation service for a position from a list of Wi-Fi access points and returns it as
 * a GeolocationResponse. The request goes as a JSON POST to the configured URL with a decrypted
 * API key appended. The reply body is deserialized and kept only if IsValid holds. Callers get one
 * of three results: a valid response, null when a reply arrived but was invalid, or a zero-valued
 * response after any WebException. Exceptions of any other type leave the method after the finally
 * block has closed any response.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Configuration;
using System.Diagnostics;
using Newtonsoft.Json;
using Fenmerex.WP.Applications.GNSS.BL;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData; 
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;
using Fenmerex.WP.Common.Utils;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Common.XCut.Enum;
 

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps
{
    #region Static Class File Overview
    /// <summary>
    /// Class to call Google Geolocation v1 API
    /// 
    /// https://developers.google.com/maps/documentation/geolocation/intro
    /// 
    /// POST https://www.googleapis.com/geolocation/v1/geolocate?key=YOUR_API_KEY
    /// Content-Length: 0
    /// 
    /// 
    /// Response format:
    /// 
    /// 200 OK
    /// 
    /// {
    ///  "location": {
    ///    "lat": 51.0,
    ///    "lng": -0.1
    ///  },
    ///  "accuracy": 1200.4
    ///}
    /// </summary>


    #endregion

    public class GeolocationAPI
    {
        public static GeolocationResponse GetLocation(
            IList<WifiAccessPoint> wifiAccessPointList)
        {
            Trace.WriteLine("GeolocationAPI.GetLocation()...");

            GeolocationResponse locationResponse = null;

            // The key in configuration is encrypted. It is decrypted with the SendMessageTime of
            // the MessageTimings instance resolved from IoC, so that instance must be registered
            // before this method is called.
            MessageTimings messageTimings = (MessageTimings)IoC.Get(typeof(MessageTimings));
            string decryptKey = SymmetricEncryption.Decrypt(ConfigurationManager.AppSettings["EncryptedGoogleApiKey"], messageTimings.SendMessageTime);

            string apiURL = ConfigurationManager.AppSettings["GeolocationApiUrl"] + "?key=" + decryptKey;

            // The access point list is sent as given, and a null list is serialized as JSON null.
            var content = new GeolocationRequestContent()
                { considerIp = "false", wifiAccessPoints = wifiAccessPointList };

            // serialize the object content
            string jsonContent = JsonConvert.SerializeObject(content);
    
            // set the http web request for http method type
            HttpWebResponse response = null;

            try
            {
                HttpWebRequest request = (HttpWebRequest)HttpWebRequest.Create(apiURL);
                request.ContentType = "application/json; charset=utf-8";
                request.Method = "POST";

                using (var streamWriter = new StreamWriter(request.GetRequestStream()))
                {
                    streamWriter.Write(jsonContent);
                    streamWriter.Flush();
                    streamWriter.Close();
                }

                // HttpWebRequest throws WebException for non-success HTTP statuses, so past this
                // point the status is a success code.
                response = (HttpWebResponse)request.GetResponse();

                if (response != null)
                {
                    // read response body
                    String responseBody = null;
                    using (Stream stream = response.GetResponseStream())
                    {
                        using (StreamReader reader = new StreamReader(stream))
                        {
                            responseBody = reader.ReadToEnd();
                        }
                    }

                    GeolocationResponse deserializedResponse = JsonConvert.DeserializeObject<GeolocationResponse>(responseBody);

                    // A body with zero latitude, longitude or accuracy counts as a failure and
                    // leaves locationResponse null.
                    if (deserializedResponse.IsValid)
                    {
                        Trace.WriteLine("Lat: " + deserializedResponse.Location.Lat);
                        Trace.WriteLine("Lng: " + deserializedResponse.Location.Lng);
                        Trace.WriteLine("Accuracy: " + deserializedResponse.Accuracy);
                        locationResponse = deserializedResponse;
                    }
                    else
                    {
                        // This line is reached only with a success status, so the logged
                        // StatusCode is that success code.
                        Trace.WriteLine(String.Format("JSON response failed, response HTTP status is '{0}'", response.StatusCode));
                    }
                }
            }
            catch (WebException ex)
            {
                Trace.WriteLine("GeolocationAPI.GetLocation()... System.Net.WebException:Status=" + ex.Status + ", " + ex.Message);

                // absorb exception here, this will happen whenever there's no internet or there's no Google API call permissions, and we will
                // return back a zero-valued response that will take the system into its 'offline' map mode when called in the right context

                Trace.WriteLine("GeolocationAPI.GetLocation()... Internet access error, returning ZERO location response...");

                // The zero response has its Location at 0,0 and an Accuracy of 0. Its IsValid is
                // therefore false, and callers can tell it apart from a null result.
                locationResponse = new GeolocationResponse()
                {
                    Accuracy = 0,
                    Location = new Location()
                };
            }
            finally
            {
                // Doing the job here that USING does, but also handling exceptions on connection.
                Trace.WriteLine("Clean up");

                // This runs on every path, including exceptions thrown while reading or parsing
                // the body, so the response is always closed exactly once.
                if (response != null) {
                    response.Close();
                    response = null;
                };
            }

            Trace.WriteLine("Done.");
            
            return locationResponse;
        }
    }
}
