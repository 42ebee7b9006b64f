/*
 * Groups the Dsrc server URL and port with a web service URL and port as plain properties. Unlike
 * the single-setting classes, the ports are held as int rather than text, so no parsing or
 * validation happens here.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class DsrcSettings :IDsrcSettings
    {
        #region Private Properties

        private string _dsrcServerUrl;
        /// <summary>
        /// No constructor sets these fields, so the ports start at 0 and the URLs at null.
        /// </summary>
        private int _dsrcServerPort;
        private string _webServiceUrl;
        private int _webServicePort;

        #endregion

        #region Properties

        public string DsrcServerUrl
        {
            get { return _dsrcServerUrl; }
            set { _dsrcServerUrl = value; }
        }

        public int DsrcServerPort
        {
            get { return _dsrcServerPort; }
            set { _dsrcServerPort = value; }
        }

        public string WebServiceUrl
        {
            get { return _webServiceUrl; }
            set { _webServiceUrl = value; }
        }

        public int WebServicePort
        {
            get { return _webServicePort; }
            set { _webServicePort = value; }
        }

        #endregion
    }
}
