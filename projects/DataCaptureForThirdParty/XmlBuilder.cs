/*
 * Keeps one XML file per process and country, with an OptimoData root holding a single Process
 * element, and lets callers append or update key/value parameter entries inside that element. The
 * file path comes from an app-settings format string filled with the current country's description
 * and the process name, and the country is looked up again whenever a path is built. CreateNew
 * must run before AddParameter or AddIxladexDTCParameter, because both load the file and append to
 * the root's first child. UpdateParameter creates the file itself when it is missing, and every
 * call loads and saves the whole file.
 */
using System;
using System.Xml;
using System.IO;
using System.Globalization;
using System.Security;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using System.Configuration;

namespace DataCaptureForThirdParty
{
    public class XmlBuilder
    {
        public enum ProcessName
        {
            RollingRoad = 0,
            ReadModify = 1,
            BenchTest = 2,
            ThousandMeterTest = 3,
            FixedDistance1 = 4,
            FixedDistance2 = 5,
            SensorSettings = 6,
            IxladexRollingRoad = 7,
            IxladexRollingRoadVerification = 8,
            IxladexDTCs = 9,
            IxladexFixedDistance = 10,
            IxladexAnalogueBenchTest = 11,
            IxladexDigitalBenchTest = 12,
            IxladexKFactor = 13,
            Dsrc = 14,
            Seals1C = 15,
            Gnss = 16,
            CheckApp = 17,
            WP188Post = 18,
            WP190 = 19,
            WorkshopCard = 20,
            AnalogCalibrationBenchTest = 21,
            CalibrationBenchTest = 22,
            DCUTestCaptureProcess = 23,
            DMAD1381 = 24,
            DigiPrintClear = 25,
            DigitalCalibrationBenchTest = 26,
            DigitalSensorWizard = 27,
            FenmerexRollingRoadTest = 28,
            FiveThousandMeterTestPart2RollingRoad = 29,
            IxladexMeasureFixedDistance = 30,
            KFactor = 31,
            LFactorCalibration = 32,
            MK3Setting = 33,
            OneThousandMeterTestFranceItalyPortugalRollingRoad = 34,
            ProgrammerConfig = 35,
            RollingRoadResults = 36,
            RollingRoadVerify = 37,
            Str1000MTest = 38,
            Tachograph_1000mTest = 39,
            /// <summary>
            /// WFactor has the same value, 32, as LFactorCalibration, so both names lead to the
            /// same file. Which of the two names ToString returns for that value is not guaranteed.
            /// </summary>
            WFactor = LFactorCalibration,
        }

        /// <summary>
        /// Deletes any existing file first, so parameters already written for this process and
        /// country are lost. It then writes an empty Process element carrying the Country and Name
        /// attributes, which later calls append to.
        /// </summary>
        public static void CreateNew(ProcessName ProcessName)
        {
            ICountry country = GetCurrentCountry();

            string sFilename = GetFilename(ProcessName);

            if (File.Exists(sFilename))
            {
                File.Delete(string.Format(sFilename));
            }

            using (XmlWriter writer = XmlWriter.Create(sFilename))
            {
                writer.WriteStartDocument();
                writer.WriteStartElement("OptimoData");
                writer.WriteStartElement("Process");
                writer.WriteAttributeString("Country", country.CountryDescription);
                writer.WriteAttributeString("Name", ProcessName.ToString());
                writer.WriteEndElement();
                writer.WriteEndElement();
                writer.WriteEndDocument();
            }
        }

        /// <summary>
        /// Requires that the file exists and that the root's first child is the Process element.
        /// Key and value are escaped, so "a&amp;b" is stored as "a&amp;amp;b" and parses back to
        /// "a&amp;b". No check for an existing key is made, so repeated calls add duplicate
        /// entries.
        /// </summary>
        public static void AddParameter(ProcessName ProcessName, string strKey, string strValue)
        {
            string sFilename = GetFilename(ProcessName);

            XmlDocument doc = new XmlDocument();
            doc.Load(sFilename);

            XmlDocumentFragment xfrag = doc.CreateDocumentFragment();
            xfrag.InnerXml = string.Format("<parameter><key>{0}</key><value>{1}</value></parameter>", SecurityElement.Escape(strKey), SecurityElement.Escape(strValue));
            doc.DocumentElement.FirstChild.AppendChild(xfrag);
            doc.Save(sFilename);
        }

