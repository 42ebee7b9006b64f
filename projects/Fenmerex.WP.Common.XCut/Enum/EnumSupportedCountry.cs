namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Supported Country
    /// </summary>
    public enum EnumSupportedCountry
    {
        /// <summary>
        /// No information available
        /// </summary>
        No_Information_Available = 0,

        /// <summary>
        /// Austria
        /// </summary>
        Austria = 1,

        /// <summary>
        /// Belgium
        /// </summary>
        Belguim = 6,

        /// <summary>
        /// Bulgaria
        /// </summary>
        Bulgaria = 7,

        /// <summary>
        /// Croatia
        /// </summary>
        Croatia = 25,

        /// <summary>
        /// Czech_Republic
        /// </summary>
        Czech_Republic = 12,

        /// <summary>
        /// Denmark
        /// </summary>
        Denmark = 14,

        /// <summary>
        /// Estonia
        /// </summary>
        Estonia = 16,

        /// <summary>
        /// Finland
        /// </summary>
        Finland = 18,

        /// <summary>
        /// France
        /// </summary>
        France = 17,

        /// <summary>
        /// Germany
        /// </summary>
        Germany = 13,

        /// <summary>
        /// Greece
        /// </summary>
        Greece = 23,

        /// <summary>
        /// Hungary
        /// </summary>
        Hungary = 24,

        /// <summary>
        /// Ireland
        /// </summary>
        Ireland = 27,

        /// <summary>
        /// Italy
        /// </summary>
        Italy = 26,

        /// <summary>
        /// Latvia
        /// </summary>
        Latvia = 32,

        /// <summary>
        /// Lithuania
        /// </summary>
        Lithuania = 31,

        /// <summary>
        /// Luxembourg
        /// </summary>
        Luxembourg = 30,

        /// <summary>
        /// NL
        /// </summary>
        The_Netherlands = 38,

        /// <summary>
        /// NO
        /// </summary>
        Norway = 37,

        /// <summary>
        /// PL
        /// </summary>
        Poland = 40,

        /// <summary>
        /// PT
        /// </summary>
        Portugal = 39,

        /// <summary>
        /// RO
        /// </summary>
        Romania = 41,

        /// <summary>
        /// RU
        /// </summary>
        Russian_Federation = 43,

        /// <summary>
        /// SI
        /// </summary>
        Slovenia = 46,

        /// <summary>
        /// SRB
        /// </summary>
        Serbia = 52,

        /// <summary>
        /// Spain
        /// </summary>
        Spain = 15,

        /// <summary>
        /// Sweden
        /// </summary>
        Sweden = 44,

        /// <summary>
        /// Switzerland
        /// </summary>
        Switzerland = 10,

        /// <summary>
        /// Turkey
        /// </summary>
        Turkey = 48,

        /// <summary>
        /// UA
        /// </summary>
        Ukraine = 49,

        /// <summary>
        /// United_Kingdom
        /// </summary>
        United_Kingdom = 21,
        AU_AUSTRALIA = Australia,
        Australia = 54,
        Brazil = 55,
        CANADA = 56,
        CC2010IA = 57,
        DE_GERMANY = Germany,
        EU = 59,
        FRANCE = France,
        India = 61,
        KOREA = 62,
        NA_NORTH_AMERICA = NORTH_AMERICA,
        NETHERLANDS = The_Netherlands,
        NORTH_AMERICA = 65,
        NORWAY = Norway,
        Netherlands = The_Netherlands,
        NewZealand = 68,
        POLAND = Poland,
        PortugalTyreValue = 70,
        SYLELIA_LABELS_UNITED_STATES = 71,
        SouthAfrica = 72,
        SpainPortugal = 73,
        USA = UnitedStates,
        UnitedStates = 75,

        // The two-letter names the bench-test chart pages (part 172) switch on. Each is the member that holds the
        // country, or EnumCountry's value for it (the values of both enums are one numbering); GB (beside UK),
        // ME and XK have no value in the code and take numbers of their own.
        AT = Austria,
        BE = Belguim,
        BiH = 8,
        CZ = Czech_Republic,
        DE = Germany,
        ES = Spain,
        FI = Finland,
        FR = France,
        GR = Greece,
        HR = Croatia,
        HU = Hungary,
        IE = Ireland,
        IS = 28,
        IT = Italy,
        KZ = 29,
        MT = 33,
        NL = The_Netherlands,
        NO = Norway,
        PL = Poland,
        PT = Portugal,
        SE = Sweden,
        SI = Slovenia,
        SK = 45,
        SM = 42,
        TR = Turkey,
        UK = United_Kingdom,
        GB = 76,
        ME = 77,
        XK = 78,

        // The Australian country setting the calibration warning page compares with.
        AUS = Australia,
    }
}
