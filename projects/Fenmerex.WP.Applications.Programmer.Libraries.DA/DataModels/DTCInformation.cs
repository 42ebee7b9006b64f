/*
 * Turns a raw diagnostic trouble code byte array into a hex or decimal code string and looks up a
 * localized description for it in WPResources. Each constructor first stores the numeric value of
 * the format as ByteSize, then formats the code, then resolves the description. ByteSize must be
 * set first, because the resource-key builders read it to strip leading zero bytes. Two key
 * builders exist: a general one, and one used for two tachograph models that gives two codes their
 * own suffix. A third constructor adds an instance count and last-instance text, which switches
 * ToString to its longer form.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Common.XCut.Enum;
using System.Collections;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class DTCInformation : IDTCInformation
    {
        private bool _containsDetailedData;
        private readonly QuarirexDtcRecord _dtcRecord;

        /// <summary>
        /// The numeric value of each member doubles as ByteSize. ShowMemCode prints one byte in
        /// decimal, and Show2Bytes and Show3Bytes print that many hex bytes. Every other value,
        /// including those above 4, falls through to four hex bytes in FormatDTCCode. Only the
        /// values 3 and 4 trigger zero-prefix trimming in the key builders.
        /// </summary>
        public enum DTCCodeFormat : byte
        { 
            ShowMemCode = 1,
            Show2Bytes = 2, 
            Show3Bytes = 3,
            Show4Bytes = 4,
            CALIFORNIA = 5,
            QUARIREX_DIGITAL = 6,
            QUARIREX_DIGITAL_2014 = 7,
            ThreeBytesEeprom = 8,
        }

        #region Private DTC Variables
        /// <summary>
        /// Maps a trimmed code to a letter that is appended to its resource key, so "2380" looks up
        /// "DTCX0x2380B" instead of "DTCX0x2380". Lookups are exact and case-sensitive.
        /// BitConverter produces uppercase hex, which is why the keys are written in uppercase.
        /// </summary>
        private readonly Hashtable hashPreferredStrings = new Hashtable {  {"2380", "B" },{"900A", "A"}, {"900B", "B"},{"900F", "B"},{"9010", "B"},
                                                    {"9051", "B"},{"9052", "A"},{"9060", "A"},{"9061", "A"},{"9062", "B"},
                                                    {"9063", "A"},{"9064", "B"},{"9430", "B"},{"A00C", "B"},{"A050", "A"},
                                                    {"A400", "A"},{"A423", "A"},{"A822", "B"}
                                                  };

        private readonly Dictionary<byte, string> quarirexDtcMap = new Dictionary<byte, string>
                                                                  {
                                                                      {1, "000139"},
                                                                      {2, "000139"},
                                                                      {4, "000C31"},
                                                                      {5, "000139"},
                                                                      {6, "000800"},
                                                                      {7, "000139"},
                                                                      {9, "000D33"},
                                                                      {10, "003000"},
                                                                      {12, "0005B2"},
                                                                      {13, "000A70"},
                                                                      {14, "000B78"},
                                                                      {16, "002508"},
                                                                      {17, "002452"},
                                                                      {18, "002452"},
                                                                      {19, "002004"},
                                                                      {20, "002380"},
                                                                      {21, "002180"},
                                                                      {22, "002280"},
                                                                      {23, "002452"},
                                                                      {24, "002452"},
                                                                      {25, "0005B1"},
                                                                      {28, "001260"},
                                                                      {29, "0005B1"},
                                                                      {30, "0005B1"},
                                                                      {31, "000004"},
                                                                      {34, "0005B3"},
                                                                      {36, "0005B3"},
                                                                      {37, "0005B3"},
                                                                      {39, "000660"},
                                                                      {40, "000400"},
                                                                      {41, "000400"},
                                                                      {42, "000200"},
                                                                      {43, "000200"},
                                                                      {44, "000200"},
                                                                      {45, "000200"},
                                                                      {46, "000200"},
                                                                      {47, "000200"},
                                                                      {48, "000200"},
                                                                      {49, "0005B3"},
                                                                      {50, "0005B3"},
                                                                      {51, "0005B3"},
                                                                      {52, "0005B3"},
                                                                      {53, "0005B3"},
                                                                      {54, "0005B3"},
                                                                      {56, "0005B3"},
                                                                      {57, "0005B3"},
                                                                      {58, "000500"},
                                                                      {59, "000500"},
                                                                      {60, "000300"},
                                                                      {61, "000300"},
                                                                      {62, "000300"},
                                                                      {63, "000300"},
                                                                      {64, "000300"},
                                                                      {65, "000300"},
                                                                      {66, "000300"},
                                                                      {67, "0005B3"},
                                                                      {68, "0005B3"},
                                                                      {69, "0005B3"},
                                                                      {70, "0005B3"},
                                                                      {71, "0005B3"},
                                                                      {72, "0005B4"},
                                                                      {74, "0005B3"},
                                                                      {75, "0005B3"},
                                                                      {76, "0001C0"},
                                                                      {77, "0005B3"},
                                                                      {78, "0005B3"},
                                                                      {79, "0005B3"},
                                                                      {80, "002280"},
                                                                      {82, "D80000"},
                                                                      {83, "C46B00"},
                                                                      {84, "0xD90000"},
                                                                      {85, "C25900"},
                                                                      {86, "F01762"},
                                                                      {87, "002380"},
                                                                  };

        #endregion

        #region Constructors

        /// <summary>
        /// Uses the general key builder for the description, whatever tachograph produced the code.
        /// </summary>
        public DTCInformation(Byte[] dtcCode, DTCCodeFormat dtcCodeFormat)
        {
            this.ByteSize = (byte)dtcCodeFormat;
            this.DTCCode = this.FormatDTCCode(dtcCode, dtcCodeFormat);
            this.DTCDescription = this.GetDTCDescriptionFromCode();
        }

        public DTCInformation(byte[] dtcCode, DTCCodeFormat dtcCodeFormat, EnumSupportedTachographModel tachoId)
        {
            this.ByteSize = (byte)dtcCodeFormat;
            this.DTCCode = this.FormatDTCCode(dtcCode, dtcCodeFormat);
            
           
            // Only these two models use the key builder with the "2280C" and "2380D" overrides.
            // Every other model, including any added to the enum later, uses the general lookup.
            if((tachoId == EnumSupportedTachographModel.VITALOGRAPH_DTCO_1381_5 )||
               (tachoId == EnumSupportedTachographModel.VITALOGRAPH_1381_R2_5))
            {
                this.DTCDescription = this.GetQuarirexDTCDescriptionFromCode();
            }
            else
            {
                this.DTCDescription = this.GetDTCDescriptionFromCode();
            }
        }
        /// <summary>
        /// InstanceCount and LastInstance are set only here. Objects built by the other
        /// constructors keep 0 and null, and their ToString omits both values.
        /// </summary>
        public DTCInformation(Byte[] dtcCode, DTCCodeFormat dtcCodeFormat, int instanceCount, String lastInstance) :
            this(dtcCode, dtcCodeFormat)
        {
            this.InstanceCount = instanceCount;
            this.LastInstance = lastInstance;
            this._containsDetailedData = true;
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// The longer form appends the count and the last instance after a space. For example,
        /// count 3 and last instance "x" give "DTC = 2380 Description = ... Count = 3 x".
        /// </summary>
        public override string ToString()
        {
            if (this._containsDetailedData)
            {
                return  string.Format("DTC = {0} Description = {1} Count = {2} {3}", 
                DTCCode, 
                DTCDescription,
                this.InstanceCount,
                this.LastInstance);
            }

            return string.Format("DTC = {0} Description = {1}", DTCCode, DTCDescription);
        }

        #endregion

        #region Private methods

        /// <summary>
        /// Bytes are written in reverse order, last byte first, so the array is treated as least
        /// significant byte first.
        /// </summary>
        private string FormatDTCCode(byte[] dtcCode, DTCCodeFormat numOfBytesToFormat)
        {

            // Any array shorter than four bytes yields eight question marks. This also applies to
            // ShowMemCode and Show2Bytes, even though they read fewer bytes. The description
            // lookup then uses that text as part of its key, which normally falls back to
            // DtcNoInformation.
            if (dtcCode == null || dtcCode.Length < 4)
                return "????????";

            // Prints the first byte as a decimal number, with no hex and no padding. For example,
            // 0x0C becomes "12". Because ByteSize is 1, no trimming happens when the key is built.
            if (numOfBytesToFormat == DTCCodeFormat.ShowMemCode)
            {
                //this is a memory type DTC
                return dtcCode[0].ToString();
            }

            if (numOfBytesToFormat == DTCCodeFormat.Show2Bytes)
            {
                // BitConverter.ToString on a one-byte array returns two uppercase hex digits with
                // no dash. For example, {0x80, 0x23, 0x00, 0x00} gives "2380".
                return string.Format("{0}{1}",
                        BitConverter.ToString(new byte[] { dtcCode[1] }),
                       BitConverter.ToString(new byte[] { dtcCode[0] }));
                
            }

            if (numOfBytesToFormat == DTCCodeFormat.Show3Bytes)
            {
                // For example, {0x80, 0x23, 0x00, 0x00} gives "002380". CodeForResource later
                // trims the leading "00".
                return (string.Format("{0}{1}{2}",
                       BitConverter.ToString(new byte[] { dtcCode[2] }),
                       BitConverter.ToString(new byte[] { dtcCode[1] }),
                       BitConverter.ToString(new byte[] { dtcCode[0] })));
            }

            // For example, {0x80, 0x23, 0x00, 0x00} gives "00002380". The same text is produced
            // for CALIFORNIA and the other formats above 4, but their ByteSize is not 4, so the
            // leading zeros stay in the resource key.
            return string.Format("{0}{1}{2}{3}",
                                 BitConverter.ToString(new byte[] { dtcCode[3] }),
                                 BitConverter.ToString(new byte[] { dtcCode[2] }),
                                 BitConverter.ToString(new byte[] { dtcCode[1] }),
                                 BitConverter.ToString(new byte[] { dtcCode[0] }));
        }


        private string GetDTCDescriptionFromCode()
        {
            // GetString with a null culture uses the current UI culture. If no entry exists for
            // the built key, the text under "DtcNoInformation" is returned instead. The key is
            // built twice, and both builds give the same string.
            var result = WPResources.ResourceManager.GetString(this.CodeForResource(this.DTCCode), null) == null ? 
                            WPResources.ResourceManager.GetString("DtcNoInformation", null) : 
                            WPResources.ResourceManager.GetString(this.CodeForResource(this.DTCCode), null);

            return result;
        }

        /// <summary>
        /// Builds the resource key "DTCX0x" + trimmed code + optional suffix. Trace: ByteSize 4
        /// with "00002380" trims to "2380", the table adds "B", and the result is "DTCX0x2380B".
        /// </summary>
        private string CodeForResource(string dtcCode)
        {
            string resCode = dtcCode;

            // Only one leading zero byte is removed for three-byte codes. For example, "0005B3"
            // becomes "05B3", and "12ABCD" stays unchanged.
            if (this.ByteSize == 3)
            {
                if (dtcCode.StartsWith("00"))
                {
                    resCode = dtcCode.Substring(2);
                }
            }

            // Four-byte codes lose their first two bytes only when both are zero. "00A00C00" does
            // not start with "0000", so it keeps all eight digits, and its key becomes
            // "DTCX0x00A00C00".
            if (this.ByteSize == 4)
            {
                if (dtcCode.StartsWith("0000"))
                {
                    resCode = dtcCode.Substring(4);
                }
            }

            // Codes not found in the table get no suffix. "900A" becomes "900AA", while "1234"
            // stays "1234".
            string subCode = this.hashPreferredStrings.ContainsKey(resCode) ? this.hashPreferredStrings[resCode].ToString() : string.Empty;
            if (subCode != string.Empty)
            {
                resCode += subCode;
            }

            return "DTCX0x" + resCode;
        }

        /// <summary>
        /// Same fallback as GetDTCDescriptionFromCode, but the key comes from
        /// QuarirexCodeForResource.
        /// </summary>
        private string GetQuarirexDTCDescriptionFromCode()
        {
            var result = WPResources.ResourceManager.GetString(this.QuarirexCodeForResource(this.DTCCode), null) == null ?
                            WPResources.ResourceManager.GetString("DtcNoInformation", null) :
                            WPResources.ResourceManager.GetString(this.QuarirexCodeForResource(this.DTCCode), null);

            return result;
        }
        /// <summary>
        /// Trims in the same way as CodeForResource, then applies its own suffixes for two codes
        /// before falling back to the shared table.
        /// </summary>
        private string QuarirexCodeForResource(string dtcCode)
        {
            string resCode = dtcCode;

            if (this.ByteSize == 3)
            {
                if (dtcCode.StartsWith("00"))
                {
                    resCode = dtcCode.Substring(2);
                }
            }

            if (this.ByteSize == 4)
            {
                if (dtcCode.StartsWith("0000"))
                {
                    resCode = dtcCode.Substring(4);
                }
            }

            // "2280" has no entry in the shared table and would otherwise get no suffix. "2380"
            // would get "B" from the table; here it gets "D" instead, so its key becomes
            // "DTCX0x2380D".
            if(resCode ==  "2280")
            {
                resCode ="2280C";
            }
            else if (resCode == "2380")
            {
                resCode = "2380D";
            }
            else
            {
                // All other codes use the same suffix table as the general lookup. For example,
                // "9052" becomes "9052A".
                string subCode = this.hashPreferredStrings.ContainsKey(resCode) ? this.hashPreferredStrings[resCode].ToString() : string.Empty;
                if (subCode != string.Empty)
                {
                    resCode += subCode;
                }
            }

            return "DTCX0x" + resCode;
        }
        #endregion

        #region IDTCInformation Members

        public string DTCCode { get; private set; }

        public string DTCDescription { get; private set; }

        /// <summary>
        /// Remains 0 unless the detailed constructor was used.
        /// </summary>
        public int InstanceCount { get; private set; }

        private String lastInstance;
        public string LastInstance
        {
            get { return lastInstance; }
            set { lastInstance = value; }
        }

        /// <summary>
        /// Holds the numeric value of the DTCCodeFormat passed in, not the length of the byte
        /// array, so CALIFORNIA gives 5.
        /// </summary>
        public Int32 ByteSize { get; private set; }
        #endregion

    }
}
