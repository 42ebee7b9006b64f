/*
 * Holds a country's description and integer reference as a plain data model, and Clear returns
 * both to blank values.
 */
using System;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class Country : ICountry
    {
        private string _countryDescription;
        private int _countryRef;


        public string CountryDescription
        {
            get { return _countryDescription; }
            set { _countryDescription = value; }
        }


        public int CountryRef
        {
            get { return _countryRef; }
            set { _countryRef = value; }
        }


        /// <summary>
        /// Resets to an empty description and reference 0 rather than null, so reads after Clear
        /// still see a non-null string.
        /// </summary>
        public void Clear()
        {
            CountryDescription = string.Empty;
            CountryRef = 0;
        }


        public bool PropertyValidated {
            get { throw new NotSupportedException(); }
        }
    }
}