        /// <summary>
        /// Always targets the IxladexDTCs file. The integer count is written unescaped, and the
        /// other fields are escaped like in AddParameter.
        /// </summary>
        public static void AddIxladexDTCParameter(string strKey, string strValue, string description, int instances, string lastInstance)
        {
            string sFilename = GetFilename(ProcessName.IxladexDTCs);

            XmlDocument doc = new XmlDocument();
            doc.Load(sFilename);

            XmlDocumentFragment xfrag = doc.CreateDocumentFragment();
            xfrag.InnerXml = string.Format("<parameter><key>{0}</key><value>{1}</value><instances>{2}</instances><lastInstance>{3}</lastInstance><description>{4}</description></parameter>", SecurityElement.Escape(strKey), SecurityElement.Escape(strValue), instances, SecurityElement.Escape(lastInstance), SecurityElement.Escape(description));
            doc.DocumentElement.FirstChild.AppendChild(xfrag);
            doc.Save(sFilename);
        }

        /// <summary>
        /// Sets the value on every entry whose key matches exactly, so duplicates are all updated.
        /// The file is saved only when something matched. Otherwise the work passes to
        /// AddParameter, which reloads the file from disk.
        /// </summary>
        public static void UpdateParameter( ProcessName ProcessName, string strKey, string strValue )
        {
            string sFilename = GetFilename(ProcessName);

            if (File.Exists(sFilename))
            {
                XmlDocument doc = new XmlDocument();
                doc.Load(sFilename);

                XmlNodeList nodeList = doc.SelectNodes("/OptimoData/Process/parameter");

                bool bUpdated = false;

                foreach (XmlNode node in nodeList)
                {
                    if (node["key"].InnerText == strKey)
                    {
                        node["value"].InnerText = strValue;
                        bUpdated = true;
                    }
                }

                if (!bUpdated)
                {
                    AddParameter(ProcessName, strKey, strValue);
                }
                else
                {
                    doc.Save(sFilename);
                }
            }
            else
            {
                // A missing file is created empty before the first entry is added.
                CreateNew(ProcessName);
                AddParameter(ProcessName, strKey, strValue);
            }
        }

        /// <summary>
        /// Adds "Time" and "Date" entries before the caller's entry, each formatted from the same
        /// local timestamp. The culture is fr-FR when the country is France and en-GB otherwise.
        /// There are three separate load and save cycles.
        /// </summary>
        public static void AddParameterWithDateAndTime(ProcessName ProcessName, string strKey, string strValue)
        {
            string sCulture = GetCulture(GetCurrentCountry().CountryDescription);

            DateTime dtNow = DateTime.Now;

            AddParameter(ProcessName, "Time", dtNow.ToString(new CultureInfo(sCulture).DateTimeFormat.LongTimePattern));
            AddParameter(ProcessName, "Date", dtNow.ToString(new CultureInfo(sCulture).DateTimeFormat.ShortDatePattern));
            AddParameter(ProcessName, strKey, strValue);
        }

        #region Private Methods

        private static string GetFilename(ProcessName ProcessName)
        {
            // {0} is the country description and {1} is the process name. For example,
            // "D:\\{0}\\{1}.xml" with France and Gnss gives D:\France\Gnss.xml.
            return string.Format(ConfigurationManager.AppSettings["XmlLocationOptimo2"], GetCurrentCountry().CountryDescription, ProcessName);
        }

        /// <summary>
        /// This is an internal delegate field rather than a method, so code in the same assembly
        /// can replace the country source. Each call builds a new provider and queries it again.
        /// </summary>
        internal static Func<ICountry> GetCurrentCountry = () =>
        {
            var serverName = ConfigurationManager.AppSettings["ServerName"];
            var databaseName = ConfigurationManager.AppSettings["DatabaseName"];
            CountryDataProvider provider = new CountryDataProvider(serverName, databaseName);
            return provider.ReturnSelectedCountry();
        };

        /// <summary>
        /// The match is exact and case-sensitive, so only "France" selects fr-FR.
        /// </summary>
        private static string GetCulture(string strCountryName)
        {
            switch (strCountryName)
            {
                case "France": return "fr-FR";
                default: return "en-GB";
            }
        }


        #endregion


    }
}
