using Newtonsoft.Json;
using Fenmerex.WP.Common.Services.Libraries.ConnectedService.DataModels;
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
    /// <summary>
    /// This class handles specific functions from our API service that are no directly related with our unit comms.
    /// </summary>
    public class MiscDataService : AuthenticationService
    {
        /***************************************************************
		* Private fields
        ***************************************************************/
        /// The API endpoint where the DSRC tester call will be made
        private readonly string dsrcTester_endpoint;
        /// The API endpoint where the RDI write call will be made
        private readonly string rdiWrite_endpoint;

        /***************************************************************
        * Constructor(s) and Destructor
        ***************************************************************/
        public MiscDataService() : base()
        {
            // The manifest path and overrideDebug come from the base class; any missing node below
            // aborts construction, so no service exists with an unset endpoint.
            XmlDocument doc = new XmlDocument();
            doc.Load(api_manifest);
            XmlNode root = doc.SelectSingleNode("api_manifest") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.eGenericSyleliaExceptionError);

            XmlNode env_root;
            // The production block is chosen only on a machine named "optimo" (case-insensitive)
            // or when overrideDebug is set; every other machine reads the debug block.
            if (Environment.MachineName.ToLower() == "optimo" || overrideDebug)
                env_root = root.SelectSingleNode("production");
            else
                env_root = root.SelectSingleNode("debug");

            if (env_root == null)
                throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.eGenericSyleliaExceptionError);

            XmlNode ep_root = env_root.SelectSingleNode("endpoints") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.eGenericSyleliaExceptionError);

            XmlNode dsrc_tester = ep_root.SelectSingleNode("dsrcTester") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.eGenericSyleliaExceptionError);
            XmlNode rdi_write = ep_root.SelectSingleNode("rdiWrite") ?? throw new SyleliaException("Local API manifest in wrong format", EnumErrorCode.eGenericSyleliaExceptionError);

            // InnerText is taken as is, so an empty element gives an empty endpoint that fails
            // only when a post is attempted.
            dsrcTester_endpoint = dsrc_tester.InnerText;
            rdiWrite_endpoint = rdi_write.InnerText;
        }

        /***************************************************************
        * Public Methods
        ***************************************************************/
        /// <summary>
        /// DEPRECATED METHOD
        /// This version is not the complete; it is only created to expose the abstract method from the AuthenticationService.
        /// Registration of Optimos is done through AuthenticationService.SendUnitStatus.
        /// </summary>
        /// <returns></returns>
        public override Task<bool> RegisterAsync()
        {
            // Always completes with false; callers must not treat this result as a registration
            // outcome.
            return Task.Run(() => { return false; });
        }

        /// <summary>
        /// Returns true is theere's stored Logs for the tester's activity.
        /// </summary>
        /// <returns>True if there's logs, false if none.</returns>
        public bool HasDSRCTesterLogs()
        {
            DSRCTesterLogRequest request = dataProvider.GetOldestDSRCTesterLog(out int id);
            // An id of -1 from the data provider means no stored log; the returned request is
            // ignored here.
            return (id == -1) ? false : true;
        }

        /// <summary>
        /// Returns true is theere's stored Logs for the RDI Writing logs.
        /// </summary>
        /// <returns>True if there's logs, false if none.</returns>
        public bool HasRDIWriteLogs()
        {
            RDIWriteLogRequest request = dataProvider.GetOldestRDIWriteLog(out int id);
            return (id == -1) ? false : true;
        }

        /// <summary>
        /// Posts the oldest log for DSRC tester activity in the local DB to the remote API. If not successful
        /// the number of tries for this log is increased. If it's successful the log will be marked as posted in the
        /// local DB.
        /// </summary>
        /// <returns>Retrns true if the log is found and a call to the API was made, if false, there's no logs present to be posted.</returns>
        public async Task<bool> PostOldestDSRCTesterLog()
        {
            // Only one log is sent per call, so draining the queue means calling this repeatedly
            // until it returns false.
            DSRCTesterLogRequest request = dataProvider.GetOldestDSRCTesterLog(out int id);
            if (request != null)
            {
                // ContinueWith lets the local DB be updated before the failure is rethrown, so the
                // retry count is raised even though the caller sees an exception.
                await DSRCTesterAsync(request).ContinueWith(prevTask =>
                {
                    if (prevTask.Status == TaskStatus.RanToCompletion)
                    {
                        // A posted DSRC log is marked, not deleted, so it must no longer count as
                        // the oldest pending log or the same one is sent again.
                        dataProvider.UpdateDSRCTesterLog(id);
                    }
                    else if (prevTask.Status == TaskStatus.Faulted)
                    {
                        dataProvider.IncreaseDSRCLogTries(id);
                        // Rethrown inside the continuation, so the awaited task faults and this
                        // call throws rather than returning true. A cancelled post matches neither
                        // branch and the log is left unchanged.
                        throw new SyleliaException("Failed posting oldest DSRC tester", prevTask.Exception, EnumErrorCode.eFileIOException);
                    }
                });
                // True means a post was attempted and did not throw; it says nothing about whether
                // more logs remain.
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Posts the oldest log for RDI Write activity in the local DB to the remote API. If not successful
        /// the number of tries for this log is increased. if its successful the log will be deleted from the local DB.
        /// </summary>
        /// <returns>>Retrns true if the log is found and a call to the API was made, if false, there's no logs present to be posted.</returns>
        public async Task<bool> PostOldestRDIWriteLog()
        {
            RDIWriteLogRequest request = dataProvider.GetOldestRDIWriteLog(out int id);
            if (request != null)
            {
                await RDIWriteAsync(request).ContinueWith(prevTask =>
                {
                    if (prevTask.Status == TaskStatus.RanToCompletion)
                    {
                        // Unlike DSRC logs, a posted RDI write log is removed from the local DB.
                        dataProvider.RemoveRDIWriteLog(id);
                    }
                    else if (prevTask.Status == TaskStatus.Faulted)
                    {
                        dataProvider.IncreaseRDIWriteLogTries(id);
                        // The tries counter is raised before the throw, so a log that keeps
                        // failing is still counted on every attempt.
                        throw new SyleliaException("Failed posting oldest RDI Write Log", prevTask.Exception, EnumErrorCode.eFileIOException);
                    }
                });
                return true;
            }
            else
                return false;
        }

        /// <summary>
        /// Posts an HTTP request to the DSRC tester API endpoint.
        /// </summary>
        /// <param name="request">The request that contains the required fields to make the appropiate call.</param>
        /// <returns>REturns a Task asynchronously.</returns>
        public async Task DSRCTesterAsync(DSRCTesterLogRequest request)
        {
            try
            {
                HttpClient client = new HttpClient();
                // A token is fetched for every post; a failure inside GetToken reaches the generic
                // catch below unless it is already a SyleliaException.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());

                // Indented formatting only changes whitespace in the body; the same string is
                // logged on failure.
                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                var endpoint = dsrcTester_endpoint;

                var response = await client.PostAsync(endpoint, stringContent);

                // Every non-2xx response is logged with the sent body before the status is mapped
                // to an exception.
                if (!response.IsSuccessStatusCode)
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);

                switch (response.StatusCode)
                {
                    // Only 200 counts as success; other 2xx codes such as 201 or 204 fall to the
                    // default case and throw.
                    case HttpStatusCode.OK:
                        break;
                    case HttpStatusCode.BadRequest:
                        var badRequestMessage = JsonConvert.DeserializeObject<BadRequest>(await response.Content.ReadAsStringAsync());
                        // Assumes the 400 body holds at least one error message; an empty or
                        // different body throws here and is reported as an unknown exception.
                        throw new SyleliaException($"Bad DSRC tester activity request: {badRequestMessage.Errors.Messages[0]}", WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.eAPInvalidData);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        badRequestMessage = JsonConvert.DeserializeObject<BadRequest>(await response.Content.ReadAsStringAsync());
                        throw new SyleliaException($"Access to this resource was denied: {badRequestMessage.Errors.Messages[0]}", WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.eAPAuthorisation);
                    default:
                        // The friendly text reuses the registration error resource with the
                        // numeric status appended, e.g. "(HTTP - 500)".
                        throw new SyleliaException($"DSRC Tester activity failed with HTTP response {(int)response.StatusCode}",
                            WPResources.RegistrationError + $" (HTTP - {(int)response.StatusCode})",
                            WPResources.PleaseContactFenmerexWorkshopSupport,
                            EnumErrorCode.eFileIOException);
                }
            }
            catch (HttpRequestException ex)
            {
                // Network failures are reported as a connectivity problem, separate from HTTP
                // error responses.
                throw new SyleliaException("Could not contact Fenmerex cloud services", ex,
                    WPResources.CloudCommsError,
                    WPResources.CheckInternetConnection,
                    EnumErrorCode.eFileIOException);
            }
            catch (SyleliaException) { throw; }
            catch (Exception ex)
            {
                throw new SyleliaException("Unknown exception during DSRC Tester activity request", ex,
                    WPResources.WPFriendlyError0xFF,
                    WPResources.PleaseContactFenmerexWorkshopSupport,
                    EnumErrorCode.eGenericSyleliaExceptionError);
            }
        }

        /// <summary>
        /// Posts an HTTP request to the RDI Write API endpoint.
        /// </summary>
        /// <param name="request">The request that contains the required fields to make the appropiate call.</param>
        /// <returns>REturns a Task asynchronously.</returns>
        public async Task RDIWriteAsync(RDIWriteLogRequest request)
        {

            try
            {
                HttpClient client = new HttpClient();
                // Mirrors DSRCTesterAsync except for the endpoint and messages; changes to status
                // handling should be made in both.
                client.DefaultRequestHeaders.Authorization = new AuthenticationHeaderValue("Bearer", await GetToken());

                string json = JsonConvert.SerializeObject(request, Newtonsoft.Json.Formatting.Indented);
                StringContent stringContent = new StringContent(json, Encoding.UTF8, "application/json");

                var endpoint = rdiWrite_endpoint;

                var response = await client.PostAsync(endpoint, stringContent);

                if (!response.IsSuccessStatusCode)
                    LogHTTP(endpoint, json, await response.Content.ReadAsStringAsync(), response.StatusCode);

                switch (response.StatusCode)
                {
                    // As with the DSRC call, only 200 is accepted as success.
                    case HttpStatusCode.OK:
                        break;
                    case HttpStatusCode.BadRequest:
                        var badRequestMessage = JsonConvert.DeserializeObject<BadRequest>(await response.Content.ReadAsStringAsync());
                        // Depends on the body deserialising to BadRequest with a non-empty message
                        // list, as in the DSRC call.
                        throw new SyleliaException($"Bad RDI Write Log request: {badRequestMessage.Errors.Messages[0]}", WPResources.BadAPIRequest, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.eAPInvalidData);
                    case HttpStatusCode.Unauthorized:
                    case HttpStatusCode.Forbidden:
                        badRequestMessage = JsonConvert.DeserializeObject<BadRequest>(await response.Content.ReadAsStringAsync());
                        throw new SyleliaException($"Access to this resource was denied: {badRequestMessage.Errors.Messages[0]}", WPResources.AccessDenied, WPResources.PleaseContactFenmerexWorkshopSupport, EnumErrorCode.eAPAuthorisation);
                    default:
                        throw new SyleliaException($"RDI Write Log failed with HTTP response {(int)response.StatusCode}",
                            WPResources.RegistrationError + $" (HTTP - {(int)response.StatusCode})",
                            WPResources.PleaseContactFenmerexWorkshopSupport,
                            EnumErrorCode.eFileIOException);
                }
            }
            catch (HttpRequestException ex)
            {
                throw new SyleliaException("Could not contact Fenmerex cloud services", ex,
                    WPResources.CloudCommsError,
                    WPResources.CheckInternetConnection,
                    EnumErrorCode.eFileIOException);
            }
            catch (SyleliaException) { throw; }
            catch (Exception e)
            {
                throw new SyleliaException("Unknown exception during RDI Write Log request", e,
                    WPResources.WPFriendlyError0xFF,
                    WPResources.PleaseContactFenmerexWorkshopSupport,
                    EnumErrorCode.eGenericSyleliaExceptionError);
            }
        }
    }
}
