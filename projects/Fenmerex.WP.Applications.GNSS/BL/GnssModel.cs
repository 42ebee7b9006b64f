// Declared in no part: the GNSS wizard's model, written from its callers (GnssWizardDefinition, the two GNSS pages)
// and the providers ApplicationBootstrapper registers for it.
using System;
using Fenmerex.WP.Applications.GNSS.DA;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeolocationAPIData;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.ResourceDisposal;

namespace Fenmerex.WP.Applications.GNSS.BL
{
    /// <summary>
    /// The tachograph's GNSS position (read over the K-line through the interface box), the workshop's position
    /// (its address geocoded) and the Optimo's (the Wi-Fi access points it sees, geolocated), and the stored
    /// Optimo location and map (usp_GnssSettings_Select/_Update).
    /// </summary>
    public class GnssModel : CommsDisposableObject
    {
        private readonly GnssSettingsDataProvider _gnssSettingsDataProvider;
        private readonly ICompanyDetailsDataProvider _companyDetailsDataProvider;
        private readonly ITachoDataProvider _tachoDataProvider;
        private readonly IKLineFingerprint _fingerprint;

        public GnssModel(GnssSettingsDataProvider gnssSettingsDataProvider, ICompanyDetailsDataProvider companyDetailsDataProvider,
            ITachoDataProvider tachoDataProvider, IKLineFingerprint fingerprint)
        {
            _gnssSettingsDataProvider = gnssSettingsDataProvider;
            _companyDetailsDataProvider = companyDetailsDataProvider;
            _tachoDataProvider = tachoDataProvider;
            _fingerprint = fingerprint;
        }

        public event EventHandler<LocationsComparedArgs> LocationsCompared;

        public decimal TachoLat { get; private set; }
        public decimal TachoLng { get; private set; }
        public decimal TachoAccuracy { get; private set; }
        public Location TachoLocation => new Location(TachoLat, TachoLng);

        public decimal UserMarkerLat { get; set; }
        public decimal UserMarkerLng { get; set; }
        public decimal UserMarkerAccuracy { get; set; }

        /// <summary>The Optimo location entered by hand (ManualEntry).</summary>
        public decimal OptimoLat { get; set; }
        public decimal OptimoLng { get; set; }
        public OptimoLocationSources OptimoLocationSource { get; set; }

        public GeoLocation OptimoGeoLocationApiResult { get; private set; }
        public GeoLocation WorkshopGeoCodingApiResult { get; private set; }
        public string WorkshopAddress { get; private set; }

        public GnssSettings GetGnssSettings()
        {
            return _gnssSettingsDataProvider.GetOptimoLocationInfo();
        }

        /// <summary>
        /// Reads the connected tachograph's GNSS position and compares it with the stored Optimo location: the rating
        /// is 100 on the spot and falls to 0 half the stored map's height away (this project's own measure; no part
        /// tells it).
        /// </summary>
        public void GetTachoLocation()
        {
            var gnss = new ReadModifyGNSSParametersDataProvider(_tachoDataProvider.GetTachoTypeFromDB(),
                CommsAllocationManager.RequestComPort(this), _fingerprint, new ReadModifyComms());
            try
            {
                gnss.CommsState.CommsOpen = gnss.OpenComms().status;
                var position = gnss.GetGnssInfoReadModifyParameter();
                TachoLat = position.Latitude;
                TachoLng = position.Longitude;
                TachoAccuracy = position.HDOP;
            }
            finally
            {
                gnss.StopCommsResources(gnss.CommsState);
                CommsAllocationManager.ReleaseComPort(this);
            }

            var settings = GetGnssSettings();
            var sw = new Location(settings.MapBoundsSwLat, settings.MapBoundsSwLng);
            double halfHeight = sw.DistanceTo(new Location(settings.MapBoundsNeLat, settings.MapBoundsSwLng)) / 2;
            double distance = TachoLocation.DistanceTo(new Location(settings.OptimoLat, settings.OptimoLng));
            int rating = halfHeight > 0 ? (int)Math.Max(0, Math.Round(100 * (1 - distance / halfHeight))) : 0;
            LocationsCompared?.Invoke(this, new LocationsComparedArgs(rating));
        }

        /// <summary>The workshop's address geocoded and the Optimo's Wi-Fi position; a position not found is 0,0 (not valid).</summary>
        public void GetOptimoLocationInformationFromGoogleApIs()
        {
            var company = _companyDetailsDataProvider.ReturnCompanyDetails();
            WorkshopAddress = string.Empty.AddCsvItem(company.AddressLine1).AddCsvItem(company.AddressLine2).AddCsvItem(company.AddressLine3)
                .AddCsvItem(company.AddressLine4).AddCsvItem(company.Postcode).AddCsvItem(company.Country).TrimEnd(',', ' ');
            WorkshopGeoCodingApiResult = Located(GeocodingAPI.GetLocation(Uri.EscapeDataString(WorkshopAddress)));

            var wifi = GeolocationAPI.GetLocation(WifiAccessPoint.Scan());
            OptimoGeoLocationApiResult = Located(wifi == null ? null : new GeoLocation { Lat = wifi.Location.Lat, Lng = wifi.Location.Lng, Accuracy = wifi.Accuracy });
            OptimoLocationSource = OptimoLocationSources.Optimo;
        }

        /// <summary>Stores the position of the chosen source as the Optimo location, with the map it is shown on.</summary>
        public void SaveOptimoLocationInfo(OptimoLocationSources locationSource, bool userConfirmed, MapInfo mapInfo)
        {
            var location = locationSource == OptimoLocationSources.Optimo ? OptimoGeoLocationApiResult
                : locationSource == OptimoLocationSources.WorkshopAddress ? WorkshopGeoCodingApiResult
                : new GeoLocation { Lat = OptimoLat, Lng = OptimoLng };
            _gnssSettingsDataProvider.SetOptimoLocationInfo(location, locationSource, userConfirmed, mapInfo);
        }

        public void SaveOptimoLocationInfo(bool userConfirmed, GnssSettings gnssSettings)
        {
            _gnssSettingsDataProvider.SetOptimoLocationInfo(userConfirmed, gnssSettings);
        }

        /// <summary>Drops the user's confirmation, so the test page sets the Optimo location up again.</summary>
        public void InvokeOptimoSetup()
        {
            SaveOptimoLocationInfo(false, GetGnssSettings());
        }

        private static GeoLocation Located(GeoLocation found)
        {
            return new GeoLocation
            {
                CoordSyncDirection = GeoCoordSyncDirection.DDtoDMS,
                Lat = found?.Lat ?? 0,
                Lng = found?.Lng ?? 0,
                Accuracy = found?.Accuracy ?? 0
            };
        }
    }
}
