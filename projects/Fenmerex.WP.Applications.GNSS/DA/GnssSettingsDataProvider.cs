/*
 * Reads and writes the Optimo location settings through the stored procedures
 * usp_GnssSettings_Select and usp_GnssSettings_Update, using the data-access calls of
 * DataProviderBase. The four-argument SetOptimoLocationInfo is the only writer. The two-argument
 * overload and TriggerOptimoLocationUpdate each rebuild a GeoLocation and a MapInfo from a
 * GnssSettings object and pass them to it. The map bounds written with a location come either from
 * the MapInfo as given or, when the map is offline, from fixed offsets around the location itself.
 * Failures inside the guarded data-access blocks reach callers only as a SyleliaException with the
 * stored-procedure error code.
 */
#region Using Directives

using System;
using System.Data;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps.Data.GeocodingAPIData;
using Fenmerex.WP.Applications.GNSS.BL; 
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider; 
using Fenmerex.WP.Applications.GNSS.Services.GoogleMaps;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using System.Globalization;
using System.Diagnostics;

#endregion Using Directives

namespace Fenmerex.WP.Applications.GNSS.DA
{
    public class GnssSettingsDataProvider : DataProviderBase
    {
        #region Constructors

        /// <summary>
        /// Both names go unchanged to DataProviderBase. This class keeps no fields of its own, so
        /// each method works only from its arguments and the database.
        /// </summary>
        public GnssSettingsDataProvider(string serverName, string databaseName)
            : base(serverName, databaseName)
        {
        }

        #endregion Constructors

        #region Public Methods

        /// <summary>
        /// Updates the DB with Optimo location where the DB SP takes decimal lat and longitude.
        /// </summary>
        public Int32 SetOptimoLocationInfo(
            GeoLocation location,
            OptimoLocationSources locationSource,
            Boolean userConfirmed,
            MapInfo mapInfo)
        {
            // This is returned only when Execute succeeds. On any failure inside the try, the
            // method throws instead.
            Int32 numberOfRowsAffected = 0;

            // Both branches below overwrite all four bounds, so these zero defaults are never
            // written to the database.
            Decimal latLngBoundsSWLat = 0;
            Decimal latLngBoundsSWLng = 0;
            Decimal latLngBoundsNELat = 0;
            Decimal latLngBoundsNELng = 0;
            
            // If online then get map bounds from various API calls BL layer
            if (!mapInfo.Offline)
            {
                // Online bounds are taken as given. LatLngBounds, SW and NE must be non-null; a
                // null here throws before the try below, so it is not turned into a
                // SyleliaException.
                latLngBoundsSWLat = mapInfo.LatLngBounds.SW.Lat;
                latLngBoundsSWLng = mapInfo.LatLngBounds.SW.Lng;
                latLngBoundsNELat = mapInfo.LatLngBounds.NE.Lat;
                latLngBoundsNELng = mapInfo.LatLngBounds.NE.Lng;
            }
            else //else work the map bounds from some pre-configured offsets, and use those.
            {
                // Offline bounds form a box around the location. With Lat 51.5 and SW and NE
                // latitude offsets of 0.02, SW lat is 51.48 and NE lat is 51.52, and longitudes
                // work the same way. This branch reads the location and calls the offset getters
                // before the try, so a null location or a failing getter is not turned into a
                // SyleliaException.
                latLngBoundsSWLat = location.Lat - mapInfo.GetOfflineSWLatOffset();
                latLngBoundsSWLng = location.Lng - mapInfo.GetOfflineSWLngOffset();
                latLngBoundsNELat = location.Lat + mapInfo.GetOfflineNELatOffset();
                latLngBoundsNELng = location.Lng + mapInfo.GetOfflineNELngOffset();

                // Output trace to say that offline version of map used.
                Trace.WriteLine(this.GetType().Name + ".SetOptimoLocationInfo()... OFFLINE");
                Trace.WriteLine("Offline map bounds for OPTIMO location: lat=" + location.Lat + " lng=" + location.Lng);
                Trace.WriteLine("LatLngBoundSWLat=" + latLngBoundsSWLat);
                Trace.WriteLine("LatLngBoundSWLng=" + latLngBoundsSWLng);
                Trace.WriteLine("LatLngBoundNELat=" + latLngBoundsNELat);
                Trace.WriteLine("LatLngBoundNELng=" + latLngBoundsNELng);
            }

            // Everything in this block is wrapped, including the read of location on the online
            // path. Any exception becomes a SyleliaException with GnssExceptionStoredProcError,
            // and the original exception is not passed on. Accuracy is a decimal sent as
            // SqlDbType.Int, and the source enum is sent as its Int32 value. This matches how
            // GetOptimoLocationInfo reads them back with ToInt32.
            try
            {
                // Parameters
                List<SyleliaSqlParameter> parameters = new List<SyleliaSqlParameter>
                {
                    new SyleliaSqlParameter("@optimoLat", SqlDbType.Decimal, location.Lat, ParameterDirection.Input),
                    new SyleliaSqlParameter("@optimoLng", SqlDbType.Decimal, location.Lng, ParameterDirection.Input),
                    new SyleliaSqlParameter("@optimoAccuracy", SqlDbType.Int, location.Accuracy, ParameterDirection.Input),
                    new SyleliaSqlParameter("@optimoLocationSource", SqlDbType.Int, (Int32)locationSource, ParameterDirection.Input),
                    new SyleliaSqlParameter("@optimoLocationConfirmedByUser", SqlDbType.Bit, userConfirmed, ParameterDirection.Input),
                    new SyleliaSqlParameter("@MapBoundsSwLat", SqlDbType.Decimal, latLngBoundsSWLat, ParameterDirection.Input),
                    new SyleliaSqlParameter("@MapBoundsSwLng", SqlDbType.Decimal, latLngBoundsSWLng, ParameterDirection.Input),
                    new SyleliaSqlParameter("@MapBoundsNeLat", SqlDbType.Decimal, latLngBoundsNELat, ParameterDirection.Input),
                    new SyleliaSqlParameter("@MapBoundsNeLng", SqlDbType.Decimal, latLngBoundsNELng, ParameterDirection.Input)
                };

                // The result of Execute is handed straight back to the caller as the row count.
                numberOfRowsAffected = Execute("usp_GnssSettings_Update", parameters);
            }
            catch (Exception)
            {
                throw new SyleliaException(Common.XCut.Enum.EnumErrorCode.GnssExceptionStoredProcError);
            }
            return numberOfRowsAffected;
        }

