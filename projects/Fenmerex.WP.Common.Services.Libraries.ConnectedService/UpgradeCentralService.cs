/*
 * Client for a group of HTTP JSON endpoints: VU update and VUP requests, DSRC data, upgrade and
 * config requests, and postbacks of queued activity logs. The constructor reads every endpoint URL
 * once from the inherited XML manifest path. Each call creates an HttpClient with a bearer token
 * from GetToken and posts the request as Json.NET JSON, or sends a GET for DSRC data. It logs any
 * non-success response through LogHTTP, then maps the status: 200 is deserialized, 400/401/403
 * bodies are parsed as BadRequest and turned into SyleliaException with user-facing texts, and any
 * other status becomes a cloud read error. Queued logs live in the inherited dataProvider. The
 * PostOldest* methods send the oldest row, then delete it or count one more try.
 */
using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Net;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Threading.Tasks;
using System.Xml;

namespace Fenmerex.WP.Common.Services.Libraries.ConnectedService
{
    public class UpgradeCentralService : AuthenticationService
    {
        /// <summary>
        /// Endpoint URLs assigned only in the constructor, so they stay fixed for the life of the
        /// instance. Field and element names differ in two places: vuUpdateRequest_endpoint comes
        /// from the vuUpgrade element and vuActivityRequest_endpoint from updateActivity.
        /// </summary>
        readonly string vuUpdateRequest_endpoint;
        readonly string vupInfoRequest_endpoint;
        readonly string vupInfoPayloadRequest_endpoint;
        readonly string vupRequest_endpoint;
        readonly string vuActivityRequest_endpoint;
        /// <summary>
        /// Each dsrc field is filled from the manifest element with the same name (dsrcUpgrade,
        /// dsrcPostback, dsrcConfigs, dsrcData, dsrcConfigPostback).
        /// </summary>
        readonly string dsrcUpgrade_endpoint;
        readonly string dsrcPostback_endpoint;
        readonly string dsrcConfigs_endpoint;
        readonly string dsrcData_endpoint;
        readonly string dsrcConfigPostback_endpoint;


        /// <summary>
        /// base() runs first, so api_manifest and overrideDebug must already hold their values when
        /// this body reads them. Constructing the service reads the manifest file synchronously, so
        /// creating an instance can throw.
        /// </summary>
        public UpgradeCentralService() : base()
        {
            XmlDocument doc = new XmlDocument();
            // Load is not inside a try. A missing file or malformed XML reaches the caller as the
            // framework's own exception, not as a SyleliaException.
            doc.Load(api_manifest);
            // The manifest must have an api_manifest root. Any missing node throws the same
            // SyleliaException, so the message never says which element was absent.
            XmlNode root = doc.SelectSingleNode("api_manifest") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            // Picks the production or debug child of the root from the lowercased machine name and
            // the inherited overrideDebug flag. Only that one section is read, so both sections
            // need the full set of endpoint elements.
            XmlNode setup = root.SelectSingleNode((System.Environment.MachineName.ToLower() == "devhost.example" || overrideDebug) ? "production" : "debug");
            // Same error text as every other structural check, so a wrong section name and a
            // missing endpoint look identical to the caller.
            if (setup == null)
            {
                throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            }

            // Every endpoint element is required. The first one absent throws before any field is
            // assigned, so an instance never exists with only some endpoints set.
            XmlNode endpoints = setup.SelectSingleNode("endpoints") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode endpoint = endpoints.SelectSingleNode("vuUpgrade") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode vupInfoEndpoint = endpoints.SelectSingleNode("vupInfo") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode vupInfoPayloadEndpoint = endpoints.SelectSingleNode("vupInfoPayload") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode vupEndpoint = endpoints.SelectSingleNode("vup") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode vuActivityEndpoint = endpoints.SelectSingleNode("updateActivity") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode dsrcUpgrade = endpoints.SelectSingleNode("dsrcUpgrade") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode dsrcPostback = endpoints.SelectSingleNode("dsrcPostback") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode dsrcConfigs = endpoints.SelectSingleNode("dsrcConfigs") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode dsrcData = endpoints.SelectSingleNode("dsrcData") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);
            XmlNode dsrcConfigPostback = endpoints.SelectSingleNode("dsrcConfigPostback") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.UncategorisedError);

