/*
 * Builds an unchanging language entry from a single DataRow. The constructor reads the LanguageId,
 * LanguageDesc, CultureCode, ResourceId and IsSupported columns once, and the ILanguageType
 * getters only hand those stored values back.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    using System;
    using System.Data;
    using System.Globalization;
    using Interfaces.DataModels;
    using Common.XCut.Enum;

    public class LanguageType : ILanguageType
    {
        private EnumSupportedLanguage myLanguageId;
        private string myLanguageDesc;
        private string myCultureCode;
        private string myResourceId;
        private bool myIsSupported;

        public LanguageType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            // The column is turned into text and parsed with the invariant culture, so non-numeric
            // text throws FormatException. The integer is then cast to EnumSupportedLanguage
            // without a range check, so a number with no named member is kept as that raw value.
            var tempSettings = int.Parse(dataRow["LanguageId"].ToString(), CultureInfo.InvariantCulture);
            myLanguageId = (EnumSupportedLanguage)tempSettings;
            myLanguageDesc = dataRow["LanguageDesc"].ToString();
            myCultureCode = dataRow["CultureCode"].ToString();
            myResourceId = dataRow["ResourceId"].ToString();
            // bool.Parse takes "True" or "False" in any letter case; a DBNull cell becomes an
            // empty string and throws FormatException.
            myIsSupported = bool.Parse(dataRow["IsSupported"].ToString());
        }

        #region Implementation of ILanguageType

        public EnumSupportedLanguage LanguageId
        {
            get
            {
                return myLanguageId;
            }
        }

        public string Description
        {
            get
            {
                return myLanguageDesc;
            }
        }

        public string CultureCode
        {
            get
            {
                return myCultureCode;
            }
        }

        public string ResourceId
        {
            get
            {
                return myResourceId;
            }
        }

        public bool IsSupported
        {
            get
            {
                return myIsSupported;
            }
        }

        #endregion
    }
}
