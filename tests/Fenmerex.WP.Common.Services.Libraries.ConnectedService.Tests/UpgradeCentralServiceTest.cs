using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Newtonsoft.Json.Linq;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService.Tests
{
    [TestFixture]
    public class UpgradeCentralServiceTest
    {
        /// <summary>The token normally comes from the local database; the rest of the call is the service's own.</summary>
        private class LocalUpgradeCentralService : UpgradeCentralService
        {
            protected override Task<string> GetToken() => Task.FromResult("test-token");
        }

        [Test]
        public void VUActivityIsPostedToTheManifestEndpoint()
        {
            var port = FreePort();
            var manifest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "api_manifest.xml");
            var endpoints = new StringBuilder();
            foreach (var name in new[] { "register", "token", "vuUpgrade", "vupInfo", "vupInfoPayload", "vup", "updateActivity", "dsrcUpgrade", "dsrcPostback", "dsrcConfigs", "dsrcData", "dsrcConfigPostback" })
            {
                endpoints.Append($"<{name}>http://127.0.0.1:{port}/api/{name}</{name}>");
            }

            File.WriteAllText(manifest, $"<api_manifest><debug><endpoints>{endpoints}</endpoints></debug></api_manifest>");
            using (var listener = new HttpListener())
            {
                listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
                listener.Start();
                try
                {
                    var service = new LocalUpgradeCentralService();
                    var request = new Smart2VUActivityRequest { ECUSerialNumber = "123456", HardwareId = "HW", VUPId = "VUP-1", ActionType = 2, ActionDate = "2026-01-02 03:04:05" };

                    var received = Answer(listener, 200, string.Empty);
                    service.VUActivityAsync(request).Wait(10000);
                    var (path, authorization, body) = received.Result;
                    Assert.AreEqual("/api/updateActivity", path);
                    Assert.AreEqual("Bearer test-token", authorization);
                    var json = JObject.Parse(body);
                    Assert.AreEqual("123456", (string)json["ECUSerialNumber"]);
                    Assert.AreEqual(2, (int)json["ActionType"]);

                    // A refusal reaches the caller as a SyleliaException carrying the server's message.
                    received = Answer(listener, 400, "{\"Errors\":{\"Messages\":[\"VU not found.\"]}}");
                    var ex = Assert.Throws<AggregateException>(() => service.VUActivityAsync(request).Wait(10000));
                    Assert.IsInstanceOf<SyleliaException>(ex.InnerException);
                    StringAssert.Contains("VU not found.", ex.InnerException.Message);
                }
                finally
                {
                    listener.Stop();
                    File.Delete(manifest);
                }
            }
        }

        private static Task<(string, string, string)> Answer(HttpListener listener, int status, string reply)
        {
            return Task.Run(() =>
            {
                var context = listener.GetContext();
                string body;
                using (var reader = new StreamReader(context.Request.InputStream, Encoding.UTF8))
                {
                    body = reader.ReadToEnd();
                }

                var bytes = Encoding.UTF8.GetBytes(reply);
                context.Response.StatusCode = status;
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
                return (context.Request.Url.AbsolutePath, context.Request.Headers["Authorization"], body);
            });
        }

        private static int FreePort()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }
    }
}
