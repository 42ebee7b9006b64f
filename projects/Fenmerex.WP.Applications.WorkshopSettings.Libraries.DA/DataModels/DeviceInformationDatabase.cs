/*
 * Carries five string settings: language, country, rolling-road test speed and two fixed-distance
 * values, under the same property names DeviceInformation uses. Every field reads null until set,
 * and no value is checked or converted, so numeric text such as a speed stays unparsed here.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class DeviceInformationDatabase : IDeviceInformationDatabase
    {
        private string _language;
        private string _country;
        /// <summary>
        /// These three fields keep numeric settings as text, and the caller decides how to parse
        /// them.
        /// </summary>
        private string _rollingRoadTestSpeed;
        private string _fixedDistance1;
        private string _fixedDistance2;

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
    }
}
