/*
 * Builds a read-only country record from one DataRow by parsing its CountryId, AlphaRefTag,
 * CountryDesc and IsSupported columns in the constructor; after that the values are only exposed
 * through getters.
 */
using System;
using System.Data;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using  Enum = Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public class CountryType : ICountryType
    {
        private Enum.EnumSupportedCountry myCountryId;
        private string myAlphaRefTag;
        private string myDescription;
        private bool myIsSupported;

        public CountryType(DataRow dataRow)
        {
            if (dataRow == null)
            {
                // A null row is rejected up front, before any column is read.
                throw new ArgumentNullException("dataRow");
            }

            // A missing column, a DBNull value (whose text is empty) or non-numeric text makes
            // this throw. The cast below does not check that the number is a defined member of the
            // enum.
            int id = int.Parse(dataRow["CountryId"].ToString(), System.Globalization.CultureInfo.InvariantCulture);
            this.myCountryId = (Enum.EnumSupportedCountry)id;
            this.myAlphaRefTag = dataRow["AlphaRefTag"].ToString();
            this.myDescription = dataRow["CountryDesc"].ToString();
            // bool.Parse accepts only "True" or "False" in any letter case, so a column holding 0
            // or 1 throws a FormatException here.
            this.myIsSupported = bool.Parse(dataRow["IsSupported"].ToString());
        }

        public Enum.EnumSupportedCountry CountryId
        {
            get
            {
                return myCountryId;
            }
        }

        public string AlphaRefTag
        {
            get
            {
                return myAlphaRefTag;
            }
        }

        public string Description
        {
            get 
            { 
                return myDescription;                 
            }
        }

        public bool IsSupported
        {
            get
            {
                return myIsSupported;
            }
        }
    }
}
