/*
 * Checks the DSRC JSON message path in both directions. Ids from IdRepository feed the request
 * builder, and raw response text is classified and decoded by QMessageBuilderPort and
 * QMessageDeserialize. A second test fixes the JSON key used by the file cancel request.
 */
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.JsonModels;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Messages;
using Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Repositories;
using Newtonsoft.Json;
using NUnit.Framework;

namespace Fenmerex.WP.Common.Services.Libraries.DSRC622Comms.Tests
{
    [TestFixture]
    public class QMessageTest
    {
        [Test]
        public void RequestsAreBuiltAndAResponseIsRead()
        {
            var ids = new IdRepository();
            var builder = new QMessageBuilderUser();
            // Each GetNextId call gives one more than the last, so consecutive requests get
            // distinct ids.
            var id = ids.GetNextId();
            Assert.AreEqual(id + 1, ids.GetNextId());

            var ping = builder.GetPingRequest(id);
            // The request is the id wrapped under the Ping-Rq key, with a carriage return after
            // the closing brace.
            Assert.AreEqual("{\"Ping-Rq\":{\"id\":" + id + "}}\r", ping.JSONMessage);
            Assert.AreEqual(Enumerations.Enumerations.QMessageType.Request, ping.MessageType);
            StringAssert.Contains("\"dsrc.beacon_id\"", builder.SetParameterRequest(id, "dsrc.beacon_id", 5).JSONMessage);

            const string response = "{\"Ping-Rs\":{\"id\":42,\"data\":{\"version\":\"2.1.0\"}}}";
            // The port side gets only the raw text and must read the message type and the id 42
            // from it.
            var port = new QMessageBuilderPort { JsonMessage = response };
            Assert.IsTrue(port.IsValidFormat());
            Assert.AreEqual(Enumerations.Enumerations.QMessageType.Response, port.GetMessageType());
            Assert.AreEqual(42, port.GetMessageId());

            // The target model is picked by its type name passed as a string, and the result is
            // cast to PingRsRoot.
            var message = (PingRsRoot)new QMessageDeserialize().DeserializeJson(response, "PingRsRoot");
            Assert.AreEqual(42, message.Ping_Rs.Id);
            Assert.AreEqual("2.1.0", message.Ping_Rs.PingRsDataElement.Version);
        }

        /// <summary>The file cancel request is written and read under its own key, as the comms' JSON does.</summary>
        [Test]
        public void FileCancelRequestUsesItsOwnKey()
        {
            // The property is named FileGet_Rq, yet the key expected in both directions is
            // FileCancel-Rq, so the key comes from its JSON mapping and not the property name; in
            // the same way, sid maps to SessionId.
            var json = JsonConvert.SerializeObject(new FileCancelRqRoot { FileGet_Rq = new FileCancelRq { Id = 7 } });
            StringAssert.StartsWith("{\"FileCancel-Rq\":{\"id\":7", json);

            var read = JsonConvert.DeserializeObject<FileCancelRqRoot>("{\"FileCancel-Rq\":{\"id\":7,\"data\":{\"sid\":3}}}");
            Assert.AreEqual(3, read.FileGet_Rq.FileCancelRqDataElement.SessionId);
        }
    }
}
