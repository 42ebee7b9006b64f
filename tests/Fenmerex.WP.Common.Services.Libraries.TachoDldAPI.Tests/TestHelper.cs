/*
 * Test support that reads a file's raw bytes, parses space-separated hex text into bytes, and
 * returns the string lists made by IDownloadBuilder implementations, one for each kind of
 * download. The class has no fields, so each call stands alone and the calls can be made in any
 * order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using NUnit.Framework;
using Fenmerex.WP.Common.Services.Libraries.PulseCapture;
using Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test.DownloadBuilders;


namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPI.Test
{
    class TestHelper
    {
        /// <summary>
        /// Returns the file's bytes unchanged and does no hex parsing. Code page 28591 (ISO-8859-1)
        /// maps each byte 0–255 to the char with the same value and back, so decoding on read and
        /// encoding here give back the same bytes.
        /// </summary>
        internal byte[] ArrayFromHexFile(string fileName)
        {
            // FileMode.Open throws if the file does not exist.
            FileStream stream = File.Open(fileName, FileMode.Open, FileAccess.Read);
            StreamReader reader = new StreamReader(stream, (Encoding.GetEncoding(28591)));
            string fileContent = reader.ReadToEnd();
            byte[] hexBytes = Encoding.GetEncoding(28591).GetBytes(fileContent);
            reader.Close();
            stream.Close();
            return hexBytes;
        }
        /// <summary>
        /// Turns text such as "0A FF 1B" into {0x0A, 0xFF, 0x1B}. The text is split on single
        /// spaces only, so pairs need exactly one space between them.
        /// </summary>
        internal Byte[] HexStringToByteArray (string hexString)
        {
            List<byte> byteList = new List<byte>();
            foreach (string hexPair in hexString.Split(' '))
            {
                // Each token is read as base 16. A value above FF, such as "100", throws
                // OverflowException.
                byteList.Add(Convert.ToByte(hexPair, 16));
            }
            return byteList.ToArray();
        }

        /// <summary>
        /// Each Create method builds a new builder and returns its list, so every call gives a
        /// separate list. The builder class decides what the list holds.
        /// </summary>
        internal List<string> CreateFullDownloadData()
        {
            IDownloadBuilder fullDownloadBuild = new FullDownloadBuilder();
            return fullDownloadBuild.BuildDownload();
        }
        internal List<string> CreateLastDownloadData()
        {
            IDownloadBuilder lastDownloadBuild = new LastDownloadBuilder();
            return lastDownloadBuild.BuildDownload();
        }
        internal List<string> CreateOverviewDownloadData()
        {
            IDownloadBuilder overviewDownloadBuild = new OverviewDownloadBuilder();
            return overviewDownloadBuild.BuildDownload();
        }
        internal List<string> CreateActivitiesDownloadData()
        {
            IDownloadBuilder activitiesDownloadBuild = new ActivitiesDownloadBuilder();
            return activitiesDownloadBuild.BuildDownload();
        }
        internal List<string> CreateEventsAndFaultsDownloadData()
        {
            IDownloadBuilder eventsAndFaultsDownloadBuild = new EventsAndFaultsDownloadBuilder();
            return eventsAndFaultsDownloadBuild.BuildDownload();
        }
        internal List<string> CreateTechnicalDownloadData()
        {
            IDownloadBuilder technicalDataDownloadBuild = new TechnicalDataDownloadBuilder();
            return technicalDataDownloadBuild.BuildDownload();
        }
        internal List<string> CreateDetailedSpeedDownloadData()
        {
            IDownloadBuilder detailedSpeedDownloadBuild = new DetailedSpeedDownloadBuilder();
            return detailedSpeedDownloadBuild.BuildDownload();
        }
        internal List<string> CreateD1D2DownloadData()
        {
            IDownloadBuilder D1D2DownloadBuild = new D1D2DownloadBuilder();
            return D1D2DownloadBuild.BuildDownload();
        }
        internal List<string> CreateVehicleSpeedDownloadData()
        {
            IDownloadBuilder vehicleSpeedDownloadBuild = new VehicleSpeedDownloadBuilder();
            return vehicleSpeedDownloadBuild.BuildDownload();
        }
        
        /// <summary>
        /// Follows the same pattern as the methods above, with the engine speed builder.
        /// </summary>
        internal List<string> CreateEngineSpeedDownloadData()
        {
            IDownloadBuilder engineSpeedDownloadBuild = new EngineSpeedDownloadBuilder();
            return engineSpeedDownloadBuild.BuildDownload();
        }
    }
}
