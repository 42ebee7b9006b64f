using System;
using System.Configuration;
using System.Diagnostics;
using System.IO;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Reflection;
using System.Security.Cryptography;
using System.Security.Cryptography.X509Certificates;
using System.Text;
using System.Threading.Tasks;
using System.Xml;
using Newtonsoft.Json;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    /// <summary>
    /// Base of the cloud services (MiscDataService, UpgradeCentralService), missing from the first commit and written from
    /// its callers (parts 026, 103, 203): the local API manifest, the local database, the unit's registration and the
    /// bearer token of every API call.
    /// The manifest is the file named by app setting "ApiManifest", else api_manifest.xml beside the program:
    /// api_manifest/(production|debug)/endpoints/{register, token, ...}; the database is app settings ServerName/DatabaseName.
    /// </summary>
    public class AuthenticationService
    {
        /// <summary>The path of the local API manifest.</summary>
        protected readonly string api_manifest;

        /// <summary>App setting "OverrideDebug": read the production block of the manifest on any machine.</summary>
        protected readonly bool overrideDebug;

        protected readonly DatabaseDataProvider dataProvider;

        private readonly string register_endpoint;
        private readonly string token_endpoint;

        public AuthenticationService()
        {
            api_manifest = ConfigurationManager.AppSettings["ApiManifest"] ?? Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "api_manifest.xml");
            bool.TryParse(ConfigurationManager.AppSettings["OverrideDebug"], out overrideDebug);
            dataProvider = CreateDataProvider();

            XmlDocument doc = new XmlDocument();
            doc.Load(api_manifest);
            XmlNode root = doc.SelectSingleNode("api_manifest") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode setup = root.SelectSingleNode((Environment.MachineName.ToLower() == "optimo" || overrideDebug) ? "production" : "debug")
                ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode endpoints = setup.SelectSingleNode("endpoints") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            register_endpoint = (endpoints.SelectSingleNode("register") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError)).InnerText;
            token_endpoint = (endpoints.SelectSingleNode("token") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError)).InnerText;
        }

        /// <summary>
        /// True once the cloud has issued this unit its certificate. A database that cannot be read counts as not registered.
        /// </summary>
        public static bool IsRegistered
        {
            get
            {
                try
                {
                    return CreateDataProvider().GetAuthCertificate() != null;
                }
                catch (SyleliaException e)
                {
                    Trace.WriteLine(e.Message);
                    return false;
                }
            }
        }

        /// <summary>True when the cloud holds the unit's current settings.</summary>
        public bool IsUpToDate => dataProvider.IsUpdated;

        /// <summary>Registers the unit (see SendUnitStatus).</summary>
        public virtual Task<bool> RegisterAsync()
        {
            return SendUnitStatus();
        }

        /// <summary>Sends the unit's current data to the cloud and marks the local settings as up to date.</summary>
        public async Task<bool> UpdateOptimoData()
        {
            bool sent = await SendUnitStatus();
            if (sent)
            {
                dataProvider.IsUpdated = true;
            }

            return sent;
        }

        /// <summary>
        /// Posts the unit's identity, settings and interface-board firmware to the register endpoint, with a signing request
        /// for the unit's key (made once, kept in the database); the certificate in the reply is stored.
        /// </summary>
        protected async Task<bool> SendUnitStatus()
        {
            var settings = dataProvider.GetWorkshopSettings();
            var company = dataProvider.GetCompanyDetails();
            IBData ibData = null;
            try
            {
                using (var ibDataProvider = new IBDataProvider())
                {
                    ibData = ibDataProvider.GetIBData();
                }

                dataProvider.SetRenesasFirmwareVersion(ibData.IBFirmware);
                dataProvider.SetC8051FirmwareVersion(ibData.WirelessFirmware);
            }
            catch (Exception e)
            {
                // The interface board may be busy or absent; the rest of the status is still sent.
                Trace.WriteLine(e.Message);
            }

            var request = new OptimoRegistrationRequest
            {
                SerialNumber = dataProvider.GetDecryptedSerialNumber(),
                Language = dataProvider.GetCurrentLanguage(),
                Country = dataProvider.GetCurrentNationDetails(),
                SoftwareVersion = Assembly.GetEntryAssembly()?.GetName().Version?.ToString() ?? string.Empty,
                Email = company.Email,
                CompanyName = company.CompanyName,
                WorkshopAddress = company.Address,
                DistributorName = company.Distributor,
                SealNumber = settings.SealNumber,
                RollingRoadType = settings.RollingRoadType,
                CalibrationDueDate = settings.NextCalibrationDueDate.ToString("yyyy-MM-dd"),
                FixedDistanceLength = settings.FixedDistanceLength,
                FixedDistanceTwoRuns = settings.FixedDistance2Runs,
                IBFirmware = ibData?.IBFirmware,
                WirelessFirmware = ibData?.WirelessFirmware,
                WirelessPanId = ibData?.PanId ?? 0,
                WirelessChannelID = ibData?.ChannelId ?? 0,
                CertificateSigningRequest = Convert.ToBase64String(CreateSigningRequest(request => request.CreateSigningRequest())),
            };

            string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
            using (var client = new HttpClient())
            using (var response = await client.PostAsync(register_endpoint, new StringContent(json, Encoding.UTF8, "application/json")))
            {
                string content = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(register_endpoint, json, content, response.StatusCode);
                    return false;
                }

                if (!string.IsNullOrWhiteSpace(content))
                {
                    dataProvider.StoreAuthCertificate(Convert.FromBase64String(content.Replace("-----BEGIN CERTIFICATE-----", string.Empty).Replace("-----END CERTIFICATE-----", string.Empty).Trim().Trim('"')));
                }

                return true;
            }
        }

        /// <summary>
        /// The bearer token of the API calls: the stored one while it is valid, else a new one from the token endpoint,
        /// asked for with the unit's certificate and a signature by its key.
        /// </summary>
        protected virtual async Task<string> GetToken()
        {
            var (token, expirationDate) = dataProvider.GetJWT();
            if (!string.IsNullOrEmpty(token) && expirationDate > DateTime.Now.AddMinutes(1))
            {
                return token;
            }

            byte[] certificate = dataProvider.GetAuthCertificate() ?? throw new SyleliaException("This unit is not registered", EnumErrorCode.eDeviceRegistrationNotCompleted);
            string serialNumber = dataProvider.GetDecryptedSerialNumber();
            string timestamp = DateTime.UtcNow.ToString("yyyy-MM-ddTHH:mm:ssZ");
            string signature;
            using (var key = CngKey.Import(dataProvider.GetRegPrivateKey(), CngKeyBlobFormat.EccPrivateBlob))
            using (var ecdsa = new ECDsaCng(key))
            {
                signature = Convert.ToBase64String(ecdsa.SignData(Encoding.UTF8.GetBytes(serialNumber + timestamp), HashAlgorithmName.SHA256));
            }

            string json = JsonConvert.SerializeObject(new { SerialNumber = serialNumber, Timestamp = timestamp, Certificate = Convert.ToBase64String(certificate), Signature = signature });
            using (var client = new HttpClient())
            using (var response = await client.PostAsync(token_endpoint, new StringContent(json, Encoding.UTF8, "application/json")))
            {
                string content = await response.Content.ReadAsStringAsync();
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(token_endpoint, json, content, response.StatusCode);
                    throw new SyleliaException("Could not obtain an API token", EnumErrorCode.eAPAuthorisation);
                }

                var tokenResponse = JsonConvert.DeserializeObject<TokenResponse>(content);
                dataProvider.SetJWT(tokenResponse.Token, tokenResponse.ExpiresAt);
                return tokenResponse.Token;
            }
        }

        /// <summary>Writes a failed API call to the trace.</summary>
        protected void LogHTTP(string endpoint, string request, string response, HttpStatusCode statusCode)
        {
            Trace.WriteLine($"[{DateTime.Now:yyyy-MM-dd HH:mm:ss}] {(int)statusCode} {statusCode} from {endpoint}{Environment.NewLine}Request: {request}{Environment.NewLine}Response: {response}");
        }

        private static DatabaseDataProvider CreateDataProvider()
        {
            return new DatabaseDataProvider(ConfigurationManager.AppSettings["ServerName"], ConfigurationManager.AppSettings["DatabaseName"]);
        }

        /// <summary>
        /// A PKCS#10 request for the unit's key pair (ECDSA P-256, made and stored on first use).
        /// </summary>
        private byte[] CreateSigningRequest(Func<CertificateRequest, byte[]> create)
        {
            byte[] privateKey = dataProvider.GetRegPrivateKey();
            CngKey key;
            if (privateKey == null)
            {
                key = CngKey.Create(CngAlgorithm.ECDsaP256, null, new CngKeyCreationParameters { ExportPolicy = CngExportPolicies.AllowPlaintextExport });
                dataProvider.StoreRegCertificate(key);
            }
            else
            {
                key = CngKey.Import(privateKey, CngKeyBlobFormat.EccPrivateBlob);
            }

            using (key)
            using (var ecdsa = new ECDsaCng(key))
            {
                return create(new CertificateRequest("CN=" + dataProvider.GetDecryptedSerialNumber(), ecdsa, HashAlgorithmName.SHA256));
            }
        }
    }
}
