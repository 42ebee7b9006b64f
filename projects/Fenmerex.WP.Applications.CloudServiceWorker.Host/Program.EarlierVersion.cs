/*
 * Runs a single-instance background loop that checks every ten seconds whether the device is
 * registered and its cloud data is current. If the data is out of date and a network is up, it
 * runs the asynchronous update and waits for it to finish. The checks run in order: registration,
 * freshness, then network, and each failed check skips to the next cycle. Exceptions are traced
 * and the loop continues.
 */
using Fenmerex.WP.Common.Services.Libraries.ConnectedService;
using System.Diagnostics;
using System.Net.NetworkInformation;

namespace Fenmerex.WP.Applications.CloudServiceWorker.Host;

internal class Program
{
    private static readonly string mutexName = "OPTIMO_CLOUD_SERVICE_WORKER";
    private static Mutex mutex;
    private static void Main()
    {
        Trace.Listeners.Add(new ConsoleTraceListener());

        // If another process already created the named mutex, opening it succeeds and this process
        // exits.
        if (Mutex.TryOpenExisting(mutexName, out mutex))
        {
            Trace.WriteLine("A background worker is already running, mutex already opened!");
            return;
        }

        using (mutex = new Mutex(true, mutexName))
        {
            while (true)
            {
                // Ten one-second sleeps pause every cycle, including the first, and each continue
                // returns here.
                for (byte i = 10; i > 0; i--)
                {
                    Thread.Sleep(1000);
                }

                try
                {
                    if (!AuthenticationService.IsRegistered)
                    {
                        Trace.WriteLine("Optimo not registered yet!");

                        continue;
                    }

                    Trace.WriteLine("Checking if cloud information is outdated");

                    AuthenticationService authenticationService = new();

                    if (authenticationService.IsUpToDate)
                    {
                        Trace.WriteLine("Information up to date!");

                        continue;
                    }

                    if (!CheckNetwork())
                    {
                        Trace.WriteLine("Waiting for network!");

                        continue;
                    }

                    // Wait blocks the synchronous Main until the update finishes, and a failed
                    // update surfaces in the catch below.
                    Task<bool> check = Task.Run(async () => await authenticationService.UpdateOptimoData());
                    check.Wait();

                    if (check.Exception != null)
                    {
                        throw check.Exception;
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                }
            }
        }
    }

    private static bool CheckNetwork()
    {
        bool isNetworkAvailable = false;

        NetworkInterface[] networkInterfaces = System.Net.NetworkInformation.NetworkInterface.GetAllNetworkInterfaces();

        foreach (NetworkInterface networkInterface in networkInterfaces)
        {
            // Only an Ethernet or Wi-Fi interface that is up counts, and the first match ends the
            // search.
            if ((networkInterface.NetworkInterfaceType == NetworkInterfaceType.Ethernet ||
                networkInterface.NetworkInterfaceType == NetworkInterfaceType.Wireless80211) &&
                networkInterface.OperationalStatus == OperationalStatus.Up)
            {
                isNetworkAvailable = true;
                break;
            }
        }

        return isNetworkAvailable;
    }
}
