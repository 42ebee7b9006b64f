/*
 * Two states tracked by CameraScreenModel's RecorderState property.
 */
namespace Fenmerex.WP.Applications.ScreenCamCapture.Libraries.BL.Models
{
    public enum RecordingState
    {
        NotRecording,
        Recording
    }
}
