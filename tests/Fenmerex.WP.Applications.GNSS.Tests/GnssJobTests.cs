/*
 * Runs the GNSS model against SQL providers whose query methods are overridden, against a
 * tachograph location record held by the box, and against a local HTTP listener answering the
 * geocoding and geolocation calls. Model() wires the allocation manager, the IoC resolver and the
 * selected tachograph before building GnssModel, so every test calls it before anything resolves
 * through IoC. GnssSettingsOnSql answers the settings select with one fixed row and records each
 * update's parameters, which the tests read from the end of Updates. StartTests boots the real
 * host and expects the GNSS wizard.
 */
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Runtime.Serialization;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using Fenmerex.WP.Applications.GNSS.BL;
using Fenmerex.WP.Applications.GNSS.DA;
using Fenmerex.WP.Applications.GNSS.PL.WizardDefinitions;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.ComPort;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Frameworks.ApplicationFramework.Libraries.Host;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Double = Fenmerex.WP.Tests.Shared.Double;
using IoC = Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions.IoC;

namespace Fenmerex.WP.Applications.GNSS.Tests
{
    /// <summary>The GNSS jobs through GnssModel and the providers the host gives it, down to SQL, the box and the services.</summary>
    [TestFixture]
    public partial class GnssJobTests
    {
        /// <summary>
        /// Builds a one-row table with the columns in the order given; Columns.Add(name) gives each
        /// column DataColumn's default type, string, so every value is held as text.
        /// </summary>
        private static DataTable Row(params (string Column, object Value)[] cells)
        {
            var table = new DataTable();
            foreach (var cell in cells) table.Columns.Add(cell.Column);
            table.Rows.Add(cells.Select(c => c.Value).ToArray());
            return table;
        }

        /// <summary>SQL Server under GnssSettingsDataProvider: the stored row (Optimo at 51.5,-0.1 on a map 0.012 degrees high); updates recorded.</summary>
        private sealed class GnssSettingsOnSql : GnssSettingsDataProvider
        {
            /// <summary>
            /// One dictionary per usp_GnssSettings_Update call, mapping parameter name to value, in
            /// call order.
            /// </summary>
            public readonly List<Dictionary<string, object>> Updates = new List<Dictionary<string, object>>();

            public GnssSettingsOnSql() : base("server", "db") { }

            /// <summary>
            /// Every settings read returns this same row, whatever was saved before.
            /// </summary>
            protected override DataTable GetData(string procedure, List<SyleliaSqlParameter> parameters = null)
            {
                // Any other procedure name fails the test at once.
                Assert.AreEqual("usp_GnssSettings_Select", procedure);
                return Row(("OptimoLat", 51.5M), ("OptimoLng", -0.1M), ("OptimoAccuracy", 20), ("OptimoLocationSource", 0), ("OptimoLocationConfirmedByUser", true),
                    ("MapBoundsSwLat", 51.494M), ("MapBoundsSwLng", -0.11M), ("MapBoundsNeLat", 51.506M), ("MapBoundsNeLng", -0.09M));
            }

            protected override int Execute(string procedure, List<SyleliaSqlParameter> parameters)
            {
                Assert.AreEqual("usp_GnssSettings_Update", procedure);
                // Values are kept as given, so the assertions compare decimals, ints and bools
                // rather than text.
                Updates.Add(parameters.ToDictionary(p => p.SqlParameter.ParameterName, p => p.SqlParameter.Value));
                // Reports one row affected.
                return 1;
            }
        }

        /// <summary>SQL Server under the workshop's CompanyDetailsDataProvider.</summary>
        private sealed class CompanyOnSql : CompanyDetailsDataProvider
        {
            public CompanyOnSql() : base("server", "db") { }

            protected override DataTable GetData(string procedure, List<SyleliaSqlParameter> parameters = null)
            {
                // Every procedure gets this company; the empty address lines show that the
                // workshop address skips them.
                return Row(("CompanyName", "Workshop"), ("AddressLine1", "1 High Street"), ("AddressLine2", ""), ("AddressLine3", "London"), ("AddressLine4", ""),
                    ("TelephoneNumber", ""), ("Postcode", "SW1A 1AA"), ("FaxNumber", ""), ("EMailAddress", ""), ("Country", "United Kingdom"));
            }
        }

