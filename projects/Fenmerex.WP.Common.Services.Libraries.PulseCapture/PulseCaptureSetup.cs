/*
 * Serializes a capture configuration into a byte buffer that the caller supplies. The four enums
 * give named byte values for start mode, pulse condition, pulse source and debounce, and many
 * names share one value. PulseCaptureMessage holds the interval and one block of settings per
 * channel. Setup flattens it into a fixed 51-byte layout at offsets 0 to 50, writing multi-byte
 * values big-endian. The caller must allocate the buffer first; Setup writes into it in place and
 * keeps no state.
 */
using System;

namespace Fenmerex.WP.Common.Services.Libraries.PulseCapture
{
    public partial class PulseCaptureSetup : IPulseCaptureSetup
    {
				/// <summary>
				/// The underlying type is byte, so Setup writes each value as one byte. Many names
				/// are aliases: Immediately, START_NOW, Interval and others all equal start (1),
				/// and Stop, StopAll and others equal stop (2). The written byte cannot tell
				/// aliases apart, and a switch cannot list two aliases as separate cases.
				/// </summary>
				public enum PulseCaptureStartTypes : byte
					{
					ignore = 0,
					start = 1,
					stop = 2,
					Disabled = ignore,
					Immediately = start,
					OnPulseEvent = start,
					Pulse_Capture_New_Response = 6,
					Pulse_Capture_Off = stop,
					START_NOW = start,
					START_PULSE_CAPTURE_AT_START = start,
					START_PULSE_CAPTURE_DISABLED = ignore,
					Start = start,
					StartFlexiPulseCount = start,
					StopAll = stop,
					StopFlexiPulseCount = stop,
					WHEEL_SPEED2_SM = 15,
					noBuzzerAllow = 16,
					pcstNoEvent = ignore,
					withBuzzer = 18,
					Disable = ignore,
					Stop = stop,
					Interval = start,
					PulseCapture = start,
					StopAndClearAll = stop,
					Immediate10ms = start,
					NumberOfPulses = 24,
					OnHigh = 25,
					PULSE_CAPTURE_START_IMMEDIATELY = start,
					StartAndStopOnSuccessiveMessages = 27,
					StopPulseCapture = stop,
					atStart = start,
					pulse_capture_starting = start,
					}

				/// <summary>
				/// The same aliasing applies here: Continuous, Rising, PositiveEdge and
				/// PositiveEdgeOnly all equal enable (1). Falling, None, Ignore and
				/// NegativeEdgeOnly all equal ignore (0), so Falling writes the same byte as None.
				/// </summary>
				public enum PulseCaptureOnPulseTypes : byte
					{
					ignore = 0,
					enable = 1,
					Continuous = enable,
					Falling = ignore,
					LowPulse = 4,
					MinimumTime = 5,
					ON_PULSE = 6,
					PULSE_CAPTURE_ON_PULSE_ON_INPUT = 7,
					PULSE_CAPTURE_ON_PULSE_ON_LEADING_EDGE = 8,
					PULSE_CAPTURE_ON_PULSE_ON_TRAILING_EDGE = 9,
					Pulse_Capture_No_Change = ignore,
					RisingOrFallingEdge = 11,
					SstsVbatt = 12,
					Toggle = 13,
					pcopFirstPulse = 14,
					PositiveEdge = enable,
					Rising = enable,
					TachoClockPulse = 17,
					OnZeroPulse = 18,
					FallingToRising = 19,
					High = 20,
					High_Volt = 21,
					Ignore = ignore,
					NegativeEdgeOnly = ignore,
					None = ignore,
					PositiveEdgeOnly = enable,
					RisingToFalling = 26,
					}

				/// <summary>
				/// Every value here is distinct. Only wSource uses this type, and it is written at
				/// offset 3.
				/// </summary>
				public enum PulseCapturePulseSource : byte
					{
					Standard = 0,
					EGK100 = 1,
					ExternalTachoD0 = 2,
					KLineCommsLine = 3,
					OptoIsolatedInput = 4,
					PULSE_CAPTURE_PULSE_SOURCE_NONE = 5,
					Pulse_Capture_wSource_Interface_Board = 6,
					pcpsAltWheelSpeed = 7,
					pcpsCalibWheelSpeed = 8,
					Input_0 = 9,
					Internal = 10,
					NoPulseCapture = 11,
					}

