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
        [Description("bg-BG")]
        BulgarianBulgaria = 24,
        [Description("cs-CZ")]
        CzechCzech = 25,
        [Description("da-DK")]
        DanishDenmark = 26,
        [Description("nl-BE")]
        DutchBelgium = 27,
        [Description("nl-NL")]
        DutchNetherlands = 28,
        [Description("en-GB")]
        EnglishUnitedKingdom = 29,
        [Description("fi-FI")]
        FinnishFinland = 30,
        [Description("fr-BE")]
        FrenchBelgium = 31,
        [Description("fr-FR")]
        FrenchFrance = 32,
        [Description("fr-LU")]
        FrenchLuxembourg = 33,
        [Description("de-DE")]
        GermanGermany = 34,
        [Description("de-LU")]
        GermanLuxembourg = 35,
        [Description("de-CH")]
        GermanSwitzerland = 36,
        [Description("hu-HU")]
        HungarianHungary = 37,
        [Description("it-IT")]
        ItalianItaly = 38,
        [Description("pl-PL")]
        PolishPoland = 39,
        [Description("pt-PT")]
        PortuguesePortugal = 40,
        [Description("ro-RO")]
        RomanianRomania = 41,
        [Description("ru-RU")]
        RussianRussia = 42,
        [Description("sr-Latn-RS")]
        SerbianSerbia = 43,
        [Description("es-ES")]
        SpanishSpain = 44,
        [Description("sv-SE")]
        SwedishSweden = 45,
        [Description("tr-TR")]
        TurkishTurkey = 46,
        [Description("uk-UA")]
        UkrainianUkraine = 47,
    }
}
