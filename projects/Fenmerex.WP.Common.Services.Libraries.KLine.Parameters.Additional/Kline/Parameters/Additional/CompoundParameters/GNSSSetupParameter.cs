using System;

namespace Kline.Parameters.Additional.CompoundParameters
{
    /// <summary>
    /// GNSS Setup Parameter.
    /// </summary>
    public class GNSSSetupParameter
    {
        /// <summary>
        /// GNSS Antenna Choice.
        /// </summary>
        public Fenmerex.WP.Common.XCut.Enum.EnumGNSSAntennaChoice GNSSAntennaChoice { get; set; }

        /// <summary>
        /// GNSS Speed Quality Limit.
        /// </summary>
        public byte GNSSSpeedQualityLimit { get; set; }
    }
}
