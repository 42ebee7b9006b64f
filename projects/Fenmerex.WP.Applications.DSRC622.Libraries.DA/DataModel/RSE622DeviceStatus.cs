/*
 * Describes a device's identity and state: application, firmware and model identifiers, a serial
 * number and battery readings. Every property is a plain getter and setter over a private field,
 * with no parsing or validation. Only the serial number is numeric; the battery readings are kept
 * as strings, so any comparison or threshold is left to the reader after conversion.
 * DeviceStatusEventArgs carries an instance of this class to listeners.
 */
namespace Fenmerex.WP.Applications.DSRC622.Libraries.DA.DataModel
{
    public class RSE622DeviceStatus
    {
        private string _applicationName;
        private string _applicationRevision;
        private string _applicationVersion;
        /// <summary>
        /// Defaults to 0 until set, so a zero cannot be told apart from a serial that was never
        /// reported.
        /// </summary>
        private int _serialNumber;
        private string _firmwareVersion;
        /// <summary>
        /// Stored as text, so any string is accepted here; converting it to a number is left to the
        /// reader.
        /// </summary>
        private string _batteryLevel;
        private string _batteryStatus;
        private string _deviceModel;

        public string ApplicationName
        {
            get
            {
                return _applicationName;
            }
            set
            {
                _applicationName = value;
            }
        }

        public string ApplicationRevision
        {
            get
            {
                return _applicationRevision;
            }
            set
            {
                _applicationRevision = value;
            }
        }

        public string ApplicationVersion
        {
            get
            {
                return _applicationVersion;
            }
            set
            {
                _applicationVersion = value;
            }
        }

        public int SerialNumber
        {
            get
            {
                return _serialNumber;
            }
            set
            {
                _serialNumber = value;
            }
        }

        public string FirmwareVersion
        {
            get
            {
                return _firmwareVersion;
            }
            set
            {
                _firmwareVersion = value;
            }
        }

        public string BatteryLevel
        {
            get
            {
                return _batteryLevel;
            }
            set
            {
                _batteryLevel = value;
            }
        }

        public string BatteryStatus
        {
            get
            {
                return _batteryStatus;
            }
            set
            {
                _batteryStatus = value;
            }
        }

        public string DeviceModel
        {
            get
            {
                return _deviceModel;
            }
            set
            {
                _deviceModel = value;
            }
        }
    }
}
