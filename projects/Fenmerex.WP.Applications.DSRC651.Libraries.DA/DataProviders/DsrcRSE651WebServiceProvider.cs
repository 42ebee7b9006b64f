using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using System;
using System.Diagnostics;
using System.IO;
using System.Net;
using Newtonsoft.Json;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.DSRC651.Libraries.DA.Interfaces;

namespace Fenmerex.WP.Applications.DSRC651.Libraries.DA.DataProviders
{
    /// <summary>
    /// Holds no state besides the two references set in the constructor, so each call is an
    /// independent request with its own HttpWebRequest and response.
    /// </summary>
    public class DsrcRSE651WebServiceProvider : IDsrcRSE651WebServiceProvider
    {
        #region Data

        /// <summary>
        /// Source of the settings below; it is read only in the constructor.
        /// </summary>
        private readonly IDsrcRSE651DataProvider dsrcRSE651DataProvider;
        /// <summary>
        /// The reference is taken once, but every method reads WebServiceUrl and WebServicePort
        /// from it at call time when it builds its address.
        /// </summary>
        private IDsrcRSE651Settings dsrcRSE651Settings;

        #endregion
        #region Construction
        public DsrcRSE651WebServiceProvider(IDsrcRSE651DataProvider dsrcRSE651DataProvider)
        {
            this.dsrcRSE651DataProvider = dsrcRSE651DataProvider;
            // A null data provider throws NullReferenceException here, so construction fails
            // before any request can be made.
            dsrcRSE651Settings = dsrcRSE651DataProvider.GetDsrcSettings();
        }

        #endregion

        #region Api Initialisation calls

