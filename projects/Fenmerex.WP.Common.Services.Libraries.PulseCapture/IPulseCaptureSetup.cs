/*
 * Contract for writing a PulseCaptureMessage into a byte buffer that the caller supplies.
 */
namespace Fenmerex.WP.Common.Services.Libraries.PulseCapture
{
    public interface IPulseCaptureSetup
    {
        void Setup(byte[] result, PulseCaptureSetup.PulseCaptureMessage captureData);
    }
}