        /// <summary>
        /// Writes a GnssSettings back with a chosen user-confirmed flag and discards the row count
        /// from the main overload. The stored bounds are kept only when the new MapInfo is not
        /// offline. Otherwise the main overload replaces them with offset-based bounds.
        /// </summary>
        public void SetOptimoLocationInfo(
            Boolean userConfirmed,
            GnssSettings currentGnssSettings)
        {
            // GeoLocation starts in DMStoDD mode, so setting Lat and Lng here only stores them and
            // leaves the degree, minute and second fields at zero. OptimoAccuracy is an integer
            // widened to decimal.
            GeoLocation location = new GeoLocation()
            {
                Accuracy = (Decimal)currentGnssSettings.OptimoAccuracy,
                Lat = currentGnssSettings.OptimoLat,
                Lng = currentGnssSettings.OptimoLng
            };

            MapInfo mapInfo = new MapInfo
            {
                LatLngBounds = new GeoLocationBounds()
                {
                    SW = new Services.GoogleMaps.Data.GeolocationAPIData.Location()
                    {
                        Lat = currentGnssSettings.MapBoundsSwLat,
                        Lng = currentGnssSettings.MapBoundsSwLng
                    },
                    NE = new Services.GoogleMaps.Data.GeolocationAPIData.Location()
                    {
                        Lat = currentGnssSettings.MapBoundsNeLat,
                        Lng = currentGnssSettings.MapBoundsNeLng
                    }
                }
            };

            // Any integer casts to the enum, so the stored source value reaches the database
            // unchanged.
            SetOptimoLocationInfo(location, (OptimoLocationSources)currentGnssSettings.OptimoLocationSource, userConfirmed, mapInfo);
        }

