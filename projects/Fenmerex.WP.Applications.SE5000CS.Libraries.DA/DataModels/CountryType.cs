/*
 * Builds a read-only country record from one database row. The constructor reads and converts four
 * columns once, and the properties only return the stored values, so the object never changes
 * afterwards.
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
    public class CountryType : ICountryType
    {
        #region data fields
        private EnumSupportedCountry myCountryId;
        private string myAlphaRefTag;
        private string myDescription;
        private bool myIsSupported;

        #endregion


        #region constructor

        public CountryType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                throw new ArgumentNullException("dataRow");
            }

            // CountryId is read as text and parsed with the invariant culture. Non-numeric text or
            // a DBNull column throws FormatException, and a missing column name throws from the
            // row indexer before any field is set.
            Int32 enumValue = Int32.Parse(dataRow["CountryId"].ToString(), InvariantCulture);

            // The cast does not check the number against the enum, so an undefined id such as 999
            // is stored as it is.
            this.myCountryId = (EnumSupportedCountry)enumValue;
            this.myAlphaRefTag = dataRow["AlphaRefTag"].ToString();            
            this.myDescription = dataRow["CountryDesc"].ToString();            
            // Boolean.Parse accepts only the words true or false, in any case. Text such as 1 or 0
            // throws FormatException.
            this.myIsSupported = Boolean.Parse(dataRow["IsSupported"].ToString());            
        }
        #endregion



        #region properties

        public EnumSupportedCountry CountryId
        {
            get { return this.myCountryId;  }
        }

        public string AlphaRefTag
        {
            get { return this.myAlphaRefTag;  }
        }

        public string Description
        {
            get { return this.myDescription;  }
        }

        public bool IsSupported
        {
            get { return this.myIsSupported;  }
        }
        #endregion
    }
}
