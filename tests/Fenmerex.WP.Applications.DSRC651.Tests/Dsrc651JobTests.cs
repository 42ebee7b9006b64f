/*
 * Exercises the RSE651 web-service provider against a one-shot HttpListener on a free loopback
 * port, with its settings read from a SqlStandIn. It also decrypts an RTM transaction through a
 * workshop-card double. Serve picks the port, starts the listener, answers one request on a
 * background task and returns a provider whose settings point at that port. The RTM test forces a
 * non-UTC time zone to check the decrypted timestamp is still accepted.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.DSRC651.Tests
{
    [TestFixture]
    public class Dsrc651JobTests
    {
        // SQL Server under the settings provider: the DSRC settings row points the web service at this machine.
        internal static DsrcRSE651DataProvider SettingsOnSql(int port)
        {
            var settings = SqlStandIn.Of<DsrcRSE651DataProvider>(out var sql);
            sql.Tables["usp_DsrcSettings_Select"] = p => SqlStandIn.Table(new[] { "DsrcServerUrl", "DsrcServerPort", "WebServiceUrl", "WebServicePort" },
                new object[] { "127.0.0.1", 0, "127.0.0.1", port });
            return settings;
        }

        /// <summary>
        /// Always reports a card inserted and decrypts any RTM to a fixed 60-byte record.
        /// </summary>
        private sealed class Card : IRSE651CardDataProvider
        {
            public void ResetComms() { }
            public void DeactivateCard() { }
            public bool IsCardInserted() => true;
            public byte[] DecryptRtmData(IRtmModel rtmModel)
            {
                var data = new byte[60];
                // The VRN is ASCII at the start of the record.
                Encoding.ASCII.GetBytes("AB12CDE").CopyTo(data, 0);
                // The RTM record's timestamp: seconds since 1970 (UTC), big-endian, at byte 49.
                var seconds = BitConverter.GetBytes((int)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds);
                // BitConverter yields little-endian bytes on the usual hosts, so the reverse makes
                // the value big-endian.
                Array.Reverse(seconds);
                // The four timestamp bytes fill bytes 49 to 52.
                seconds.CopyTo(data, 49);
                return data;
            }
        }

        // Serves one request on 127.0.0.1 with the given body and returns the provider pointed at it.
        private static DsrcRSE651WebServiceProvider Serve(string body, out Task served)
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            // The probe finds a free port and releases it so HttpListener can bind that port.
            probe.Stop();
            var listener = new HttpListener();
            // An HttpListener prefix must end with a slash.
            listener.Prefixes.Add("http://127.0.0.1:" + port + "/");
            listener.Start();
            // Exactly one request is answered; the listener then closes, so a second call would
            // get no answer.
            served = Task.Run(() =>
            {
                var context = listener.GetContext();
                var bytes = Encoding.UTF8.GetBytes(body);
                context.Response.ContentLength64 = bytes.Length;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                listener.Close();
            });
            return new DsrcRSE651WebServiceProvider(SettingsOnSql(port));
        }

        [Test]
        public void ReachesTheRse651WebService()
        {
            var provider = Serve("OK", out var served);
            // The call must complete without throwing against the "OK" body.
            Assert.DoesNotThrow(() => provider.WebServiceOnline());
            // Waits up to 5 s for the served request so the listener is closed before the test
            // ends.
            served.Wait(5000);
        }

        [Test]
        public void EchoTestReadsTheLatestEchoResult()
        {
            var provider = Serve("{\"StreamId\":3,\"EchoSent\":10,\"EchoReceived\":9}", out var served);
            // The JSON body becomes the echo result, so EchoSent 10 and EchoReceived 9 come back
            // as sent.
            var echo = provider.GetLatestEchoTest();
            served.Wait(5000);
            Assert.AreEqual(10, echo.EchoSent);
            Assert.AreEqual(9, echo.EchoReceived);
        }

        [Test]
        public void RtmTransactionIsDecryptedThroughTheWorkshopCardAndItsTimeAcceptedOutsideUtc()
        {
            var rtm = new RtmModel { StreamId = 1, EncryptedTachographPayload = "00", DsrcSecurityData = "00", DsrcTransactionTime = DateTime.Now };
            var zone = Environment.GetEnvironmentVariable("TZ");
            Environment.SetEnvironmentVariable("TZ", "Europe/Berlin"); // the workshop's zone, seen failing
            // TimeZoneInfo caches the local zone, so clearing it makes the new TZ take effect.
            TimeZoneInfo.ClearCachedData();
            try
            {
                var decrypted = new ValidateRtmData(new Card()).ProcessRtmTransaction(rtm);
                Assert.AreEqual("AB12CDE", decrypted.Vrn);
                // The timestamp comes from UtcNow, so it must be accepted while the local zone is
                // not UTC.
                Assert.IsTrue(decrypted.TimestampOk);
            }
            finally
            {
                Environment.SetEnvironmentVariable("TZ", zone);
                // Clearing again drops the Berlin zone from the cache for later tests.
                TimeZoneInfo.ClearCachedData();
            }
        }
    }
}
