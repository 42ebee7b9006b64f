/*
 * Holds one device's settings and identification values as plain strings in a single object that
 * implements three interfaces, so the same instance can be handed to code typed against any of
 * them. Its properties include every property name of DeviceInformationDatabase and
 * DeviceInformationComms, with the same string type. No value is checked, parsed or defaulted, and
 * with no constructor each property reads null until set.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class DeviceInformation : IDeviceInformation, IDeviceInformationDatabase, IDeviceInformationComms
    {
        /// <summary>
        /// Language and Country share their names with DeviceInformationDatabase and keep whatever
        /// text the caller assigns.
        /// </summary>
        private string _language;
        private string _country;
        private string _internetConnection;
        private string _bluetoothConnection;
        /// <summary>
        /// ProductRevision and SwChecksum match the two properties of DeviceInformationComms.
        /// </summary>
        private string _productRevision;
        private string _swChecksum;
        /// <summary>
        /// The four wireless fields have no counterpart in either narrower class and exist only
        /// here.
        /// </summary>
        private string _wirelessRev;
        private string _wirelessChecksum;
        private string _wirelessPan;
        private string _wirelessChan;
        /// <summary>
        /// RollingRoadTestSpeed and the two fixed-distance fields match DeviceInformationDatabase;
        /// they stay strings, so any numeric reading is left to the code that consumes them.
        /// </summary>
        private string _rollingRoadTestSpeed;
        private string _fixedDistance1;
        private string _fixedDistance2;
        /// <summary>
        /// The two software-version fields appear only in this class.
        /// </summary>
        private string _rollingRoadSwVersion;
        private string _fixedDistanceSwVersion;

        public string Language
        {
            get { return _language; }
            set { _language = value; }
        }

        public string Country
        {
            get { return _country; }
            set { _country = value; }
        }

        public string InternetConnection
        {
            get { return _internetConnection; }
            set { _internetConnection = value; }
        }

        public string BluetoothConnection
        {
            get { return _bluetoothConnection; }
            set { _bluetoothConnection = value; }
        }

        public string ProductRevision
        {
            get { return _productRevision; }
            set { _productRevision = value; }
        }

        public string SwChecksum
        {
            get { return _swChecksum; }
            set { _swChecksum = value; }
        }

        public string WirelessRev
        {
            get { return _wirelessRev; }
            set { _wirelessRev = value; }
        }

        public string WirelessChecksum
        {
            get { return _wirelessChecksum; }
            set { _wirelessChecksum = value; }
        }

        public string WirelessPan
        {
            get { return _wirelessPan; }
            set { _wirelessPan = value; }
        }

        public string WirelessChan
        {
            get { return _wirelessChan; }
            set { _wirelessChan = value; }
        }

        public string RollingRoadTestSpeed
        {
            get { return _rollingRoadTestSpeed; }
            set { _rollingRoadTestSpeed = value; }
        }

        public string FixedDistance1
        {
            get { return _fixedDistance1; }
            set { _fixedDistance1 = value; }
        }

        public string FixedDistance2
        {
            get { return _fixedDistance2; }
            set { _fixedDistance2 = value; }
        }

        public string RollingRoadSwVersion
        {
            get { return _rollingRoadSwVersion; }
            set { _rollingRoadSwVersion = value; }
        }

        public string FixedDistanceSwVersion
        {
            get { return _fixedDistanceSwVersion; }
            set { _fixedDistanceSwVersion = value; }
        }
    }
}
