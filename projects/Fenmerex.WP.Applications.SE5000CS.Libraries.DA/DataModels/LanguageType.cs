/*
 * Builds a read-only language record from one database row. The constructor converts five columns
 * once, and the getters only return the stored values. The LanguageDesc column is exposed under
 * the name Description.
 */
#region NameSpaces

using System;
using System.Data;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using static System.Globalization.CultureInfo;
#endregion



namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels
{
    public class LanguageType : ILanguageType
    {
        #region data members

        private EnumSupportedLanguage myLanguageId;

        private string myLanguageDesc;

        private string myCultureCode;

        private string myResourceId;

        private bool myIsSupported;

        #endregion


        #region constructor

        public LanguageType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            // LanguageId is parsed as culture-independent text, so a non-numeric or DBNull value
            // throws FormatException. A missing column throws before any field is assigned.
            Int32 enumValue = Int32.Parse(dataRow["LanguageId"].ToString(), InvariantCulture);

            // The enum cast accepts any integer, including one that names no EnumSupportedLanguage
            // member.
            this.myLanguageId = (EnumSupportedLanguage)enumValue;
            this.myLanguageDesc = dataRow["LanguageDesc"].ToString();
            // CultureCode and ResourceId are copied as text with no format check, and they are
            // never null here because ToString is called on the column value.
            this.myCultureCode = dataRow["CultureCode"].ToString();
            this.myResourceId = dataRow["ResourceId"].ToString();
            // Boolean.Parse accepts only true or false text, in any case, so a column holding 1 or
            // 0 as text throws.
            this.myIsSupported = Boolean.Parse(dataRow["IsSupported"].ToString());
            
        }
        #endregion



        #region properties

        public EnumSupportedLanguage LanguageId
        {
            get { return this.myLanguageId;  }
        }

        public string Description
        {
            get { return this.myLanguageDesc;}
        }

        public string CultureCode
        {
            get { return this.myCultureCode;  }
        }

        public string ResourceId
        {
            get { return this.myResourceId; }
        }


        public bool IsSupported
        {
            get { return this.myIsSupported;  }
        }


        #endregion
    }
}