            // InnerText is copied as-is, with no trimming or URL checks. A malformed URL only
            // surfaces when the matching request is first sent.
            vuUpdateRequest_endpoint = endpoint.InnerText;
            vupInfoRequest_endpoint = vupInfoEndpoint.InnerText;
            vupInfoPayloadRequest_endpoint = vupInfoPayloadEndpoint.InnerText;
            vupRequest_endpoint = vupEndpoint.InnerText;
            vuActivityRequest_endpoint = vuActivityEndpoint.InnerText;
            dsrcUpgrade_endpoint = dsrcUpgrade.InnerText;
            dsrcPostback_endpoint = dsrcPostback.InnerText;
            dsrcConfigs_endpoint = dsrcConfigs.InnerText;
            dsrcData_endpoint = dsrcData.InnerText;
            dsrcConfigPostback_endpoint = dsrcConfigPostback.InnerText;
        }



        /// <summary>
        /// Asks for a VU update. A null result means the VU is up to date. Every other failure
        /// surfaces as an SyleliaException carrying user-facing texts.
        /// </summary>
        public async Task<Smart2RUPResponse> VUUpdateRequestAsync(Smart2RUPRequest request)
        {
            // Everything that can fail sits inside this try, so callers only ever receive
            // SyleliaException from this method.
            try
            {
                // A new client is created on every call, so the Authorization header set next
                // applies only to this one request.
                var client = new HttpClient();
                // The token is fetched before the body is built. A failure in GetToken passes
                // through the catches below and is wrapped, unless it is already a
                // SyleliaException.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                // The same json string is sent as the body and passed to LogHTTP on failure, so
                // logs show exactly what was sent.
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = vuUpdateRequest_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);
                // The body is read here for logging and read again in the switch. PostAsync
                // buffers the response by default, so the second read returns the same text.
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                // Only 200 counts as success. Any other 2xx status, such as 204, falls to the
                // default branch and throws.
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var jsonText = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<Smart2RUPResponse>(jsonText);
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        // Only the first server message is inspected. An empty Messages array, or
                        // a body that doesn't fit the BadRequest shape, throws a framework
                        // exception that the generic catch turns into an uncategorised error.
                        var badRequestMessage = error.Errors.Messages[0];

                        // Matching uses case-sensitive substring checks in order, and the first
                        // hit wins. The server text must contain these phrases exactly, including
                        // the trailing period where one is written.
                        if (badRequestMessage.Contains("Too many requests. Try again later"))
                        {
                            // The raw server message stays in the internal text for diagnosis. The
                            // user sees only the TooManyRequests and TryAgainLater resources.
                            throw new SyleliaException("Bad VU update request: " + badRequestMessage, WPResources.TooManyRequests, WPResources.TryAgainLater, EnumErrorCode.AlreadyActivated);
                        }
                        else if (badRequestMessage.Contains("VU not found."))
                        {
                            throw new SyleliaException("Bad VU update request: " + badRequestMessage, WPResources.UnknownVU, WPResources.TryAgainLater, EnumErrorCode.AlreadyActivated);
                        }
                        else if (badRequestMessage.Contains("RUP match not found.") || badRequestMessage.Contains("There are no new releases for this vehicle unit."))
                        {
                            //when rup match not found, it means vu is up to date
                            return null;
                        }
                        else
                        {
                            // Any other 400 message falls back to the generic bad-request texts,
                            // with the server's wording appended to the internal message.
                            throw new SyleliaException("Bad VU update request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                        }
                    // 401 and 403 share one branch and expect the same BadRequest body shape as a
                    // 400.
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        // No var here: C# switch sections share one scope, so the variables
                        // declared in the 400 case are reused.
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        // Worked case: a 500 gives the internal text "VU update request failed
                        // with HTTP response 500" and the user text CloudCommsError followed by "
                        // (HTTP - 500)".
                        throw new SyleliaException($"VU update request failed with HTTP response {(int)response.StatusCode}", WPResources.CloudCommsError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                // HttpRequestException covers transport failures such as DNS or connection errors.
                // It is wrapped with the check-your-connection hint and keeps the original as
                // inner exception.
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                // Bare throw keeps the texts and error code chosen in the switch, with the
                // original stack. Without this catch, the general catch below would rewrap them as
                // uncategorised.
                throw;
            }
            catch (Exception e)
            {
                // Everything else ends here, including Json.NET errors on a malformed 200 body and
                // the index or null failures from an odd error body.
                throw new SyleliaException("Unknown exception during VU update request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }

        /// <summary>
        /// Same flow as VUUpdateRequestAsync against the vupInfo endpoint. No 400 message is
        /// treated specially here, so every 400 throws the bad-request texts.
        /// </summary>
        public async Task<Smart2VUPInfoResponse> VUPInfoRequestAsync(Smart2VUPInfoRequest request)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = vupInfoRequest_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var jsonText = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<Smart2VUPInfoResponse>(jsonText);
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        // Unlike the VU update call, no server text maps to an up-to-date result.
                        // The 400 always throws.
                        throw new SyleliaException("Bad VUP information request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        // Same status-in-text pattern as the other requests, for example "(HTTP -
                        // 503)" appended to the user text.
                        throw new SyleliaException($"VUP information request failed with HTTP response {(int)response.StatusCode}", WPResources.CloudCommsError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during vup information request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }


        /// <summary>
        /// Like VUPInfoRequestAsync, but the returned Status is checked after deserializing, so
        /// callers only get responses whose status is processing or completed.
        /// </summary>
        public async Task<Smart2VUPInfoPayloadResponse> VUPInfoPayloadRequestAsync(Smart2VUPInfoPayloadRequest request)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = vupInfoPayloadRequest_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                // res is assigned only in the OK branch. Every other branch throws, which is why
                // the compiler accepts the read after the switch.
                Smart2VUPInfoPayloadResponse res;
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var jsonText = await response.Content.ReadAsStringAsync();
                        res = JsonConvert.DeserializeObject<Smart2VUPInfoPayloadResponse>(jsonText);
                        break;
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        // The internal text matches VUPInfoRequestAsync's, so only the endpoint in
                        // the LogHTTP entry tells the two calls apart.
                        throw new SyleliaException("Bad VUP information request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        throw new SyleliaException($"VUP information request failed with HTTP response {(int)response.StatusCode}", WPResources.CloudCommsError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }

                // ToLower makes the check case-insensitive: "Completed" or "PROCESSING" pass,
                // while any other value throws. A null Status, or a null res from a literal null
                // body, throws a NullReferenceException that the generic catch wraps as
                // uncategorised.
                if (res.Status.ToLower() != "processing" && res.Status.ToLower() != "completed")
                {
                    // The raw status goes in brackets in the internal text, for example
                    // "[failed]".
                    throw new SyleliaException("VUP information payload request returned unknown status [" + res.Status + "]", WPResources.CloudCommsError, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }

                // Reached only after a 200 whose status passed the check above.
                return res;
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during vup information request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }

        /// <summary>
        /// Same flow against the vup endpoint. Returns the deserialized body on 200 and throws for
        /// every other status, with no special 400 messages.
        /// </summary>
        public async Task<Smart2VUPResponse> VUPRequestAsync(Smart2VUPRequest request)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = vupRequest_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var jsonText = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<Smart2VUPResponse>(jsonText);
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        throw new SyleliaException("Bad VUP request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        throw new SyleliaException($"VUP request failed with HTTP response {(int)response.StatusCode}", WPResources.CloudCommsError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during the vup request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }

        /// <summary>
        /// The only GET in the class. The serial travels in the query string and no JSON body is
        /// sent.
        /// </summary>
        public async Task<DSRCDataResponse> DSRCDataRequestAsync(string ecuSerialNumber)
        {
            // This check sits outside the try, so a null or empty serial throws a plain
            // SyleliaException without the user-facing texts the catches would add.
            if (ecuSerialNumber == null || ecuSerialNumber == String.Empty)
            {
                throw new SyleliaException("Null DSRC serial number for DSRC Data Request", EnumErrorCode.UncategorisedError);
            }

            try
            {
                // Leading zeros are stripped before sending, so "000123" becomes "123". A serial
                // of only zeros, such as "000", becomes an empty string and is still sent.
                ecuSerialNumber = ecuSerialNumber.TrimStart('0');

                // The token is requested after trimming, so a GetToken failure is wrapped by the
                // catches below like any other.
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());

                // The serial is concatenated without escaping; for example endpoint +
                // "?ecuSerialNumber=123".
                string endpoint = dsrcData_endpoint + "?ecuSerialNumber=" + ecuSerialNumber;
                var response = await client.GetAsync(endpoint);
                if (!response.IsSuccessStatusCode)
                {
                    // JsonConvert.Null is the text "null". It stands in the request-body slot of
                    // the log because a GET has no body.
                    LogHTTP(endpoint, JsonConvert.Null, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var jsonText = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<DSRCDataResponse>(jsonText);
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        // Same ordered, case-sensitive substring matching as the VU update call.
                        // Here "DSRC not found." selects the UnknownDSRC text.
                        if (badRequestMessage.Contains("Too many requests. Try again later"))
                        {
                            throw new SyleliaException("Bad DSRC data request: " + badRequestMessage, WPResources.TooManyRequests, WPResources.TryAgainLater, EnumErrorCode.AlreadyActivated);
                        }
                        else if (badRequestMessage.Contains("DSRC not found."))
                        {
                            throw new SyleliaException("Bad DSRC data request: " + badRequestMessage, WPResources.UnknownDSRC, WPResources.TryAgainLater, EnumErrorCode.AlreadyActivated);
                        }
                        else
                        {
                            // Any other 400 wording falls back to the generic bad-request texts.
                            throw new SyleliaException("Bad DSRC data request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                        }
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        // Access-denied handling is the same as in every other request method in
                        // the class.
                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        throw new SyleliaException($"DSRC upgrade request failed with HTTP response {(int)response.StatusCode}", WPResources.CloudCommsError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during the DSRC data request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }
        /// <summary>
        /// The serial check and trimming act on the caller's request object. After the call,
        /// request.ECUSerialNumber holds the zero-stripped value.
        /// </summary>
        public async Task<DSRCUpgradeResponse> DSRCUpgradeRequestAsync(DSRCUpgradeRequest request)
        {
            // This check runs before the try. A null request throws NullReferenceException here
            // unwrapped, and an empty serial throws a SyleliaException without user texts.
            if (request.ECUSerialNumber == null || request.ECUSerialNumber == String.Empty)
            {
                throw new SyleliaException("Null DSRC serial number for DSRC Upgrade Request", EnumErrorCode.UncategorisedError);
            }

            try
            {
                // Trimming happens before serialization, so the posted JSON carries the trimmed
                // serial, for example "0042" sent as "42".
                request.ECUSerialNumber = request.ECUSerialNumber.TrimStart('0');

                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = dsrcUpgrade_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var jsonText = await response.Content.ReadAsStringAsync();
                        return JsonConvert.DeserializeObject<DSRCUpgradeResponse>(jsonText);
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];

                        // A 400 has five outcomes, checked in order: throttled, unknown DSRC,
                        // already up to date, null for "Release match not found.", or a generic
                        // bad request.
                        if (badRequestMessage.Contains("Too many requests. Try again later"))
                        {
                            throw new SyleliaException("Bad DSRC update request: " + badRequestMessage, WPResources.TooManyRequests, WPResources.TryAgainLater, EnumErrorCode.AlreadyActivated);
                        }
                        else if (badRequestMessage.Contains("DSRC not found."))
                        {
                            throw new SyleliaException("Bad DSRC update request: " + badRequestMessage, WPResources.UnknownDSRC, WPResources.TryAgainLater, EnumErrorCode.AlreadyActivated);
                        }
                        else if (badRequestMessage.Contains("Upgrade package was not found") || badRequestMessage.Contains("There are no new releases for this DSRC unit."))
                        {
                            // Being up to date is reported as an exception carrying the UpToDate
                            // text, not as a return value. Callers must catch it to tell it apart
                            // from a real failure.
                            throw new SyleliaException("Bad DSRC update request: " + badRequestMessage, WPResources.UpToDate, WPResources.TryAgainLater, EnumErrorCode.AlreadyActivated);
                        }
                        else if (badRequestMessage.Contains("Release match not found."))
                        {
                            // The only null return of this method. Callers must treat null as "no
                            // release match" rather than as an error.
                            return null;
                        }
                        else
                        {
                            throw new SyleliaException("Bad DSRC update request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                        }
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        // Non-mapped statuses become a cloud read error with the numeric code
                        // appended to the user text.
                        throw new SyleliaException($"DSRC upgrade request failed with HTTP response {(int)response.StatusCode}", WPResources.CloudCommsError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during the DSRC upgrade request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }

        /// <summary>
        /// Posts the config request and returns the deserialized DSRCConfigsResponse on 200. Unlike
        /// the other request methods, a 400 does not throw.
        /// </summary>
        public async Task<DSRCConfigsResponse> DSRCConfigsRequestAsync(DSRCConfigsRequest request)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = dsrcConfigs_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);

                // res starts null and is set only on 200. The 400 branch leaves it null, so a
                // rejected request comes back as null, the same as a 200 with a null body.
                DSRCConfigsResponse res = null;
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        var jsonText = await response.Content.ReadAsStringAsync();
                        res = JsonConvert.DeserializeObject<DSRCConfigsResponse>(jsonText);
                        break;
                    case HttpStatusCode.BadRequest:
                        // The 400 body is still parsed, so a malformed error body throws and is
                        // wrapped as uncategorised instead of giving null.
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        break;
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        // Any status other than 200, 400, 401 or 403 throws, with the code in both
                        // texts.
                        throw new SyleliaException($"DSRC configs request failed with HTTP response {(int)response.StatusCode}", WPResources.CloudCommsError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }

                // Reached after 200 or 400. Callers must null-check the result.
                return res;
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during the DSRC configs request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }

        /***********************************************************/
        /********************** LOGS WILL GO HERE ******************/
        /***********************************************************/

        public void LogVUActivity(Smart2VUActivityRequest request)
        {
            // Queues the record through dataProvider. PostOldestVUActivityLog later reads it back
            // as the oldest row and sends it.
            dataProvider.LogVUActivity(request);
        }

        public bool HasVUActivityLogs()
        {
            // Only the id out-value is used, and -1 is treated as an empty queue. The returned
            // request and the tries count are discarded.
            dataProvider.GetOldestVUActivityLog(out int id, out int tries);
            return id != -1;
        }

        public bool HasDSRCUpdateLogs()
        {
            // Same empty-queue test as HasVUActivityLogs, for the DSRC update log queue.
            dataProvider.GetOldestDSRCUpdateLog(out int id, out int tries);
            return id != -1;
        }

        public bool HasDSRCConfigLogs()
        {
            // Same empty-queue test again, for the DSRC config log queue.
            dataProvider.GetOldestDSRCConfigLog(out int id, out int tries);
            return id != -1;
        }

        /// <summary>
        /// Returns false when nothing is queued and true once a send has succeeded. A failed send
        /// never returns false: it records the attempt and then throws.
        /// </summary>
        public async Task<bool> PostOldestVUActivityLog()
        {
            // tries is the count stored before this attempt. It is captured by the continuation
            // below along with id.
            var request = dataProvider.GetOldestVUActivityLog(out int id, out int tries);
            if (request != null)
            {
                // ContinueWith runs the bookkeeping whatever the outcome. Awaiting the
                // continuation rather than the send means an exception thrown inside it reaches
                // this method's caller.
                await VUActivityAsync(request).ContinueWith((prevTask) =>
                {
                    if (prevTask.Status == TaskStatus.RanToCompletion)
                    {
                        // Success deletes the row, so the next call picks the next-oldest record.
                        dataProvider.RemoveVUActivityLog(id);
                    }

                    if (prevTask.Status == TaskStatus.Faulted)
                    {
                        // Retry cap: a row read with tries 89 that fails is bumped to 90, and on
                        // its next failure it is deleted. The exception below is still thrown
                        // after the deletion.
                        if (tries >= 90)
                        {
                            dataProvider.RemoveVUActivityLog(id);
                        }
                        else
                        {
                            // Below the cap the row stays queued with one more try counted, ready
                            // for a later call.
                            dataProvider.IncreaseVUActivityTries(id);
                        }

                        // prevTask.Exception is an AggregateException that wraps the SyleliaException
                        // from VUActivityAsync.
                        throw new SyleliaException("Failed posting oldest VU activity", prevTask.Exception, EnumErrorCode.CloudReadError);
                    }
                });

                // Reached only when the continuation didn't throw, that is after a successful send
                // or a cancelled one.
                return true;
            }

            return false;
        }

        /// <summary>
        /// Same flow as PostOldestVUActivityLog for the DSRC update log queue: same 90-try cap,
        /// same throw after bookkeeping.
        /// </summary>
        public async Task<bool> PostOldestDSRCUpdateLog()
        {
            // id and tries come from the same row as request and feed the continuation's delete or
            // increment.
            var request = dataProvider.GetOldestDSRCUpdateLog(out int id, out int tries);
            if (request != null)
            {
                await DSRCUpdateLogAsync(request).ContinueWith((prevTask) =>
                {
                    if (prevTask.Status == TaskStatus.RanToCompletion)
                    {
                        // Deleting on success lets HasDSRCUpdateLogs report false once the queue
                        // is drained.
                        dataProvider.RemoveDSRCUpdateLog(id);
                    }

                    if (prevTask.Status == TaskStatus.Faulted)
                    {
                        if (tries >= 90)
                        {
                            dataProvider.RemoveDSRCUpdateLog(id);
                        }
                        else
                        {
                            dataProvider.IncreaseDSRCUpdateLogTries(id);
                        }

                        // prevTask.Exception is an AggregateException wrapping the
                        // SyleliaException from DSRCUpdateLogAsync.
                        throw new SyleliaException("Failed posting oldest DSRC activity", prevTask.Exception, EnumErrorCode.CloudReadError);
                    }
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Same flow for the DSRC config log queue, sending through DSRCConfigLogAsync.
        /// </summary>
        public async Task<bool> PostOldestDSRCConfigLog()
        {
            var request = dataProvider.GetOldestDSRCConfigLog(out int id, out int tries);
            if (request != null)
            {
                await DSRCConfigLogAsync(request).ContinueWith((prevTask) =>
                {
                    if (prevTask.Status == TaskStatus.RanToCompletion)
                    {
                        dataProvider.RemoveDSRCConfigLog(id);
                    }

                    if (prevTask.Status == TaskStatus.Faulted)
                    {
                        if (tries >= 90)
                        {
                            // Same cap as the other queues: a row read with tries at 90 or more is
                            // dropped on failure.
                            dataProvider.RemoveDSRCConfigLog(id);
                        }
                        else
                        {
                            dataProvider.IncreaseDSRCConfigLogTries(id);
                        }

                        // The text is the same as for DSRC update logs, so the message alone
                        // doesn't tell the two queues apart; the inner exception does.
                        throw new SyleliaException("Failed posting oldest DSRC activity", prevTask.Exception, EnumErrorCode.CloudReadError);
                    }
                });

                return true;
            }

            return false;
        }

        /// <summary>
        /// Sends one VU activity record and returns nothing. A 200 lets the Post continuation see
        /// RanToCompletion, and any throw is seen as Faulted.
        /// </summary>
        public async Task VUActivityAsync(Smart2VUActivityRequest request)
        {
            try
            {
                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = vuActivityRequest_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        // The 200 body is ignored; success is judged by status alone.
                        break;
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        throw new SyleliaException("Bad VU activity request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        // Unlike the request methods, unmapped statuses use RegistrationError as
                        // the user text, for example RegistrationError + " (HTTP - 500)".
                        throw new SyleliaException($"VU activity failed with HTTP response {(int)response.StatusCode}", WPResources.RegistrationError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during VU activity request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }

        /// <summary>
        /// Posts one DSRC update log to the dsrcPostback endpoint. There is no serial guard here,
        /// so a null ECUSerialNumber throws inside the try and becomes an uncategorised error.
        /// </summary>
        public async Task DSRCUpdateLogAsync(DSRCUpdateLogRequest request)
        {
            try
            {
                // Trims the object passed in. When it comes from PostOldestDSRCUpdateLog, that is
                // the object read from dataProvider, and the trimmed serial is what gets sent.
                request.ECUSerialNumber = request.ECUSerialNumber.TrimStart('0');

                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = dsrcPostback_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);
                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        break;
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        throw new SyleliaException("Bad DSRC activity request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        // Same RegistrationError user text as VUActivityAsync for unmapped
                        // statuses.
                        throw new SyleliaException($"DSRC activity failed with HTTP response {(int)response.StatusCode}", WPResources.RegistrationError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during DSRC activity request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }


        /// <summary>
        /// Same flow as DSRCUpdateLogAsync, sent to the dsrcConfigPostback endpoint. It is what
        /// PostOldestDSRCConfigLog's continuation judges by completion or fault.
        /// </summary>
        public async Task DSRCConfigLogAsync(DSRCConfigLogRequest request)
        {
            try
            {
                // Same in-place zero trimming, with the same null-serial behaviour, as
                // DSRCUpdateLogAsync.
                request.ECUSerialNumber = request.ECUSerialNumber.TrimStart('0');

                var client = new HttpClient();
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                var stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                string endpoint = dsrcConfigPostback_endpoint;
                var response = await client.PostAsync(endpoint, stringContent);

                if (!response.IsSuccessStatusCode)
                {
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);
                }
                switch (response.StatusCode)
                {
                    case HttpStatusCode.OK:
                        break;
                    case HttpStatusCode.BadRequest:
                        var content = await response.Content.ReadAsStringAsync();
                        var error = JsonConvert.DeserializeObject<BadRequest>(content);
                        var badRequestMessage = error.Errors.Messages[0];
                        throw new SyleliaException("Bad DSRC activity request: " + badRequestMessage, WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.BadAPIRequest);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        content = await response.Content.ReadAsStringAsync();
                        error = JsonConvert.DeserializeObject<BadRequest>(content);
                        badRequestMessage = error.Errors.Messages[0];

                        throw new SyleliaException("Access to this resource was denied: " + badRequestMessage, WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.AccessDenied);
                    default:
                        // Unmapped statuses carry the code in both the internal and the user text.
                        throw new SyleliaException($"DSRC activity failed with HTTP response {(int)response.StatusCode}", WPResources.RegistrationError + $" (HTTP - {(int)response.StatusCode})", WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.CloudReadError);
                }
            }
            catch (HttpRequestException e)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", e, WPResources.CloudCommsError, WPResources.CheckInternetConnection, EnumErrorCode.CloudReadError);
            }
            catch (SyleliaException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during DSRC activity request", e, WPResources.WPFriendlyError0xFF, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.UncategorisedError);
            }
        }

    }
}
