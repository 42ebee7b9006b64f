using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Common.XCut.Interfaces
{
    /// <summary>
    /// Provides information regarding the supported tachographs
    /// </summary>
    public interface ITachographWizardInfo
    {
        /// <summary>
        /// Sets the associated TachographModel value.
        /// </summary>
        EnumSupportedTachographModel Tacho { get; set; }

        /// <summary>
        /// Set IsDigital value if tacho is digital type.
        /// </summary>
        bool IsDigital { get; set; }

        /// <summary>
        /// Set IsAnalogue value if tacho is Analogue type.
        /// </summary>
        bool IsAnalogue { get; set; }

        /// <summary>
        /// Set IsRadioStyle value if tacho is radio style.
        /// </summary>
        bool IsRadioStyle { get; set; }

        /// <summary>
        /// Set HasDilSwitches value if tacho has DIL switches
        /// </summary>
        bool HasDilSwitches { get; set; }

        /// <summary>
        /// Sets the Country value
        /// </summary>
        string Country { get; set; }
    }
}
