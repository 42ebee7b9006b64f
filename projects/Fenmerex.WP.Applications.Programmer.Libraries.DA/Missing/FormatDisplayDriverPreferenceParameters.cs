namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional
{
    /// <summary>
    /// Missing from the K-line parameter library (part 023): the reader for the driver-preference
    /// parameters. Its callers (part 134) use only the generic digital readers of FormatDisplayParameters.
    /// </summary>
    public class FormatDisplayDriverPreferenceParameters : FormatDisplayParameters
    {
    }
}
