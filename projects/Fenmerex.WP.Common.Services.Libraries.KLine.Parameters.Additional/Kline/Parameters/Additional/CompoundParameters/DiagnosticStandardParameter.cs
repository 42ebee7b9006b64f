namespace Kline.Parameters.Additional.CompoundParameters
{
    /// <summary>
    /// Parameters of the Diagnostic for Tachograph
    /// </summary>
    public class DiagnosticStandardParameter
    {
        /// <summary>
        /// Status of the Diagnostic for the Tachograph
        /// </summary>
        public byte ActiveDiagnosticStatusOfVU { get; set; }

        /// <summary>
        /// Variant-type of the Diagnostic for Tachograph
        /// </summary>
        public byte ActiveDiagnosticVariant { get; set; }

        /// <summary>
        /// Diagnostic version
        /// </summary>
        public byte ActiveDiagnosticVersion { get; set; }

        /// <summary>
        /// Diagnostic session
        /// </summary>
        public byte ActiveDiagnosticSession { get; set; }
    }
}
