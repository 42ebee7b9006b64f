// Declared in no part: written from its implementer (CalibrationSetting, part 137) and its callers, in the namespace they use.
using System;
using System.Collections.Generic;
using System.Data;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.Enums;
using Fenmerex.WP.Common.Services.Libraries.SQLDataProvider;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels
{
    public interface ICalibrationSetting
    {
        int Id { get; set; }
        /// <summary>
        /// An int here, while the taximeter reads its rolling road K factor as a uint.
        /// </summary>
        int KFactor { get; set; }
        int MaxLFactor { get; set; }
        int NumberLMeasurements { get; set; }
        int MaximumDiscard { get; set; }
        int LFactAutoCorrThresh { get; set; }
        /// <summary>
        /// AutoCorrFact is a double while IxladexLinearFactor is a decimal, so the two fractional
        /// values are held with different precision.
        /// </summary>
        double AutoCorrFact { get; set; }
        int MultiplicationFactor { get; set; }
        int IxladexGlobalFactor { get; set; }
        decimal IxladexLinearFactor { get; set; }
        /// <summary>
        /// Two bool switches, one for Ixladex register speed and one for the correction factor.
        /// </summary>
        bool IxladexRegisterSpeed { get; set; }
        bool IxladexEnableCorrectionFactor { get; set; }
    }
}