        /// <summary>The model as the wizard gets it, over an SE5000 Connekt (picked on the tacho page) on the interface box.</summary>
        private static GnssModel Model(GnssSettingsOnSql sql, out TachoOnTheBox box)
        {
            // box is an out parameter and cannot be captured by the lambda below, hence the local
            // theBox.
            var theBox = box = new TachoOnTheBox();
            var manager = Double.Of<IAllocationManager>(out Double allocation);
            allocation.Returns["RequestComPort"] = a => theBox;
            // MessageTimings as registered, without running its constructor: no key is made here.
            IoC.GetInstance = (type, key) => type == typeof(MessageTimings) ? FormatterServices.GetUninitializedObject(type) : manager;
            var tachos = new TachoDataProvider("server", "db");
            // The row describes a digital unit with TachoId 14; Version is set after construction,
            // and the type is then handed to SetTachoTypeInDB before the model is built.
            var tacho = new TachoType(Row(("TachoNameId", "SE5000_Connekt"), ("TachoId", 14), ("EnumName", "SyleliaSE5000_Connekt"), ("TachoTypeImageFilePath", ""),
                ("IsDigital", "True"), ("IsAnalogue", "False"), ("IsRadioStyle", "False"), ("HasDilSwitches", "False"), ("KFactorMin", 0), ("KFactorMax", 0),
                ("LFactorMin", 0), ("LFactorMax", 0), ("WFactorMin", 0), ("WFactorMax", 0)).Rows[0]) { Version = "7.6" };
            tachos.SetTachoTypeInDB(tacho);
            return new GnssModel(sql, new CompanyOnSql(), tachos, Double.Of<IKLineFingerprint>(out _));
        }

        [Test]
        public void TachoPosition_IsReadOverTheKLineAndRatedAgainstTheStoredOptimoLocation()
        {
            var model = Model(new GnssSettingsOnSql(), out var box);
            // RDI 0xFDB1: longitude, latitude (1e-7 degree + 210), HDOP, speed, big-endian
            var raw = new[] { -0.1M, 51.503M }.SelectMany(d => System.BitConverter.GetBytes((uint)((d + 210) * 10000000)).Reverse()).Concat(new byte[] { 0, 12, 0, 0 });
            // Code page 28591 maps each byte to the character of the same value, so the record
            // string carries the raw bytes unchanged.
            box.Records[0xFDB1] = Encoding.GetEncoding(28591).GetString(raw.ToArray());
            // -1 is not a rating the test expects, so a LocationsCompared event that never fires
            // fails the final assertion.
            var rating = -1;
            model.LocationsCompared += (sender, e) => rating = e.Rating;

            model.GetTachoLocation();

            Assert.AreEqual(51.503M, model.TachoLat);
            Assert.AreEqual(-0.1M, model.TachoLng);
            Assert.AreEqual(12M, model.TachoAccuracy);
            // Worked: the longitudes are equal, so the whole gap of 51.503 − 51.5 = 0.003 degrees
            // lies north, and the map's height is 51.506 − 51.494 = 0.012 degrees, four times that
            // gap.
            Assert.AreEqual(50, rating); // a quarter of the map's height (333 m) north of the Optimo location
        }

