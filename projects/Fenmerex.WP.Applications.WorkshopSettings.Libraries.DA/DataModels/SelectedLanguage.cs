/*
 * Holds one language entry plus a flag marking it as the selected one: a description, an integer
 * reference, and culture and keyboard strings, each a private field behind a get/set property.
 * Unlike SelectedCountry it has no Clear, so resetting means setting each property; a new instance
 * starts with null strings, 0 and false.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class SelectedLanguage : ISelectedLanguage
    {
        private string languageDescription;
        private int languageRef;
        private bool isSelectedLanguage;
        private string culture;
        private string keyboard;

        public string LanguageDescription
        {
            get { return languageDescription; }
            set { languageDescription = value;}
        }
        public int LanguageRef
        {
            get { return languageRef; }
            set { languageRef = value; }
        }
        public bool IsSelectedLanguage
        {
            get { return isSelectedLanguage; }
            set { isSelectedLanguage = value; }
        }

        public string Culture
        {
            get { return culture; }
            set { culture = value; }
        }

        public string Keyboard
        {
            get { return keyboard; }
            set { keyboard = value; }
        }
    }
}
