/*
 * Maps one row of a tachograph type table into an object whose identity, image path, capability
 * flags and K, L and W factor ranges are fixed by the constructor. The constructor reads each
 * column by name and parses it, so a missing column, a database null in a parsed column or text
 * that will not parse throws and no object is produced. Four properties (RTC fitted, version,
 * customer type and software build type) stay settable so callers can fill them in later. KLine
 * and ToString are worked out from the stored values on each call.
 */
using System;
using System.Data;
using System.Text;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    /// <summary>
    /// Read only Tacho type, mapped in from SQL
    /// </summary>
    public class TachoType : ITachoType, ITachoTypeExt
    {
        private string myTachoNameId;
        private EnumSupportedTachographModel myTachoId;
        private string myTachoImageName;
        private bool myIsDigital;
        private bool myIsAnalogue;
        private bool myIsRadioStyle;
        private bool myHasDilSwitches;
        /// <summary>
        /// Starts empty rather than null, so Version reads as an empty string until it is set.
        /// </summary>
        private string _sVersion = String.Empty;
        private bool _isRtcFitted;
        private byte _customerType;
        private byte _softwareBuildType;

        public TachoType(DataRow dataRow)
        {
            // Rejects a null row before any column is read; otherwise the indexers below would
            // throw NullReferenceException.
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }
            myTachoNameId = dataRow["TachoNameId"].ToString();
            // Casting an integer to the enum accepts any value, so the check below compares it
            // with the member parsed from EnumName. Enum.Parse is case-sensitive and throws
            // ArgumentException for a name that matches no member.
            int iTachEnum = int.Parse(dataRow["TachoId"].ToString(), CultureInfo.InvariantCulture);
            string strTachEnum = dataRow["EnumName"].ToString();
            var tachId = (EnumSupportedTachographModel)iTachEnum;
            var tachoNameId = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), strTachEnum);
            // Both columns must resolve to the same enum value; for example, TachoId 3 passes only
            // if EnumName names the member whose value is 3.
            if (tachId != tachoNameId)
            {
                throw new InvalidOperationException("Error in TachoType Table. The ID does not match the EnumName.");
            }
            myTachoId = tachId;
            myTachoImageName = dataRow["TachoTypeImageFilePath"].ToString();
            // Boolean.Parse accepts only True or False text, ignoring case and surrounding spaces;
            // a database null becomes an empty string and throws FormatException.
            myIsDigital = Boolean.Parse(dataRow["IsDigital"].ToString());
            myIsAnalogue = Boolean.Parse(dataRow["IsAnalogue"].ToString());

            myIsRadioStyle = Boolean.Parse(dataRow["IsRadioStyle"].ToString());
            myHasDilSwitches = Boolean.Parse(dataRow["HasDilSwitches"].ToString());

            // K-factor
            this.KFactorMin = Convert.ToInt32(dataRow["KFactorMin"]);

            this.KFactorMax = Convert.ToInt32(dataRow["KFactorMax"]);

            // l-factor
            this.LFactorMin = Convert.ToInt32(dataRow["LFactorMin"]);

            this.LFactorMax = Convert.ToInt32(dataRow["LFactorMax"]);

            // w-factor
            this.WFactorMin = Convert.ToInt32(dataRow["WFactorMin"]);

            this.WFactorMax = Convert.ToInt32(dataRow["WFactorMax"]);
        }

        #region ITachoType Members
        public string TachoNameId
        {
            get
            {
                return myTachoNameId;
            }
        }

        public EnumSupportedTachographModel TachoId
        {
            get
            {
                return myTachoId;
            }
        }

        public string TachoImageName
        {
            get { return myTachoImageName; }
        }

        public bool IsDigital
        {
            get { return myIsDigital; }
        }

        public bool IsAnalogue
        {
            get { return myIsAnalogue; }
        }

        public bool IsRadioStyle
        {
            get { return myIsRadioStyle; }
        }

        public bool HasDilSwitches
        {
            get { return myHasDilSwitches; }
        }

        public bool KLine
        {
            // Recomputed on each read: true for any radio-style unit, and true for the
            // QuarirexK2164 model whatever its flags.
            get { return IsRadioStyle || TachoId == EnumSupportedTachographModel.QuarirexK2164; }
        }

        public int KFactorMin { get; private set; }

        public int KFactorMax { get; private set; }

        public int LFactorMin { get; private set; }

        public int LFactorMax { get; private set; }

        public int WFactorMin { get; private set; }

        public int WFactorMax { get; private set; }

        public bool IsRtcFitted
        {
            get
            {
                return _isRtcFitted;
            }
            set
            {
                _isRtcFitted = value;
            }
        }

        public string Version
        {
            get
            {
                return _sVersion;
            }
            set
            {
                _sVersion = value;
            }
        }

        public byte CustomerType 
        {
            get
            {
                return _customerType;
            }
            set
            {
                _customerType = value;
            }    
        }

        public byte SoftwareBuildType 
        {
            get
            {
                return _softwareBuildType;
            }
            set
            {
                _softwareBuildType = value;
            }    
        }
        #endregion

        /// <summary>
        /// Builds a short debug text such as "{ TachoId(QuarirexK2164)  IsDigital }", listing only flags
        /// that are true.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder("{");
            // Only the numeric value -1 suppresses the TachoId part, and any other value is
            // printed even if no enum member has it. With -1 and only IsAnalogue true, the result
            // is "{ IsAnalog }".
            if((int)TachoId != -1)
                sb.AppendFormat(" TachoId({0}) ", TachoId);
            sb.Append(IsAnalogue ? " IsAnalog " : string.Empty)
                .Append(IsDigital ? " IsDigital " : string.Empty)
                .Append(IsRadioStyle ? " IsRadioStyle " : string.Empty)
                .Append(HasDilSwitches ? " HasDilSwitches " : string.Empty);
            sb.Append("}");
            return sb.ToString();
        }

    }
}
