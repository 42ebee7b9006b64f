using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Defines the languages supported by the WPUtility tool.
    /// </summary>
    public enum EnumSupportedLanguage
    {
        /// <summary>
        /// Bulgarian (Bulgaria)
        /// </summary>
        [Description("bg-BG")]
        Bulgarian_Bulgaria,

        /// <summary>
        /// Czech (Czech Republic)
        /// </summary>
        [Description("cs-CZ")]
        Czech_CzechRepublic,

        /// <summary>
        /// Danish (Denmark)
        /// </summary>
        [Description("da-DK")]
        Danish_Denmark,

        /// <summary>
        /// Dutch (Belgium)
        /// </summary>
        [Description("nl-BE")]
        Dutch_Belgium,

        /// <summary>
        /// Dutch (The Netherlands)
        /// </summary>
        [Description("nl-NL")]
        Dutch_TheNetherlands,

        /// <summary>
        /// English (United Kingdom)
        /// </summary>
        [Description("en-GB")]
        English_UK,

        /// <summary>
        /// Finnish (Finland)
        /// </summary>
        [Description("fi-FI")]
        Finnish_Finland,

        /// <summary>
        /// French (Belgium)
        /// </summary>
        [Description("fr-BE")]
        French_Belgium,

        /// <summary>
        /// French (France)
        /// </summary>
        [Description("fr-FR")]
        French_France,

        /// <summary>
        /// French (Luxembourg)
        /// </summary>
        [Description("fr-LU")]
        French_Luxembourg,

        /// <summary>
        /// German (Germany)
        /// </summary>
        [Description("de-DE")]
        German_Germany,

        /// <summary>
        /// German (Luxembourg)
        /// </summary>
        [Description("de-LU")]
        German_Luxembourg,

        /// <summary>
        /// German (Switzerland)
        /// </summary>
        [Description("de-CH")]
        German_Switzerland,

        /// <summary>
        /// Italian (Italy)
        /// </summary>
        [Description("it-IT")]
        Italian_Italy,

        /// <summary>
        /// Polish (Poland)
        /// </summary>
        [Description("pl-PL")]
        Polish_Poland,

        /// <summary>
        /// Portuguese (Portugal)
        /// </summary>
        [Description("pt-PT")]
        Portuguese_Portugal,

        /// <summary>
        /// Romanian (Romania)
        /// </summary>
        [Description("ro-RO")]
        Romanian_Romania,

        /// <summary>
        /// Russian (Russia)
        /// </summary>
        [Description("ru-RU")]
        Russian_Russia,

        /// <summary>
        /// Spanish (Spain)
        /// </summary>
        [Description("es-ES")]
        Spanish_Spain,

        /// <summary>
        /// Serbian (Serbia) [Latin]
        /// </summary>
        [Description("sr-Latn-RS")]
        Serbian_Serbia,

        /// <summary>
        /// Swedish (Sweden)
        /// </summary>
        [Description("sv-SE")]
        Swedish_Sweden,

        /// <summary>
        /// Turkish (Turkey)
        /// </summary>
        [Description("tr-TR")]
        Turkish_Turkey,

        /// <summary>
        /// Ukrainian (Ukraine)
        /// </summary>
        [Description("uk-UA")]
        Ukrainian_Ukraine,

        /// <summary>
        /// Hungarian (Hungary)
        /// </summary>
        [Description("hu-HU")]
        Hungarian_Hungary,
        BulgarianBulgaria = 24,
        CzechCzech = 25,
        DanishDenmark = 26,
        DutchBelgium = 27,
        DutchNetherlands = 28,
        EnglishUnitedKingdom = 29,
        FinnishFinland = 30,
        FrenchBelgium = 31,
        FrenchFrance = 32,
        FrenchLuxembourg = 33,
        GermanGermany = 34,
        GermanLuxembourg = 35,
        GermanSwitzerland = 36,
        HungarianHungary = 37,
        ItalianItaly = 38,
        PolishPoland = 39,
        PortuguesePortugal = 40,
        RomanianRomania = 41,
        RussianRussia = 42,
        SerbianSerbia = 43,
        SpanishSpain = 44,
        SwedishSweden = 45,
        TurkishTurkey = 46,
        UkrainianUkraine = 47,
    }
}
