namespace Fenmerex.WP.Common.Services.Libraries.TachoDldAPINet6
{
    /// <summary>
    /// The fastest rate NegotiateBaudRate may offer. Slow and super slow downloads are for
    /// cables or recorders that fail at the higher rates.
    /// </summary>
    public partial class Download
    {
        private EnumBaudRates maxBaudRate = EnumBaudRates.Bd115200;

        /// <summary>Offers no rate above 19200 baud.</summary>
        public void SetSpeedSlow() => this.maxBaudRate = EnumBaudRates.Bd19200;

        /// <summary>Stays at 9600 baud: no faster rate is offered.</summary>
        public void SetSpeedSuperSlow() => this.maxBaudRate = EnumBaudRates.Bd9600;
    }
}