        /// <summary>
        /// Maps the first row of usp_GnssSettings_Select onto a GnssSettings. With no rows it
        /// returns a new GnssSettings with nothing taken from the database, so a missing row still
        /// gives a non-null result.
        /// </summary>
        public GnssSettings GetOptimoLocationInfo()
        {
            GnssSettings currentGnssSettings = new GnssSettings();
            try
            {
                // Any parameters
                List<SyleliaSqlParameter> parameters = null;

                // The procedure takes no parameters, and null is passed in their place.
                DataTable dataTable = GetData("usp_GnssSettings_Select", parameters);

                if (dataTable.Rows.Count > 0)
                {
                    DataRow row = dataTable.Rows[0];

                    // Conversions use the invariant culture. A DBNull in any column makes Convert
                    // throw InvalidCastException, which the catch turns into the stored-procedure
                    // SyleliaException.
                    currentGnssSettings.OptimoLat = Convert.ToDecimal(row["OptimoLat"], CultureInfo.InvariantCulture);
                    currentGnssSettings.OptimoLng = Convert.ToDecimal(row["OptimoLng"], CultureInfo.InvariantCulture);
                    currentGnssSettings.OptimoAccuracy = Convert.ToInt32(row["OptimoAccuracy"], CultureInfo.InvariantCulture);
                    currentGnssSettings.OptimoLocationSource = Convert.ToInt32(row["OptimoLocationSource"], CultureInfo.InvariantCulture);
                    currentGnssSettings.OptimoLocationConfirmedByUser = Convert.ToBoolean(row["OptimoLocationConfirmedByUser"], CultureInfo.InvariantCulture);
                    currentGnssSettings.MapBoundsSwLat = Convert.ToDecimal(row["MapBoundsSwLat"], CultureInfo.InvariantCulture);
                    currentGnssSettings.MapBoundsSwLng = Convert.ToDecimal(row["MapBoundsSwLng"], CultureInfo.InvariantCulture);
                    currentGnssSettings.MapBoundsNeLat = Convert.ToDecimal(row["MapBoundsNeLat"], CultureInfo.InvariantCulture);
                    currentGnssSettings.MapBoundsNeLng = Convert.ToDecimal(row["MapBoundsNeLng"], CultureInfo.InvariantCulture);
                }
            }
            catch (Exception)
            {
                throw new SyleliaException(Common.XCut.Enum.EnumErrorCode.GnssExceptionStoredProcError);
            }
            return currentGnssSettings;
        }

        /// <summary>
        /// Saves the given settings again with userConfirmed forced to false. It differs from the
        /// two-argument SetOptimoLocationInfo only in fixing that flag and setting Center to null
        /// explicitly, and it also discards the row count.
        /// </summary>
        public void TriggerOptimoLocationUpdate(GnssSettings gnssSettingsData)
        {
            GeoLocation location = new GeoLocation()
            {
                Lat = gnssSettingsData.OptimoLat,
                Lng = gnssSettingsData.OptimoLng,
                Accuracy = (Decimal)gnssSettingsData.OptimoAccuracy
            };

            OptimoLocationSources locationSource = (OptimoLocationSources)gnssSettingsData.OptimoLocationSource;

            MapInfo mapInfo = new MapInfo
            {
                Center = null,
                LatLngBounds = new GeoLocationBounds()
                {
                    SW = new Services.GoogleMaps.Data.GeolocationAPIData.Location()
                    {
                        Lat = gnssSettingsData.MapBoundsSwLat,
                        Lng = gnssSettingsData.MapBoundsSwLng
                    },
                    NE = new Services.GoogleMaps.Data.GeolocationAPIData.Location()
                    {
                        Lat = gnssSettingsData.MapBoundsNeLat,
                        Lng = gnssSettingsData.MapBoundsNeLng
                    }
                }
            };

            Boolean userConfirmed = false;

            SetOptimoLocationInfo(location, locationSource, userConfirmed, mapInfo);
        }
        #endregion Public Methods
    }
}
