// Project-own names that no part declares; written from their callers in part 023.
// The values are the tacho-type strings the K-line callers compare against ("2400", "SE5000_Connekt", ... as in 059 and 134).
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Tacho-type names passed as the "tacho" string to the K-line format classes.
    /// </summary>
    public static class Tachos
    {
        public const string T1381 = "1381";
        public const string T1381_1C = "1381_1C";
        public const string T2200 = "2200";
        public const string T2400 = "2400";
        public const string TSE5000 = "SE5000";
        public const string TSE5000Connekt = "SE5000_Connekt";

        public const string TACHO_1324 = "1324";
        public const string TACHO_1381 = T1381;
        public const string TACHO_1381_1C = T1381_1C;
        public const string TACHO_1381_1Cv2 = "1381_1Cv2";
        public const string TACHO_1391 = "1391";
        public const string TACHO_2200 = T2200;
        public const string TACHO_2400 = T2400;
        public const string TACHO_SE5000 = TSE5000;
        public const string TACHO_SE5000_Connekt = TSE5000Connekt;
        public const string TACHO_Smart_2 = "Smart_2";
    }
}

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Configuration
{
    using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;

    /// <summary>
    /// K-line configuration names used by the additional-parameter format classes.
    /// </summary>
    public static class KLineConfiguration
    {
        public static class TachoTypes
        {
            public const string SE5000 = Tachos.TSE5000;
            public const string SE5000_CONNEKT = Tachos.TSE5000Connekt;
            public const string TACHO_TYPE_2200 = Tachos.T2200;
            public const string TACHO_TYPE_2400 = Tachos.T2400;
        }

        public static class GeneralApplicatonVariables
        {
            /// <summary>Tachograph years are counted from 1985 (see 059 FormatSend/DisplayAnnex1bParameters).</summary>
            public const int YEAR_1985_OFFSET = 1985;
        }
    }
}