				/// <summary>
				/// Only rollerDebounce uses this type, written at offset 14. Disable, Zero, None
				/// and the other no-debounce names all write 0.
				/// </summary>
				public enum PulseCaptureDebounce : byte
					{
					Disable = 0,
					Enable = 1,
					CaptureOn = 2,
					Debounce1mS = Enable,
					FiftyMilliseconds = 4,
					No_Debounce = Disable,
					PREDIV_251 = 6,
					PULSE_CAPTURE_DEBOUNCE_NONE = Disable,
					Pulse_Capture_Debounce_None = Disable,
					pcd25ms = 9,
					Zero = Disable,
					DebounceRoller = Enable,
					High = 12,
					Highest = 13,
					NoDebounce = Disable,
					None = Disable,
					}

				/// <summary>
				/// Field order follows the written layout, but Setup maps each field by name, so
				/// the order here does not set any offsets. The channels do not all carry the same
				/// settings: rollerFactor2 has no on-pulse, debounce or buzzer fields, and the
				/// roller on-pulse and debounce bytes sit only in the roller factor 1 block.
				/// </summary>
				public struct PulseCaptureMessage
						{
						/// <summary>
						/// Written big-endian into bytes 0 and 1.
						/// </summary>
						public ushort interval;

						public PulseCaptureStartTypes wFactorStart;
						public PulseCapturePulseSource wSource;
						/// <summary>
						/// This is a raw byte rather than PulseCaptureOnPulseTypes, so any value
						/// from 0 to 255 is written as given.
						/// </summary>
						public byte wFactorOnPulse;
						public byte wFactorNumber;
						public UInt32 wFactorDuration;
						public byte wFactorBuzzer;
						public byte wFactorBuzzerDuration;

						public PulseCaptureStartTypes rollerFactor1Start;
						public PulseCaptureOnPulseTypes rollerOnPulse;
						public PulseCaptureDebounce rollerDebounce;
						public byte rollerFactor1Number;
						public UInt32 rollerFactor1Duration;

						public PulseCaptureStartTypes rollerFactor2Start;
						public byte rollerFactor2Number;
						public UInt32 rollerFactor2Duration;

						public PulseCaptureStartTypes lFactor1Start;
						public PulseCaptureOnPulseTypes lFactor1OnPulse;
						public byte lFactor1Number;
						public UInt32 lFactor1Duration;
						public byte lFactor1Buzzer;
						public byte lFactor1BuzzerDuration;

						public PulseCaptureStartTypes lFactor2Start;
						public PulseCaptureOnPulseTypes lFactor2OnPulse;
						public byte lFactor2Number;
						public UInt32 lFactor2Duration;
						public byte lFactor2Buzzer;
						public byte lFactor2BuzzerDuration;

						public PulseCaptureStartTypes f8400Start;
						public PulseCaptureOnPulseTypes f8400OnPulse;
						public byte f8400Number;
						public UInt32 f8400Duration;
						}

