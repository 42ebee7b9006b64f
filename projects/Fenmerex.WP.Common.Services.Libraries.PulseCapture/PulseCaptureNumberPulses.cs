namespace Fenmerex.WP.Common.Services.Libraries.PulseCapture
{
    public partial class PulseCaptureSetup
    {
        /// <summary>The pulse count of a capture channel; Disable (0) counts no pulses.</summary>
        public enum PulseCaptureNumberPulses : byte
        {
            Disable = 0,
        }
    }
}
