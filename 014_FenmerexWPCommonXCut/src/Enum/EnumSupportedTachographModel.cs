using System.ComponentModel;

namespace Fenmerex.WP.Common.XCut.Enum
{
    /// <summary>
    /// Defines the tachographs supported by the WPUtility tool.
    /// </summary>
    public enum EnumSupportedTachographModel
    {
        /// <summary>
        /// Empty
        /// </summary>
        Empty = -1,

        /// <summary>
        /// Sylelia SE5000
        /// </summary>
        SyleliaSE5000 = 0,

        /// <summary>
        /// SYLELIA2400
        /// </summary>
        Sylelia2400 = 1,

        /// <summary>
        /// SYLELIA8400
        /// </summary>
        Sylelia8400 = 2,

        /// <summary>
        /// SYLELIA8300
        /// </summary>
        Sylelia8300 = 3,

        /// <summary>
        /// Sylelia M1 N1 Container
        /// </summary>
        SyleliaM1N1 = 4,

        /// <summary>
        /// QUARIREX 1381 (Digital)
        /// </summary>
        Quarirex1381 = 5,

        /// <summary>
        /// QUARIREX 1324 (Analogue)
        /// </summary>
        Quarirex1324 = 6,

        /// <summary>
        /// QUARIREX 1319 (Digital / Radio style)
        /// </summary>
        Quarirex1319 = 7,

        /// <summary>
        /// QUARIREX 1318 (Digital / Radio style)
        /// </summary>
        Quarirex1318 = 8,

        /// <summary>
        /// QUARIREX 1314 (Digital)
        /// </summary>
        Quarirex1314 = 9,

        /// <summary>
        /// ACTIA
        /// </summary>
        Actia = 10,

        /// <summary>
        /// EFKON (Digital)
        /// </summary>
        Efkon = 11,

        /// <summary>
        /// EGK100 (Digital)
        /// </summary>
        EGK100 = 12,

        /// <summary>
        /// SYLELIA 2200
        /// </summary>
        Sylelia2200 = 13,

        /// <summary>
        /// SyleliaSE5000-Connekt
        /// </summary>
        SyleliaSE5000_Connekt = 14,

        /// <summary>
        /// QUARIREX 1381_1C
        /// </summary>
        Quarirex1381_1C = 15,

        /// <summary>
        /// Intellic 1C
        /// </summary>
        Intellic_1C = 16
    }
}