        /// <summary>
        /// Writes 51 bytes in place at offsets 0 to 50. The array must hold at least 51 entries, or
        /// IndexOutOfRangeException is thrown after the earlier bytes are already written. Bytes
        /// past offset 50 are left unchanged. captureData is passed by value, so nothing flows back
        /// to the caller through it.
        /// </summary>
        public void Setup(byte[] result, PulseCaptureMessage captureData)
        {
            // Example: interval 0x1234 gives result[0] = 0x12 and result[1] = 0x34.
            result[0] = (byte)((captureData.interval & 0xFF00) >> 8);
            result[1] = (byte)(captureData.interval & 0x00FF);

            // Enum casts write the numeric value. A value outside the declared names still fits,
            // since the underlying type is byte.
            result[2] = (byte)captureData.wFactorStart;
            result[3] = (byte)captureData.wSource;
            result[4] = captureData.wFactorOnPulse;
            result[5] = captureData.wFactorNumber;
            // Durations go out as four big-endian bytes; for example, 300 (0x0000012C) writes 00
            // 00 01 2C at offsets 6 to 9.
            result[6] = (byte)((captureData.wFactorDuration  & 0xFF000000) >> 24);
            result[7] = (byte)((captureData.wFactorDuration  & 0x00FF0000) >> 16);
            result[8] = (byte)((captureData.wFactorDuration  & 0x0000FF00) >> 8);
            result[9] = (byte)((captureData.wFactorDuration  & 0x000000FF));
            result[10] = captureData.wFactorBuzzer;
            result[11] = captureData.wFactorBuzzerDuration;

            // The roller factor 1 block spans offsets 12 to 19 and carries the roller-wide
            // on-pulse and debounce bytes.
            result[12] = (byte)captureData.rollerFactor1Start;
            result[13] = (byte)captureData.rollerOnPulse;
						result[14] = (byte)captureData.rollerDebounce;
            result[15] = captureData.rollerFactor1Number;
            result[16] = (byte)((captureData.rollerFactor1Duration  & 0xFF000000) >> 24);
            result[17] = (byte)((captureData.rollerFactor1Duration  & 0x00FF0000) >> 16);
            result[18] = (byte)((captureData.rollerFactor1Duration  & 0x0000FF00) >> 8);
            result[19] = (byte)((captureData.rollerFactor1Duration  & 0x000000FF));

            // The roller factor 2 block is six bytes, offsets 20 to 25, with only start, number
            // and duration.
            result[20] = (byte)captureData.rollerFactor2Start;
            result[21] = captureData.rollerFactor2Number;
            result[22] = (byte)((captureData.rollerFactor2Duration  & 0xFF000000) >> 24);
            result[23] = (byte)((captureData.rollerFactor2Duration  & 0x00FF0000) >> 16);
            result[24] = (byte)((captureData.rollerFactor2Duration  & 0x0000FF00) >> 8);
            result[25] = (byte)((captureData.rollerFactor2Duration  & 0x000000FF));

            // The l factor 1 block spans offsets 26 to 34 and has the same shape as the w block
            // without the source byte.
            result[26] = (byte)captureData.lFactor1Start;
            result[27] = (byte)captureData.lFactor1OnPulse;
            result[28] = captureData.lFactor1Number;
            result[29] = (byte)((captureData.lFactor1Duration  & 0xFF000000) >> 24);
            result[30] = (byte)((captureData.lFactor1Duration  & 0x00FF0000) >> 16);
            result[31] = (byte)((captureData.lFactor1Duration  & 0x0000FF00) >> 8);
            result[32] = (byte)((captureData.lFactor1Duration  & 0x000000FF));
            result[33] = captureData.lFactor1Buzzer;
            result[34] = captureData.lFactor1BuzzerDuration;

            // The l factor 2 block repeats the l factor 1 shape at offsets 35 to 43.
            result[35] = (byte)captureData.lFactor2Start;
            result[36] = (byte)captureData.lFactor2OnPulse;
            result[37] = captureData.lFactor2Number;
            result[38] = (byte)((captureData.lFactor2Duration  & 0xFF000000) >> 24);
            result[39] = (byte)((captureData.lFactor2Duration  & 0x00FF0000) >> 16);
            result[40] = (byte)((captureData.lFactor2Duration  & 0x0000FF00) >> 8);
            result[41] = (byte)((captureData.lFactor2Duration  & 0x000000FF));
            result[42] = captureData.lFactor2Buzzer;
            result[43] = captureData.lFactor2BuzzerDuration;

            // The f8400 block has no buzzer bytes, so the message ends at offset 50.
            result[44] = (byte)captureData.f8400Start;
            result[45] = (byte)captureData.f8400OnPulse;
            result[46] = captureData.f8400Number;
            result[47] = (byte)((captureData.f8400Duration  & 0xFF000000) >> 24);
            result[48] = (byte)((captureData.f8400Duration  & 0x00FF0000) >> 16);
            result[49] = (byte)((captureData.f8400Duration  & 0x0000FF00) >> 8);
            result[50] = (byte)((captureData.f8400Duration  & 0x000000FF));
        }
    }
}