        [Test]
        public void WorkshopAndOptimoLocations_ComeFromTheAddressAndTheWifiAccessPoints()
        {
            var model = Model(new GnssSettingsOnSql(), out _);
            // Each request is recorded as its raw URL, a space, then its body, in arrival order.
            var requests = new List<string>();
            using (var google = new HttpListener())
            {
                google.Prefixes.Add("http://127.0.0.1:18095/");
                google.Start();
                // The listener serves exactly two replies in this order, geocode first and
                // geolocate second, so the model's requests must come in that order; fewer than
                // two leaves served unfinished and the wait fails.
                var served = Task.Run(() =>
                {
                    foreach (var reply in new[] { "{\"status\":\"OK\",\"results\":[{\"geometry\":{\"location\":{\"lat\":51.5,\"lng\":-0.12}}}]}",
                                                  "{\"location\":{\"lat\":51.51,\"lng\":-0.13},\"accuracy\":40.0}" })
                    {
                        var context = google.GetContext();
                        requests.Add(context.Request.RawUrl + " " + new StreamReader(context.Request.InputStream).ReadToEnd());
                        var bytes = Encoding.UTF8.GetBytes(reply);
                        context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                        context.Response.Close();
                    }
                });

                // This one call makes both requests; the listener is stopped only after served has
                // finished or timed out.
                model.GetOptimoLocationInformationFromGoogleApIs();
                Assert.IsTrue(served.Wait(5000));
            }

            // The workshop address joins the non-empty company lines with ", ", leaving out the
            // empty AddressLine2 and AddressLine4, and the geocode query carries the same text
            // URL-encoded.
            Assert.AreEqual("1 High Street, London, SW1A 1AA, United Kingdom", model.WorkshopAddress);
            Assert.AreEqual("/maps/api/geocode/json?address=1%20High%20Street%2C%20London%2C%20SW1A%201AA%2C%20United%20Kingdom&sensor=false&key= ", requests[0]);
            // Only the start of the geolocate body is checked: considerIp false, then the
            // wifiAccessPoints list.
            StringAssert.StartsWith("/geolocation/v1/geolocate?key= {\"considerIp\":\"false\",\"wifiAccessPoints\":[", requests[1]);
            Assert.AreEqual(new[] { 51.5M, -0.12M }, new[] { model.WorkshopGeoCodingApiResult.Lat, model.WorkshopGeoCodingApiResult.Lng });
            Assert.AreEqual(new[] { 51.51M, -0.13M, 40M }, new[] { model.OptimoGeoLocationApiResult.Lat, model.OptimoGeoLocationApiResult.Lng, model.OptimoGeoLocationApiResult.Accuracy });
            // as the GNSS data file writes it: a west longitude keeps its sign
            Assert.AreEqual("-0\u00B07.800", model.OptimoGeoLocationApiResult.LngDegMinTenthMin);
            Assert.AreEqual(OptimoLocationSources.Optimo, model.OptimoLocationSource);
        }

        [Test]
        public void GnssSettings_AreReadAndAManualLocationIsStoredWithAnOfflineMapAroundIt()
        {
            var sql = new GnssSettingsOnSql();
            var model = Model(sql, out _);
            var stored = model.GetGnssSettings();
            // Each stored column comes back typed: decimals for the position and the bounds, ints
            // for the accuracy and the source, and a bool for the confirmation.
            Assert.AreEqual(new object[] { 51.5M, -0.1M, 20, 0, true, 51.494M, -0.11M, 51.506M, -0.09M }, new object[] { stored.OptimoLat, stored.OptimoLng,
                stored.OptimoAccuracy, stored.OptimoLocationSource, stored.OptimoLocationConfirmedByUser, stored.MapBoundsSwLat, stored.MapBoundsSwLng, stored.MapBoundsNeLat, stored.MapBoundsNeLng });

            model.OptimoLat = 52M;
            model.OptimoLng = -1M;
            // Worked: the offline map centred on 52, -1 is 0.012 degrees high (51.994 to 52.006)
            // and 0.0192 wide (-1.0096 to -0.9904), the width being 1920/1200 = 1.6 times the
            // height; ManualEntry is stored as 2.
            model.SaveOptimoLocationInfo(OptimoLocationSources.ManualEntry, true, new MapInfo { Offline = true, OptimoDeviceScreenDimensions = new Size(1920, 1200) });
            var saved = sql.Updates.Last();
            Assert.AreEqual(new object[] { 52M, -1M, 2, true, 51.994M, -1.0096M, 52.006M, -0.9904M }, new[] { "@optimoLat", "@optimoLng", "@optimoLocationSource",
                "@optimoLocationConfirmedByUser", "@MapBoundsSwLat", "@MapBoundsSwLng", "@MapBoundsNeLat", "@MapBoundsNeLng" }.Select(p => saved[p]));

            // setting the location up again keeps what is stored and drops the user's confirmation
            model.InvokeOptimoSetup();
            saved = sql.Updates.Last();
            Assert.AreEqual(new object[] { 51.5M, false, 51.494M, -0.09M }, new[] { "@optimoLat", "@optimoLocationConfirmedByUser", "@MapBoundsSwLat", "@MapBoundsNeLng" }.Select(p => saved[p]));
        }
    }

    /// <summary>The program's start through its own ApplicationBootstrapper code (HostStart).</summary>
    [TestFixture, Category("WindowsOnly")]
    public class StartTests
    {
        /// <summary>
        /// HostStart is given the host assembly's name and its registration method; the test runs
        /// in an STA apartment because WPF objects need one.
        /// </summary>
        [Test, Apartment(ApartmentState.STA)]
        public void StartsWithTheGnssWizard()
        {
            HostStart.AssertStartsWith<GnssWizardDefinition>("Fenmerex.WP.Applications.GNSS", "DoAppContainerRegistrations");
        }
    }
}
