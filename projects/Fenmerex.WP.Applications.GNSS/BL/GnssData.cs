// Declared in no part: the GNSS data types, written from their callers in part 095 (GnssSettingsDataProvider,
// GnssLocationTestViewModel, GeolocationAPI, GeoLocation), in the namespaces those files use.
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Text.RegularExpressions;
using System.Windows;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData;

namespace Fenmerex.WP.Applications.GNSS.BL
{
    /// <summary>
    /// Where the stored Optimo (reference) location came from; stored as its number (usp_GnssSettings_Update
    /// @optimoLocationSource) and handed to the map page's script. No part tells the numbers: they are this project's.
    /// </summary>
    public enum OptimoLocationSources
    {
        Optimo = 0,
        WorkshopAddress = 1,
        ManualEntry = 2
    }

    /// <summary>The row of usp_GnssSettings_Select.</summary>
    public class GnssSettings
    {
        public decimal OptimoLat { get; set; }
        public decimal OptimoLng { get; set; }
        public int OptimoAccuracy { get; set; }
        public int OptimoLocationSource { get; set; }
        public bool OptimoLocationConfirmedByUser { get; set; }
        public decimal MapBoundsSwLat { get; set; }
        public decimal MapBoundsSwLng { get; set; }
        public decimal MapBoundsNeLat { get; set; }
        public decimal MapBoundsNeLng { get; set; }
    }

    /// <summary>The tachograph's position compared with the stored Optimo location: Rating 100 is the same place.</summary>
    public class LocationsComparedArgs : EventArgs
    {
        public LocationsComparedArgs(int rating)
        {
            Rating = rating;
        }

        public int Rating { get; }
    }

    /// <summary>The south-west and north-east corners of a map.</summary>
    public class GeoLocationBounds
    {
        public Location SW { get; set; }
        public Location NE { get; set; }
    }

    /// <summary>A map's size in metres and in screen pixels.</summary>
    public class MapDimensions
    {
        public double WidthMetres { get; set; }
        public double HeightMetres { get; set; }
        public double WidthPixels { get; set; }
        public double HeightPixels { get; set; }
        public double WidthMetresPerPixel => WidthMetres / WidthPixels;
        public double HeightMetresPerPixel => HeightMetres / HeightPixels;
    }

    /// <summary>
    /// The map the Optimo location is shown on: the bounds the map page reports, or, offline, a box around the
    /// location as large as the device's screen at OfflineDegreesPerPixel (this project's own scale; no part tells
    /// it: 1200 screen pixels span 0.012 degrees of latitude, about 1.3 km).
    /// </summary>
    public class MapInfo
    {
        private const decimal OfflineDegreesPerPixel = 0.00001M;

        public bool Offline { get; set; }
        public GeoLocation Center { get; set; }
        public GeoLocationBounds LatLngBounds { get; set; }
        public MapDimensions MapSize { get; set; }
        public Size OptimoDeviceScreenDimensions { get; set; }

        public decimal GetOfflineSWLatOffset() => (decimal)OptimoDeviceScreenDimensions.Height / 2 * OfflineDegreesPerPixel;
        public decimal GetOfflineSWLngOffset() => (decimal)OptimoDeviceScreenDimensions.Width / 2 * OfflineDegreesPerPixel;
        public decimal GetOfflineNELatOffset() => GetOfflineSWLatOffset();
        public decimal GetOfflineNELngOffset() => GetOfflineSWLngOffset();
    }

    /// <summary>
    /// One Wi-Fi access point as the geolocation service takes it (JSON names as declared). Scan lists those the
    /// computer's Wi-Fi adapter sees (Windows' netsh; none where it cannot run).
    /// </summary>
    public class WifiAccessPoint
    {
        public string macAddress { get; set; }
        public int signalStrength { get; set; }

        public static IList<WifiAccessPoint> Scan()
        {
            try
            {
                var start = new ProcessStartInfo("netsh", "wlan show networks mode=bssid") { UseShellExecute = false, RedirectStandardOutput = true, CreateNoWindow = true };
                using (var process = Process.Start(start))
                {
                    return Parse(process.StandardOutput.ReadToEnd());
                }
            }
            catch (Exception ex)
            {
                Trace.WriteLine("WifiAccessPoint.Scan() - no Wi-Fi scan: " + ex.Message);
                return new List<WifiAccessPoint>();
            }
        }

        /// <summary>netsh lists each BSSID followed by its signal quality in percent (dBm = percent / 2 - 100).</summary>
        public static IList<WifiAccessPoint> Parse(string netshOutput)
        {
            var points = new List<WifiAccessPoint>();
            foreach (Match m in Regex.Matches(netshOutput, @"BSSID[^:\r\n]*:\s*([0-9a-fA-F:]{17})\s*\r?\n[^:\r\n]*:\s*(\d+)%"))
            {
                points.Add(new WifiAccessPoint { macAddress = m.Groups[1].Value, signalStrength = int.Parse(m.Groups[2].Value) / 2 - 100 });
            }
            return points;
        }
    }
}

namespace Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData
{
    /// <summary>Which form of a GeoLocation follows the other: decimal degrees or degrees, minutes and seconds.</summary>
    public enum GeoCoordSyncDirection
    {
        DDtoDMS,
        DMStoDD
    }
}
