using System;
using Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using System.Data;
using System.Globalization;

namespace Fenmerex.WP.Applications.WirelessBrake.Libraries.DA.DataModels
{
    /// <summary>
    /// Structure Type for Language
    /// </summary>
    public class LanguageType : ILanguageType
    {
        /// <summary>
        /// Language Identifier
        /// </summary>
        EnumSupportedLanguage myLanguageId;

        /// <summary>
        /// Language Description
        /// </summary>
        string myLanguageDesc;

        /// <summary>
        /// Culture Code
        /// </summary>
        string myCultureCode;

        /// <summary>
        /// Resource Id
        /// </summary>
        string myResourceId;

        /// <summary>
        /// Is Supported
        /// </summary>
        bool myIsSupported;

        /// <summary>
        /// Standard Constructor
        /// </summary>
        /// <param name="dataRow">
        /// The data structure with all the variables.
        /// </param>
        public LanguageType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            int tmpLanguageId;
            // Parsed with the invariant culture from the column's text; a NULL or non-numeric
            // LanguageId throws FormatException.
            tmpLanguageId = Int32.Parse(dataRow["LanguageId"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            // No check is made that the number is a defined EnumSupportedLanguage member;
            // undefined values pass through unchanged.
            this.myLanguageId = (EnumSupportedLanguage)tmpLanguageId;
            
            this.myLanguageDesc = dataRow["LanguageDesc"].ToString();
            // CultureCode is copied as text and not validated here, so an unknown culture name
            // only fails where it is later used.
            this.myCultureCode = dataRow["CultureCode"].ToString();
            this.myResourceId = dataRow["ResourceId"].ToString();
            // Boolean.Parse requires "True" or "False" text; a bit column converts to those, but a
            // NULL or a numeric string throws.
            this.myIsSupported = Boolean.Parse(dataRow["IsSupported"].ToString());
        }

        /// <summary>
        /// Languages Identifier
        /// </summary>
        public EnumSupportedLanguage LanguageId { get { return this.myLanguageId; } }

        /// <summary>
        /// Languages Description
        /// </summary>
        public string Description { get { return this.myLanguageDesc; } }

        /// <summary>
        /// Languages CultureCode
        /// </summary>
        public string CultureCode { get { return this.myCultureCode; } }

        /// <summary>
        /// Languages ResourceId
        /// </summary>
        public string ResourceId { get { return this.myResourceId; } }

        /// <summary>
        /// Is Supported
        /// </summary>
        public bool IsSupported { get { return this.myIsSupported; } }
    }
}
