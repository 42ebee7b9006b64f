/*
 * Read-only language record built from a settings row; SettingsDataProvider.CurrentLanguage
 * creates it this way from the first row of its query. The constructor converts five columns once,
 * and each getter returns its stored copy.
 */
using Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.Enum;
using System;
using System.Data;
using System.Globalization;

namespace Fenmerex.WP.Applications.ApplicationSheet.Libraries.DA.DataModels
{
    public class LanguageType : ILanguageType
    {
        #region Fields
        private readonly EnumSupportedLanguage myLanguageId = default(EnumSupportedLanguage);
        private readonly string myLanguageDesc = string.Empty;
        private readonly string myCultureCode = string.Empty;
        private readonly string myResourceId = string.Empty;
        private readonly bool myIsSupported;
        #endregion

        #region Constructors

        /// <summary>
        /// A null row throws ArgumentNullException. A missing column makes the DataRow indexer
        /// throw ArgumentException, so construction either fills every field or produces no
        /// instance.
        /// </summary>
        public LanguageType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }
            // This uses the same conversion as the country id: invariant-culture int.Parse, then
            // an enum cast with no range check. Empty or non-numeric text throws FormatException.
            myLanguageId = (EnumSupportedLanguage)int.Parse(dataRow["LanguageId"].ToString(), CultureInfo.InvariantCulture);
            myLanguageDesc = dataRow["LanguageDesc"].ToString();
            myCultureCode = dataRow["CultureCode"].ToString();
            myResourceId = dataRow["ResourceId"].ToString();
            myIsSupported = bool.Parse(dataRow["IsSupported"].ToString());
        }

        #endregion

        #region Properties
        public EnumSupportedLanguage LanguageId
        {
            get
            {
                return myLanguageId;
            }
        }

        /// <summary>
        /// This property is exposed as Description but is backed by the LanguageDesc column.
        /// </summary>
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
