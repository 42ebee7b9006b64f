// Declared in no part: EnumCountryCodes and EnumRollingRoadTypes are compared with the int ids that the database
// returns (ICountry.CountryRef, IRollingRoadType.RollingRoadId) and used as case labels in RollingRoadSelectModel (057),
// so they are classes of int constants. Ids that the first commit names in Fenmerex.WP.Common.XCut.Enum
// (EnumSupportedCountry, EnumRollingRoadType) are taken from there. The database ids of OtherNewZealand, N818,
// SpanishRollingRoad and NotFitted exist in no part: they are given negative values that match no database row
// until the real ids are known.
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public static class EnumCountryCodes
    {
        public const int Australia = (int)EnumSupportedCountry.Australia;
        public const int NewZealand = (int)EnumSupportedCountry.NewZealand;
        public const int OtherAustralia = (int)EnumSupportedCountry.AU_AUSTRALIA;
        public const int OtherNewZealand = -1;
        public const int Spain = (int)EnumSupportedCountry.Spain;
    }

    public static class EnumRollingRoadTypes
    {
        public const int NoRollingRoad = (int)EnumRollingRoadType.NoRollingRoad;
        public const int N818 = -1;
        public const int SpanishRollingRoad = -2;
        public const int NotFitted = -3;
    }
}
