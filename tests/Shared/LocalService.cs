using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;

namespace Fenmerex.WP.Tests.Shared
{
    /// <summary>
    /// The cloud services (Upgrade Central) on this machine: an HttpListener, and the shipped api_manifest.xml beside
    /// the test with its endpoints moved to the listener's port while the service runs.
    /// </summary>
    public sealed class LocalService : IDisposable
    {
        private static readonly string Manifest = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "api_manifest.xml");
        private readonly HttpListener listener = new HttpListener();
        private readonly string shipped = File.ReadAllText(Manifest);

        public LocalService()
        {
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            var port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            File.WriteAllText(Manifest, shipped.Replace("http://localhost/", $"http://127.0.0.1:{port}/"));
            listener.Prefixes.Add($"http://127.0.0.1:{port}/api/");
            listener.Start();
        }

        /// <summary>Answers the next request with the status and body given; yields the request's path, authorization and body.</summary>
        public Task<(string Path, string Authorization, string Body)> Answer(int status, string reply)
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

        public void Dispose()
        {
            listener.Stop();
            File.WriteAllText(Manifest, shipped);
        }
    }
}
