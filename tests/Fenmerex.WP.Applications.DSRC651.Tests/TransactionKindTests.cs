using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Fenmerex.WP.Applications.DSRC651.Libraries.BL.Models;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataProviders;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Enums;
using NUnit.Framework;

namespace Fenmerex.WP.Applications.DSRC651.Tests
{
    /// <summary>
    /// An RTM transaction started as the transaction page starts it: the page sets the kind on the model
    /// (StartRtmTransaction: Installation, StartRtmTransactionExtended: PeriodicInspection) and its worker calls
    /// StartDsrcTransaction; the RSE651 web service, served on this machine, sees the transaction set up and polled.
    /// </summary>
    [TestFixture]
    public class TransactionKindTests
    {
        [TestCase(DsrcEnumerations.TransactionType.Installation, "/dsrcTransaction/")]
        [TestCase(DsrcEnumerations.TransactionType.PeriodicInspection, "/dsrcExtendedTransaction/")]
        public void RtmStartedFromThePageSetsUpAndPollsItsTransaction(DsrcEnumerations.TransactionType kind, string route)
        {
            // A plain HTTP server: the service's routes take POSTs with no body (HttpListener refuses those under Mono).
            var listener = new TcpListener(IPAddress.Loopback, 0);
            listener.Start();
            var web = new DsrcRSE651WebServiceProvider(Dsrc651JobTests.SettingsOnSql(((IPEndPoint)listener.LocalEndpoint).Port));
            var rtm = new DsrcRtmTransaction(web);
            var model = new DsrcRSE651Model(null, web, null, null, rtm, null, null) { TransactionSelected = kind };
            var requests = new List<string>();
            var served = Task.Run(() =>
            {
                // Answers until the first poll of the transaction, then stops the run as the page's timeout does.
                while (true)
                {
                    using (var client = listener.AcceptTcpClient())
                    using (var stream = client.GetStream())
                    using (var reader = new StreamReader(stream, Encoding.ASCII))
                    {
                        var request = string.Join(" ", reader.ReadLine().Split(' '), 0, 2);
                        while (reader.ReadLine() != string.Empty) { }
                        requests.Add(request);
                        if (request == "GET " + route) rtm.StopRtmTransaction();
                        // The set-ups answer OK; a poll, a record with no transaction in it yet.
                        var reply = Encoding.ASCII.GetBytes("HTTP/1.1 200 OK\r\nContent-Length: 2\r\nConnection: close\r\n\r\n" + (request.StartsWith("GET") ? "{}" : "OK"));
                        stream.Write(reply, 0, reply.Length);
                    }
                    if (requests[requests.Count - 1] == "GET " + route) return;
                }
            });

            var started = Task.Run(() => model.StartDsrcTransaction());

            Assert.IsTrue(served.Wait(10000), "no transaction polled");
            Assert.IsTrue(started.Wait(10000));
            listener.Stop();
            CollectionAssert.AreEqual(new[] { "POST " + route, "POST /beaconid/increment/", "POST /storage/", "GET " + route }, requests);
        }
    }
}
