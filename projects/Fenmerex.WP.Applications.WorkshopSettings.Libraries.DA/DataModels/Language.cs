/*
 * Carries one language entry: its description, an integer reference, a culture string and a
 * keyboard string, each held in a private field behind a plain get/set property. Nothing here
 * checks the values or ties the culture to the keyboard.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class Language : ILanguage
    {
        private string languageDescription;
        private int languageRef;
        private string culture;
        private string keyboard;

        public string LanguageDescription
        {
            get { return languageDescription; }
            set { languageDescription = value; }
        }
        public int LanguageRef
        {
            get { return languageRef; }
            set { languageRef = value; }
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
