using System;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Tests.Shared;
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
            /// <summary>
            /// A fixed token makes the expected authorization header known in advance.
            /// </summary>
            protected override Task<string> GetToken() => Task.FromResult("test-token");
        }

        [Test]
        public void VUActivityIsPostedToTheManifestEndpoint()
        {
            using (var upgradeCentral = new LocalService())
            {
                var service = new LocalUpgradeCentralService();
                var request = new Smart2VUActivityRequest { ECUSerialNumber = "123456", HardwareId = "HW", VUPId = "VUP-1", ActionType = 2, ActionDate = "2026-01-02 03:04:05" };

                var received = upgradeCentral.Answer(200, string.Empty);
                // Wait gives up after ten seconds; the recorded request is read afterwards.
                service.VUActivityAsync(request).Wait(10000);
                var (path, authorization, body) = received.Result;
                Assert.AreEqual("/api/updateActivity", path);
                Assert.AreEqual("Bearer test-token", authorization);
                var json = JObject.Parse(body);
                Assert.AreEqual("123456", (string)json["ECUSerialNumber"]);
                // ActionType is sent as a JSON number, not text.
                Assert.AreEqual(2, (int)json["ActionType"]);

                // A refusal reaches the caller as a SyleliaException carrying the server's message.
                received = upgradeCentral.Answer(400, "{\"Errors\":{\"Messages\":[\"VU not found.\"]}}");
                // Wait wraps the task's failure in an AggregateException, so the service's own
                // exception is its inner exception.
                var ex = Assert.Throws<AggregateException>(() => service.VUActivityAsync(request).Wait(10000));
                Assert.IsInstanceOf<SyleliaException>(ex.InnerException);
                StringAssert.Contains("VU not found.", ex.InnerException.Message);
            }
        }
    }
}