        /* CONNECTIVITY TO WEB SERVICE BEGIN */
        public void WebServiceOnline()
        {
            // Any failure, including a wrong reply body, surfaces as a Sylelia exception, so
            // callers only need to catch that family.
            try
            {
                Trace.WriteLine("WEB SERVICE ONLINE  - CAN CONNECT TO WEB SERVICE - START OF PROCEDURE");
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/ping/";
                Trace.WriteLine("WEB SERVICE ONLINE  - CAN CONNECT TO WEB SERVICE - REQUEST MESSAGE :   " + href);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "GET";
                // GetResponse throws WebException on a refused connection, a timeout or any
                // non-success HTTP status, so an error status never reaches the OK check and ends
                // up in the general catch below.
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();

                    // This is a case-sensitive substring test. "OK" or a body such as
                    // {"status":"OK"} passes, while "ok" or an empty body fails and throws.
                    if (!responseFromServer.Contains("OK"))
                    {
                        throw new SyleliaWebServiceException("Internal Server Error in Web Service Call",
                                                        "Error Occurred when Checking Web Service Connectivity.",
                                                        "If issue persists please Contact Customer Support",
                                                        EnumErrorCode.ERR_WEB_SERVICE_FAILURE,
                                                        new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaWebServiceException syleliaException)
            {
                // This catch is separate so that the not-OK failure keeps its own type and
                // ERR_WEB_SERVICE_FAILURE code instead of being rewrapped by the general catch
                // below.
                Trace.WriteLine("WEB SERVICE ONLINE  - CAN CONNECT TO WEB SERVICE - SYLELIA EXCEPTION :   " + syleliaException.Message);
                // Rethrowing with "throw syleliaException" resets the stack trace to this line;
                // the original throw site is lost.
                throw syleliaException;
            }
            catch (Exception exception)
            {
                Trace.WriteLine("WEB SERVICE ONLINE  - CAN CONNECT TO WEB SERVICE - GENERAL EXCEPTION :   " + exception.Message);
                // Any other failure, such as a WebException, becomes a SyleliaException coded
                // ERR_THREAD_UNKNOWN_EXCEPTION. It carries the caught exception's message and
                // InnerException, rather than the caught exception itself.
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* CONNECTIVITY TO WEB SERVICE END */
        /* CLEAR WEB STORAGE BEGIN */
        public void ClearWebStorage()
        {
            // Same request-and-check pattern as WebServiceOnline, but it POSTs to /storage/ and
            // its catch blocks do not trace.
            try
            {
                Trace.WriteLine("WEB SERVICE ONLINE  - CLEAR WEB STORAGE - START OF PROCEDURE");
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/storage/";
                Trace.WriteLine("WEB SERVICE ONLINE  - CLEAR WEB STORAGE - START OF PROCEDURE");
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                // No request body is written, so the verb and path alone carry the command.
                httpWebRequest.Method = "POST";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();

                    if (!responseFromServer.Contains("OK"))
                    {
                        throw new SyleliaWebServiceException("Internal Server Error in Web Service Call",
                                                        "Error Occurred when Web Service Attempted to Clear Web Storage.",
                                                        "If issue persists please Contact Customer Support",
                                                        EnumErrorCode.ERR_WEB_SERVICE_FAILURE,
                                                        new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaWebServiceException syleliaException)
            {
                // Keeps the not-OK failure and its code apart from the general wrap below.
                throw syleliaException;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* CLEAR WEB STORAGE END */
        /* UPDATE APPLICATION ID BEGIN */
        public void UpdateApplicationId(int applicationId)
        {
            try
            {
                Trace.WriteLine("WEB SERVICE ONLINE  - UPDATE APPLICATION ID - START OF PROCEDURE");
                // The id goes into the path as decimal text with no trailing slash: 2 gives
                // ".../ApplicationId/2" and -1 gives ".../ApplicationId/-1". The value is not
                // range-checked here.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/ApplicationId/" + applicationId;
                Trace.WriteLine("WEB SERVICE ONLINE  - UPDATE APPLICATION ID - " + href);
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                // PUT with no body; the reply must still contain OK.
                httpWebRequest.Method = "PUT";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();

                    if (!responseFromServer.Contains("OK"))
                    {
                        throw new SyleliaWebServiceException("Internal Server Error in Web Service Call",
                                                        "Error Occurred when Web Service Attempted to Update the Application ID.",
                                                        "If issue persists please Contact Customer Support",
                                                        EnumErrorCode.ERR_WEB_SERVICE_FAILURE,
                                                        new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaWebServiceException syleliaExecption)
            {
                // Keeps the not-OK failure and its code apart from the general wrap below.
                throw syleliaExecption;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* UPDATE APPLICATION ID END */

        #endregion

        #region Api Update calls

        /* GET DSRC HEARTBEAT MESSAGE BEGIN */
        public IHeartbeatModel GetLatestHeartbeat()
        {
            try
            {
                // Placeholder only: it is overwritten by the deserialized result, and the null
                // check below restores an empty model if needed.
                IHeartbeatModel heartbeat = new HeartbeatModel();
                // There is no OK check on this path because the body is parsed as JSON. An HTTP
                // error status still raises in GetResponse.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/Heartbeat/";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "GET";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    // DeserializeObject returns null for an empty body, which the check below
                    // turns into an empty model. Malformed JSON throws instead and is wrapped as a
                    // general SyleliaException.
                    heartbeat = JsonConvert.DeserializeObject<HeartbeatModel>(responseFromServer);
                }
                // The JSON literal null also deserializes to null and is handled here the same
                // way, so callers always get a non-null model.
                if (heartbeat == null)
                {
                    heartbeat = new HeartbeatModel();
                }
                return heartbeat;
            }
            catch (SyleliaWebServiceException syleliaException)
            {
                throw syleliaException;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* GET DSRC HEARTBEAT MESSAGE END */
        /* GET DSRC ECHO MESSAGE BEGIN */
        public IEchoModel GetLatestEchoTest()
        {
            try
            {
                IEchoModel echoModel = new EchoModel();
                // GET on /Echo/ reads the latest echo result; SetEchoConfiguration uses the same
                // path with POST.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/Echo/";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "GET";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    // ReadToEnd returns a string here, so in practice the deserialization runs for
                    // every reply, including an empty one.
                    if (responseFromServer != null)
                    {
                        // An empty body deserializes to null and is replaced below. Malformed JSON
                        // throws and is wrapped by the general catch as
                        // ERR_THREAD_UNKNOWN_EXCEPTION.
                        echoModel = JsonConvert.DeserializeObject<EchoModel>(responseFromServer);
                    }
                }
                // Guarantees a non-null EchoModel to callers.
                if (echoModel == null)
                {
                    echoModel = new EchoModel();
                }
                return echoModel;
            }
            catch (SyleliaWebServiceException syleliaException)
            {
                throw syleliaException;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* GET DSRC ECHO MESSAGE END */
        /* GET DSRC RTM MESSAGE BEGIN */
        public IRtmModel GetLatestRtmTransaction()
        {
            try
            {
                IRtmModel rtm = new RtmModel();
                // GET on /dsrcTransaction/, the path that SetRtmConfiguration posts to.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/dsrcTransaction/";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "GET";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    // The reply is parsed into the concrete RtmModel and returned through
                    // IRtmModel. Under default Json.NET settings, JSON properties with no matching
                    // member are ignored.
                    rtm = JsonConvert.DeserializeObject<RtmModel>(responseFromServer);
                }
                // An empty body or the literal null gives an RtmModel with default property
                // values.
                if (rtm == null)
                {
                    rtm = new RtmModel();
                }
                return rtm;
            }
            catch (SyleliaWebServiceException syleliaException)
            {
                throw syleliaException;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* GET DSRC RTM MESSAGE END */
        /* GET DSRC RTM EXTENDED MESSAGE BEGIN */
        public IRtmExtendedModel GetLatestRtmExtendedTransaction()
        {
            try
            {
                IRtmExtendedModel rtmExtended = new RtmExtendedModel();
                // GET on /dsrcExtendedTransaction/, the path that SetRtmExtendedConfiguration
                // posts to.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/dsrcExtendedTransaction/";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "GET";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();
                    // Parsed into the concrete RtmExtendedModel. Malformed JSON throws here and
                    // leaves the method through the general catch.
                    rtmExtended = JsonConvert.DeserializeObject<RtmExtendedModel>(responseFromServer);
                }
                // An empty body or the literal null gives an RtmExtendedModel with default
                // property values.
                if (rtmExtended == null)
                {
                    rtmExtended = new RtmExtendedModel();
                }
                return rtmExtended;
            }
            catch (SyleliaWebServiceException syleliaException)
            {
                throw syleliaException;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* GET DSRC RTM EXTENDED MESSAGE END */

        #endregion

        #region Api Request calls
        /* POST DSRC ECHO REQUEST BEGIN */
        public void SetEchoConfiguration()
        {
            try
            {
                // POST with no body to /Echo/; the matching GET is GetLatestEchoTest.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/Echo/";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "POST";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();

                    // Any reply without the uppercase substring OK is treated as a rejected
                    // configuration.
                    if (!responseFromServer.Contains("OK"))
                    {
                        throw new SyleliaWebServiceException("Internal Server Error in Web Service Call",
                                                        "Error Occurred when Web Service Attempted to Set Echo Configuration.",
                                                        "If issue persists please Contact Customer Support",
                                                        EnumErrorCode.ERR_WEB_SERVICE_FAILURE,
                                                        new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaWebServiceException syleliaExecption)
            {
                throw syleliaExecption;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* POST DSRC ECHO REQUEST END */
        /* POST DSRC RTM REQUEST BEGIN */
        public void SetRtmConfiguration()
        {
            try
            {
                // POST with no body to /dsrcTransaction/; the matching GET is
                // GetLatestRtmTransaction.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/dsrcTransaction/";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "POST";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();

                    // Any reply without the uppercase substring OK is treated as a rejected
                    // configuration.
                    if (!responseFromServer.Contains("OK"))
                    {
                        throw new SyleliaWebServiceException("Internal Server Error in Web Service Call",
                                                        "Error Occurred when Web Service Attempted to Alter RTM Configuration.",
                                                        "If issue persists please Contact Customer Support",
                                                        EnumErrorCode.ERR_WEB_SERVICE_FAILURE,
                                                        new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaWebServiceException syleliaExecption)
            {
                throw syleliaExecption;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* POST DSRC RTM REQUEST END */
        /* POST DSRC RTM EXTENDED REQUEST BEGIN */
        public void SetRtmExtendedConfiguration()
        {
            try
            {
                // POST with no body to /dsrcExtendedTransaction/; the matching GET is
                // GetLatestRtmExtendedTransaction.
                var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/dsrcExtendedTransaction/";
                var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
                httpWebRequest.Method = "POST";
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();

                    // Any reply without the uppercase substring OK is treated as a rejected
                    // configuration.
                    if (!responseFromServer.Contains("OK"))
                    {
                        throw new SyleliaWebServiceException("Internal Server Error in Web Service Call",
                                                        "Error Occurred when Web Service Attempted to Alter RTM Extended Configuration.",
                                                        "If issue persists please Contact Customer Support",
                                                        EnumErrorCode.ERR_WEB_SERVICE_FAILURE,
                                                        new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaWebServiceException syleliaExecption)
            {
                throw syleliaExecption;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* POST DSRC RTM EXTENDED REQUEST END */
        /* INCREMENT BEACON ID REQUEST BEGIN */
        public void IncrementBeaconId()
        {
            Trace.WriteLine("WEB SERVICE ONLINE  - INCREMENT BEACON ID - START OF PROCEDURE");
            // The address and request are built before the try block, unlike in the other methods.
            // A failure here, such as a UriFormatException from a malformed host setting, reaches
            // the caller unwrapped rather than as a SyleliaException.
            var href = "http://" + dsrcRSE651Settings.WebServiceUrl + ":" + dsrcRSE651Settings.WebServicePort.ToString() + "/beaconid/increment/";
            Trace.WriteLine("WEB SERVICE ONLINE  - INCREMENT BEACON ID " + href);
            var httpWebRequest = (HttpWebRequest)WebRequest.Create(href);
            httpWebRequest.Method = "POST";
            try
            {
                // Each call sends exactly one POST, and there is no retry here.
                using (HttpWebResponse response = (HttpWebResponse)httpWebRequest.GetResponse())
                {
                    var dataStream = response.GetResponseStream();
                    var reader = new StreamReader(dataStream);
                    var responseFromServer = reader.ReadToEnd();
                    reader.Close();
                    dataStream.Close();

                    // A reply without OK throws even if the service acted on the request.
                    if (!responseFromServer.Contains("OK"))
                    {
                        throw new SyleliaWebServiceException("Internal Server Error in Web Service Call",
                                                        "Error Occurred when Web Service Attempted to Update Beacon ID",
                                                        "If issue persists please Contact Customer Support",
                                                        EnumErrorCode.ERR_WEB_SERVICE_FAILURE,
                                                        new SyleliaAppExtendedExceptionInfo());
                    }
                }
            }
            catch (SyleliaWebServiceException syleliaException)
            {
                throw syleliaException;
            }
            catch (Exception exception)
            {
                throw new SyleliaException(exception.Message, exception.InnerException, EnumErrorCode.ERR_THREAD_UNKNOWN_EXCEPTION);
            }
        }
        /* INCREMENT BEACON ID REQUEST END */
        #endregion
    }
}
