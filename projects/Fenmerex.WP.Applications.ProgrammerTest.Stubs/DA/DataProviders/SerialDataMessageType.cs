namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    using System.Diagnostics.CodeAnalysis;

    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", Justification = "Required for readability")]
    internal enum SerialDataMessageType
    {
        VrnRms = 0x2E,

        Vin = 0x2F,
        /// <summary>
        /// Only these three message types are supported.
        /// </summary>
        Din1Din2 = 0x31
        // There are others ... but we only support these ...
    }
}
