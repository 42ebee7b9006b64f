using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;

namespace Fenmerex.WP.Applications.Programmer.Libraries.BL.Models
{
    // Codes part 001 sends to the interface box that no part declares.

    public abstract partial class ModelCommsHelperBase
    {
        /// <summary>The message type the helpers send their pulse-capture settings in (as SendPulseCapture... do).</summary>
        public const MessageTypes PULSE_CAPTURE_MESSAGE_TYPE = MessageTypes.PulseCaptureMessage;
    }

    /// <summary>The one-byte stop-all payload; parts 126 and 134 send the same stop as { 1 }.</summary>
    public enum PulseCaptureModes : byte
    {
        pCaptureStop = 1,
    }

    // Buzzer settings of the pulse-capture channels; 0 is no buzzer (RpmSensorModelCommsHelper sends 0), and
    // a channel's own buzzer is given the next number, as nothing in the code tells it.
    public enum PulseCaptureWFactorBuzzerTypes : byte
    {
        PULSE_CAPTURE_BUZZER_NONE = 0,
        PULSE_CAPTURE_BUZZER_WFACTOR = 1,
    }

    public enum PulseCaptureLFactor1BuzzerTypes : byte
    {
        PULSE_CAPTURE_BUZZER_NONE = 0,
        PULSE_CAPTURE_BUZZER_LFACTOR = 1,
    }

    public enum PulseCaptureLFactor2BuzzerTypes : byte
    {
        PULSE_CAPTURE_BUZZER_NONE = 0,
        PULSE_CAPTURE_BUZZER_LFACTOR = 1,
    }

    /// <summary>The bench configuration item the buzzer command addresses; nothing in the code gives its number.</summary>
    public enum EnumBenchConfigurationType : byte
    {
        Actuators = 1,
    }
}
