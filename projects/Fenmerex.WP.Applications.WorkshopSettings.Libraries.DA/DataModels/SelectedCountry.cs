/*
 * Holds one country entry with a description, an integer reference and a selected flag, behind
 * plain get/set properties.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class SelectedCountry : ISelectedCountry
    {
        private string countryDescription;
        private int countryRef;
        private bool isSelectedCountry;

        #region manual clear
        /// <summary>
        /// Resets through the properties. The description becomes an empty string, not null, the
        /// reference 0 and the flag false, so a cleared object differs from a new one, whose
        /// description is null.
        /// </summary>
        public void Clear()
        {
            CountryDescription = string.Empty;
            CountryRef = 0;
            IsSelectedCountry = false;
        }
        #endregion

        #region Properties

        public string CountryDescription
        {
            get { return countryDescription; }
            set { countryDescription = value; }
        }

        public int CountryRef
        {
            get { return countryRef; }
            set { countryRef = value; }
        }

        public bool IsSelectedCountry
        {
            get { return isSelectedCountry; }
            set { isSelectedCountry = value; }
        }
        #endregion
    }
}
