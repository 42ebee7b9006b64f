/*
 * Contract for turning a raw response buffer into a CapturedPulseData snapshot.
 */
namespace Fenmerex.WP.Common.Services.Libraries.PulseCapture
{
    public interface IPulseCaptureData
    {
        PulseCaptureData.CapturedPulseData GetPulseData(byte[] result);
    }
}
