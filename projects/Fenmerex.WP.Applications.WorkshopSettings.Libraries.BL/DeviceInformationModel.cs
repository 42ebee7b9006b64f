/*
 * Fills the injected IDeviceInformation object with values from a database provider, a comms
 * provider, the current network list and the versions of loaded assemblies, then returns that same
 * object. UpdateDeviceInformation calls the helpers in a fixed order, and the two version helpers
 * read the Country value it has already copied. Each version lookup scans the application folder,
 * loads its DLLs and culture satellite assemblies into the current AppDomain, and then reads the
 * version of one named assembly. A Country of "Belgium" replaces that version with a fixed string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Reflection;
using Microsoft.WindowsAPICodePack.Net;
using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class DeviceInformationModel : IDeviceInformationModel
    {
        /// <summary>
        /// Fixed version strings that are reported instead of the assembly version when Country is
        /// "Belgium".
        /// </summary>
        const string IXLADEX_RR_VERSION = "5.8.2000.0";
        const string IXLADEX_FD_VERSION = "5.8.2000.0";

        /// <summary>
        /// The first is the full-name prefix used to select this product's assemblies; the second
        /// is the simple name of the assembly whose version is reported.
        /// </summary>
        private const string FENMEREX_NAMESPACE = "Fenmerex.WP";
        private const string SOFTWARE_NAMESPACE = "Fenmerex.WP.Applications.Programmer.Libraries.BL";

        private readonly IDeviceInformationDatabaseDataProvider deviceInformationDatabaseDataProvider;
        private readonly IDeviceInformation deviceInformation;
        private readonly IDeviceInformationCommsDataProvider deviceInformationCommsDataProvider;

        public IDeviceInformation StoredDeviceInformation { get { return deviceInformation; } }

        public DeviceInformationModel(IDeviceInformationDatabaseDataProvider deviceInformationDatabaseDataProvider, IDeviceInformationCommsDataProvider deviceInformationCommsDataProvider, IDeviceInformation deviceInformation)
        {
            this.deviceInformationDatabaseDataProvider = deviceInformationDatabaseDataProvider;
            this.deviceInformation = deviceInformation;
            this.deviceInformationCommsDataProvider = deviceInformationCommsDataProvider;
        }

        /// <summary>
        /// Changes and returns the injected object rather than a copy, so anyone holding
        /// StoredDeviceInformation sees the new values.
        /// </summary>
        public IDeviceInformation UpdateDeviceInformation(bool checkNetwork)
        {
            var databaseSettings = ReturnDatabaseInformation();
            var comms = ReturnCommsInformation();
            deviceInformation.InternetConnection = ReturnInternetConnection();
            deviceInformation.BluetoothConnection = string.Empty;
            deviceInformation.SwChecksum = comms.SwChecksum;
            deviceInformation.ProductRevision = comms.ProductRevision;
            deviceInformation.FixedDistance1 = databaseSettings.FixedDistance1;
            deviceInformation.FixedDistance2 = databaseSettings.FixedDistance2;
            deviceInformation.RollingRoadTestSpeed = databaseSettings.RollingRoadTestSpeed;
            // Country must be copied before the two version lookups below, because both compare
            // deviceInformation.Country with "Belgium".
            deviceInformation.Country = databaseSettings.Country;
            deviceInformation.Language = databaseSettings.Language;
            deviceInformation.RollingRoadSwVersion = ReturnRRVersionInformation();
            deviceInformation.FixedDistanceSwVersion = ReturnFDVersionInformation();

            return deviceInformation;
        }

        private IDeviceInformationDatabase ReturnDatabaseInformation()
        {
            return deviceInformationDatabaseDataProvider.ReturnDeviceInformation();
        }

        private IDeviceInformationComms ReturnCommsInformation()
        {
            return deviceInformationCommsDataProvider.ReturnDeviceInformationComms();
        }

        /// <summary>
        /// Returns the description of the first network, in the order NetworkListManager lists
        /// them, that reports internet connectivity; when none is connected the result is an empty
        /// string.
        /// </summary>
        private static string ReturnInternetConnection()
        {
            string isconnected = string.Empty;
            var networks = NetworkListManager.GetNetworks(NetworkConnectivityLevels.All);
            foreach (var network in networks)
            {
                if (network.IsConnectedToInternet)
                {
                    isconnected = network.Description;

                    break;
                }
            }
            return isconnected;
        }

        private string ReturnRRVersionInformation()
        {
            var programmerVersion = getProgrammerViewModelVersion();
            // The string == operator compares ordinally and is case-sensitive, so a Country of
            // "belgium" keeps the assembly version.
            if (deviceInformation.Country == "Belgium")
            {
                programmerVersion = IXLADEX_RR_VERSION;
            }
            return programmerVersion;
        }

        private string ReturnFDVersionInformation()
        {
            var programmerVersion = getProgrammerViewModelVersion();
            if (deviceInformation.Country == "Belgium")
            {
                programmerVersion = IXLADEX_FD_VERSION;
            }
            return programmerVersion;
        }

        private string getProgrammerViewModelVersion()
        {
            // Loading every DLL under the base folder first lets assemblies that were never
            // referenced show up in GetAssemblies below.
            preLoad(AppDomain.CurrentDomain.BaseDirectory);
            var assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith(FENMEREX_NAMESPACE)).OrderBy(a => a.FullName);

            // Single throws InvalidOperationException unless exactly one Fenmerex.WP.Resources
            // assembly is loaded.
            var resourcesAssembly = assemblies.Where(a => a.GetName().Name.Equals("Fenmerex.WP.Resources")).Single();
            if (resourcesAssembly != null)
            {
                var systemCulturesList = getSystemCulturesList(AppDomain.CurrentDomain.BaseDirectory);
                getSatelliteAssemblies(resourcesAssembly, systemCulturesList);
                // Queried again so the list also holds the assemblies loaded by the satellite
                // step.
                assemblies = AppDomain.CurrentDomain.GetAssemblies().Where(a => a.FullName.StartsWith(FENMEREX_NAMESPACE)).OrderBy(a => a.FullName);
            }

            string programmerVersion = string.Empty;
            // The loop does not stop at a match, so if several loaded assemblies share the name,
            // the last one in full-name order gives the version; with no match the result stays
            // empty.
            foreach (var ass in assemblies)
            {
                var name = ass.GetName();
                if (Equals(name.Name, SOFTWARE_NAMESPACE))
                {
                    programmerVersion = name.Version.ToString();
                }
            }

            return programmerVersion;
        }

        /// <summary>
        /// Searches subfolders too. Each LoadFrom failure is written to Trace and skipped, so one
        /// file that cannot load does not stop the rest.
        /// </summary>
        private void preLoad(string p)
        {
            var refAssemblies = Directory.GetFiles(p, "*.dll", SearchOption.AllDirectories).ToList();
            foreach (var path in refAssemblies)
            {
                var refName = new AssemblyName();
                if (!AppDomain.CurrentDomain.GetAssemblies().Any(assembly => AssemblyName.ReferenceMatchesDefinition(assembly.GetName(), refName)))
                {
                    try
                    {
                        Assembly.LoadFrom(path);
                    }
                    catch (FileNotFoundException fileNotFoundException)
                    {
                        Trace.WriteLine(fileNotFoundException.Message + '\n' + fileNotFoundException.StackTrace);
                        // throw it away considering may be it is no more used or no more to be supported.
                    }
                    catch (Exception ex)
                    {
                        Trace.WriteLine("Firmware Verificaton Model :::  Exception : " + ex.Message);
                    }
                }
            }
        }

        /// <summary>
        /// For each culture name, asks the resource assembly for its satellite; a culture with no
        /// satellite raises FileNotFoundException, which is ignored.
        /// </summary>
        private List<Assembly> getSatelliteAssemblies(Assembly assembly, List<string> resourceTypes)
        {
            var satelliteAssemblies = new List<Assembly>();
            foreach (var r in resourceTypes)
            {
                CultureInfo c = new CultureInfo(r);
                try
                {
                    var satelliteAssembly = assembly.GetSatelliteAssembly(c);
                    satelliteAssemblies.Add(satelliteAssembly);
                }
                catch (FileNotFoundException)
                { }
            }
            return satelliteAssemblies;
        }

        private List<string> getSystemCulturesList(string appRootDirectory)
        {
            var foldersWithSystemCultures = new List<string>();
            // BaseDirectory ends with a separator, so GetDirectoryName returns that folder itself
            // rather than its parent.
            string directoryPath = Path.GetDirectoryName(appRootDirectory);
            if (directoryPath != null)
            {
                var ciList = CultureInfo.GetCultures(CultureTypes.AllCultures).Select(ci => ci.Name);
                // Keeps the names of direct subfolders whose name equals a culture name known to
                // .NET, such as a folder named "de"; other folders are left out.
                foldersWithSystemCultures = Directory.GetDirectories(directoryPath)
                                                     .Select(d => new { p = d, inf = new DirectoryInfo(d) })
                                                     .Where(a => ciList.Contains(a.inf.Name))
                                                     .Select(a => a.inf.Name).ToList();
            }

            return foldersWithSystemCultures;
        }
    }
}
