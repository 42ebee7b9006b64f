/*
 * Reads remote download, CAN answer request and illumination settings from the unit over
 * InterfaceComms, and turns each one the unit supports into a ReadModify entry on the shared
 * _ReadModifyDisplayItems list. Every Add method follows the same steps: read one value through
 * remoteDownloadDataFormat or illuminationDataFormat, pass the returned error code to
 * CheckForParameterSupported, and build the entry only if it passes. Option settings take their
 * current option and value list from ValueListHelper, keyed by the RDI number, while numeric
 * settings carry ReadModifyParameterMetadata limits instead. The list is only appended to, so the
 * order in which these methods run is the order of the entries.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using System;
using System.Collections.Generic;
using System.Globalization;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
	/// <summary>
	/// Base class for Digital Parameters with common methods for SE
	/// </summary>
	public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
	{
		/// <summary>
		/// Turns the read byte into invariant text, so a value of 1 becomes "1" in any locale, and
		/// GetCurrentOption looks that text up for this RDI.
		/// </summary>
		private void AddRemoteDownloadActivationStatus()
		{
			(byte activationStatus, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_ENABLE_REQUIRED_FLAG);
			// An entry is added only when the unit reports the parameter as supported. Otherwise
			// the setting is left out of the display list and no error is raised.
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				int theRDI = (int)KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_ENABLE_REQUIRED_FLAG;
				// This entry gets only a current option and no value list, so it is built without
				// the selectable options that the other remote download entries pass.
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.RemoteDownloadActivationStatus, WPResources.RemoteDownloadActivationStatus,
															ValueListHelper.GetCurrentOption((ushort)theRDI, activationStatus.ToString(CultureInfo.InvariantCulture))));
			}
		}

		/// <summary>
		/// Builds a selectable option entry: the current option comes from the read byte and the
		/// value list from the same RDI number. The final argument is true, as in the other entries
		/// that carry a value list.
		/// </summary>
		private void AddRemoteDownloadCANConfig()
		{
			(byte canConfig, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_CONFIG_CCAN_SETTINGS_SEL);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				int theRDI = (int)KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_CONFIG_CCAN_SETTINGS_SEL;
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.RemoteDownloadCCANConfig, WPResources.RemoteDownloadCCANConfig,
															ValueListHelper.GetCurrentOption((ushort)theRDI, canConfig.ToString(CultureInfo.InvariantCulture)),
															ValueListHelper.GetValueList((ushort)theRDI), true));
			}
		}

		/// <summary>
		/// tacho1BVersion is a field that is not set in this method, so it must already hold the
		/// unit's version before this runs; a version of 7.5 skips the read entirely.
		/// </summary>
		private void AddRemoteDownloadACANConfig()
		{
			// The ACAN setting is read only when the tachograph version is 7.6 or later. Older
			// units are never queried, so no entry is added for them.
			if (tacho1BVersion >= 7.6)
			{
				(byte canConfig, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_CONFIG_ACAN_SETTINGS_SEL);
				if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
				{
					int theRDI = (int)KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_CONFIG_ACAN_SETTINGS_SEL;
					_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.RemoteDownloadACANConfig, WPResources.RemoteDownloadACANConfig,
																ValueListHelper.GetCurrentOption((ushort)theRDI, canConfig.ToString(CultureInfo.InvariantCulture)),
																ValueListHelper.GetValueList((ushort)theRDI), true));
				}
			}
		}

		/// <summary>
		/// Passes the byte to GetRemoteDownloadCardWriting as invariant text, so the entry is
		/// shaped in one place from a string value.
		/// </summary>
		private void AddRemoteDownloadCardWriting()
		{
			(byte cardWriting, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_INITIATE_CARD_EXTRA_FILES_W);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				_ReadModifyDisplayItems.Add(GetRemoteDownloadCardWriting(cardWriting.ToString(CultureInfo.InvariantCulture)));
			}
		}

		/// <summary>
		/// Builds the card writing option entry from text, with the same current option and value
		/// list lookup as the other option entries, before its list is trimmed.
		/// </summary>
		private ReadModify GetRemoteDownloadCardWriting(string value)
		{
			int theRDI = (int)KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_INITIATE_CARD_EXTRA_FILES_W;
			var rmd = new ReadModify(ReadModifyParameterType.RemoteDownloadCardWriting, WPResources.RemoteDownloadCardWriting,
										ValueListHelper.GetCurrentOption((ushort)theRDI, value),
										ValueListHelper.GetValueList((ushort)theRDI), true);
			// Removes the entry at index 1 of the option list, so that option cannot be chosen for
			// card writing. The list must have at least two entries, or this throws.
			rmd.ValueList.RemoveAt(1);
			return rmd;
		}

		/// <summary>
		/// Reads the menu show flag and adds it as a selectable option in the same shape as the
		/// CCAN entry.
		/// </summary>
		private void AddShowRemoteDownload()
		{
			(byte showDownload, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_MENU_SHOW_CITY_REQD_LIMITED_F);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				int theRDI = (int)KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_MENU_SHOW_CITY_REQD_LIMITED_F;
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.ShowRemoteDownload, WPResources.ShowRemoteDownload,
															ValueListHelper.GetCurrentOption((ushort)theRDI, showDownload.ToString(CultureInfo.InvariantCulture)),
															ValueListHelper.GetValueList((ushort)theRDI), true));
			}
		}

		/// <summary>
		/// Adds the CAN wakeup flag as a selectable option keyed by its own RDI number, so its
		/// choices come from that RDI's value list.
		/// </summary>
		private void AddRemoteDownloadCANWakeup()
		{
			(byte wakeup, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_CAN_WAKEUP_F);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				int theRDI = (int)KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_CAN_WAKEUP_F;
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.CANWakeUp, WPResources.CANWakeUp,
															ValueListHelper.GetCurrentOption((ushort)theRDI, wakeup.ToString(CultureInfo.InvariantCulture)),
															ValueListHelper.GetValueList((ushort)theRDI), true));
			}
		}

		/// <summary>
		/// Reads a single byte with the remote download formatter and adds it as a selectable
		/// option.
		/// </summary>
		private void AddSerialDataOutput()
		{
			(byte serialDataOut, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_TACH_ENABLE_SERIAL_DATA_OUT_F);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				// Kept as the enum type, unlike the int used in the other methods. The ushort cast
				// gives the same RDI number either way.
				KlineDigitalRDITypes theRDI = KlineDigitalRDITypes.KLINE_PC_TACH_ENABLE_SERIAL_DATA_OUT_F;
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.SerialDataOut, WPResources.SerialDataOut,
															ValueListHelper.GetCurrentOption((ushort)theRDI, serialDataOut.ToString(CultureInfo.InvariantCulture)),
															ValueListHelper.GetValueList((ushort)theRDI), true));
			}
		}

		/// <summary>
		/// Uses FormatRemoteDownloadActivationCode, which returns an int rather than a byte, and
		/// shows the code as typed numeric input with no value list.
		/// </summary>
		private void AddRemoteDownloadActivationCode()
		{
			(int remoteDownloadActivationCode, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatRemoteDownloadActivationCode(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_ACTIVATION_CODE);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				// The limits allow up to six characters in the range 0 to 999999, so a code such
				// as 123456 fits while 1000000 does not.
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.RemoteDownloadActivationCode,
															WPResources.RemoteDownloadActivationCode,
															remoteDownloadActivationCode.ToString(CultureInfo.InvariantCulture),
															new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 6, 0, 999999, KeyboardInputType.Backspace)));
			}
		}

		/// <summary>
		/// Shown as typed numeric input limited to 1 to 35 in at most two characters, so 0 is
		/// outside the allowed range here.
		/// </summary>
		private void AddDriverCardDownloadTimePeriod()
		{
			(byte downloadTimePeriod, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_PERIOD);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.DriverCardDownloadTimePeriod, WPResources.DriverCardDownloadTimePeriod,
															downloadTimePeriod.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 2, 1, 35, KeyboardInputType.Backspace)));
			}
		}

		/// <summary>
		/// Limited to 1 to 120, which needs three characters for values from 100 upwards, for
		/// example 120.
		/// </summary>
		private void AddTachoDownloadTimePeriod()
		{
			(byte downloadTimePeriod, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_TACH_PERIOD);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.TachoDownloadTimePeriod, WPResources.TachoDownloadTimePeriod,
															downloadTimePeriod.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 3, 1, 120, KeyboardInputType.Backspace)));
			}
		}

		/// <summary>
		/// The byte from the formatter is received into a short by implicit widening, so the value
		/// and its text are unchanged; for example, 7 stays "7". The range is 0 to 35, so unlike
		/// the driver card period, zero is allowed.
		/// </summary>
		private void AddNextDriverCardDownloadWarningTimeDelay()
		{
			(short downloadWarningTime, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_WARNING_PERIOD);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.NextDriverCardDownloadWarningTimeDelay, WPResources.NextDriverCardDownloadWarningTimeDelay,
															downloadWarningTime.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 2, 0, 35, KeyboardInputType.Backspace)));
			}
		}

		/// <summary>
		/// Limited to 0 to 10 in two characters, since 10 needs both.
		/// </summary>
		private void AddNextTachographDownloadWarningTimeDelay()
		{
			(byte tachWarningTime, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_REMOTE_DOWNLOAD_WARNING_PERIOD_2);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.NextTachographDownloadWarningTimeDelay, WPResources.NextTachographDownloadWarningTimeDelay,
															tachWarningTime.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 2, 0, 10, KeyboardInputType.Backspace)));
			}
		}
		/// <summary>
		/// Adds the CAN answer request enable flag as a selectable option from its RDI's value
		/// list.
		/// </summary>
		private void AddCANAnswerReqEnable()
		{
			(byte canAnswerReqEnable, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_CAN_ANSWER_REQ_ENABLE);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				int theRDI = (int)KlineDigitalRDITypes.KLINE_PC_CAN_ANSWER_REQ_ENABLE;
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.CANAnswerReqEnable, WPResources.CANAnswerReqEnable,
															ValueListHelper.GetCurrentOption((ushort)theRDI, canAnswerReqEnable.ToString(CultureInfo.InvariantCulture)),
															ValueListHelper.GetValueList((ushort)theRDI), true));
			}
		}

		/// <summary>
		/// Shown as typed numeric input from 0 to 250 in at most three characters.
		/// </summary>
		private void AddCANAnswerReqMax()
		{
			(byte canAnswerReqMax, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_CAN_ANSWER_REQ_MAX);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				_ReadModifyDisplayItems.Add(new ReadModify(ReadModifyParameterType.CanAnswerReqMax, WPResources.CanAnswerReqMax,
															canAnswerReqMax.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 3, 0, 250, KeyboardInputType.Backspace)));
			}
		}

		/// <summary>
		/// FormatCanAnswerReqTimeouts takes no RDI argument and returns a byte array rather than a
		/// single value.
		/// </summary>
		private void AddCANAnswerReqTimeouts()
		{
			(byte[] canAnwserReqTimeouts, EnumErrorCode errorCode) = remoteDownloadDataFormat.FormatCanAnswerReqTimeouts(InterfaceComms);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				// Two entries are added for one read, because the response holds two separate
				// settings.
				_ReadModifyDisplayItems.AddRange(GetCanAnswerReqTimeouts(canAnwserReqTimeouts));
			}
		}

		/// <summary>
		/// Splits the pair into two entries. A response of {30, 5} gives
		/// MaximumLengthOfTheRemoteSession "30", limited to 0 to 120 in three characters, and
		/// TesterPresetTimeout "5", limited to 0 to 60 in two.
		/// </summary>
		private ReadModify[] GetCanAnswerReqTimeouts(byte[] value)
		{
			// Keeps the raw two-byte response so later code can compare against or rebuild the
			// pair. The same array is stored, not a copy, so changing it here would also change
			// the stored value.
			CanAnswerReqTimeoutsOriginalValue = value;
			// The stored value is replaced before the bytes are indexed, so a response that throws
			// below has still overwritten CanAnswerReqTimeoutsOriginalValue. A null array is
			// stored the same way and then throws at the first index.
			var paramArray = new ReadModify[2];
			byte index = 0;
			// Only bytes 0 and 1 are used: byte 0 is the maximum remote session length and byte 1
			// is the tester present timeout. A response shorter than two bytes throws here.
			byte Byte1Value = value[0];
			byte Byte2Value = value[1];
			// The post-increment fills slots 0 and 1 in order, which matches the byte order of the
			// response.
			paramArray[index++] = new ReadModify(ReadModifyParameterType.MaximumLengthOfTheRemoteSession, WPResources.MaximumLengthOfTheRemoteSession,
														Byte1Value.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 3, 0, 120, KeyboardInputType.Backspace));
			paramArray[index++] = new ReadModify(ReadModifyParameterType.TesterPresetTimeout, WPResources.TesterPresetTimeout,
														Byte2Value.ToString(CultureInfo.InvariantCulture), new ReadModifyParameterMetadata(KeyboardDataType.Int, 0, 2, 0, 60, KeyboardInputType.Backspace));
			return paramArray;
		}


		/// <summary>
		/// Switches to illuminationDataFormat and builds the entry through GetParamWithMetaData,
		/// passing the value text, parameter type, label and metadata.
		/// </summary>
		private void AddMaxButtonIlluminationDutyCycle()
		{
			(byte returnValue, EnumErrorCode errorCode) = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_ILLUM_MAX_BTN_DUTY_CYCLE_PERCENT);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				// Duty cycle percentages are integers from 0 to 100. The second argument is 1
				// here, where the remote download entries pass 0.
				var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Int, 1, 3, 0, 100, KeyboardInputType.Backspace);
				// For example, a reply of 80 becomes the text "80", which falls inside the 0 to
				// 100 limits.
				ReadModify paramArray = GetParamWithMetaData(returnValue.ToString(CultureInfo.InvariantCulture), ReadModifyParameterType.MaxBtnIllumDutyCycle, WPResources.MaxBtnIllumDutyCycle, metadata);
				_ReadModifyDisplayItems.Add(paramArray);
			}
		}

		/// <summary>
		/// Same shape and 0 to 100 limits as the button duty cycle, read from the display duty
		/// cycle RDI.
		/// </summary>
		private void AddMaxDisplayIlluminationDutyCycle()
		{
			(byte returnValue, EnumErrorCode errorCode) = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_ILLUM_MAX_DISP_DUTY_CYCLE_PERCENT);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Int, 1, 3, 0, 100, KeyboardInputType.Backspace);
				ReadModify paramArray = GetParamWithMetaData(returnValue.ToString(CultureInfo.InvariantCulture), ReadModifyParameterType.MaxDispIllumDutyCycle, WPResources.MaxDispIllumDutyCycle, metadata);
				_ReadModifyDisplayItems.Add(paramArray);
			}
		}

		/// <summary>
		/// FormatA2ReostatVoltageDrop takes no RDI and returns text, which makes this the only
		/// entry in the file typed as Double rather than Int.
		/// </summary>
		private void AddA2ReostatVoltageDrop()
		{
			(string returnValue, EnumErrorCode errorCode) = illuminationDataFormat.FormatA2ReostatVoltageDrop(InterfaceComms);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				// Allows one decimal place and at most four characters, from 0 to 25.5. For
				// example "12.5" fits in four characters.
				var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Double, 1, 4, 0, 25.5, KeyboardInputType.Backspace);
				// The returned value is already a string, so ToString with a culture adds no
				// formatting here. The string is shown as it comes from the formatter.
				ReadModify paramArray = GetParamWithMetaData(returnValue.ToString(CultureInfo.InvariantCulture), ReadModifyParameterType.A2ReostatVoltageDrop, WPResources.A2ReostatVoltageDrop, metadata);
				_ReadModifyDisplayItems.Add(paramArray);
			}
		}

		/// <summary>
		/// Max and min PWM are read by separate requests, and each is bounded only by its own 0 to
		/// 100 range; nothing here relates the min value to the max.
		/// </summary>
		private void AddA2MaxPwm()
		{
			(byte returnValue, EnumErrorCode errorCode) = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_ILLUM_A2_REOSTAT_MAX_PWM_DC);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Int, 1, 3, 0, 100, KeyboardInputType.Backspace);
				ReadModify paramArray = GetParamWithMetaData(returnValue.ToString(CultureInfo.InvariantCulture), ReadModifyParameterType.MaxA2PWM, WPResources.MaxA2PWM, metadata);
				_ReadModifyDisplayItems.Add(paramArray);
			}
		}

		/// <summary>
		/// Mirrors AddA2MaxPwm for the min RDI, with identical metadata.
		/// </summary>
		private void AddA2MinPwm()
		{
			(byte returnValue, EnumErrorCode errorCode) = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_ILLUM_A2_REOSTAT_MIN_PWM_DC);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Int, 1, 3, 0, 100, KeyboardInputType.Backspace);
				ReadModify paramArray = GetParamWithMetaData(returnValue.ToString(CultureInfo.InvariantCulture), ReadModifyParameterType.MinA2PWM, WPResources.MinA2PWM, metadata);
				_ReadModifyDisplayItems.Add(paramArray);
			}
		}

		/// <summary>
		/// Same 0 to 100 limits as the duty cycle entries, read from the max display illumination
		/// RDI.
		/// </summary>
		private void AddMaxDisplayIllumination()
		{
			(byte returnValue, EnumErrorCode errorCode) = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, KlineDigitalRDITypes.KLINE_PC_ILLUM_MAX_DISP_PERCENT);
			if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
			{
				var metadata = new ReadModifyParameterMetadata(KeyboardDataType.Int, 1, 3, 0, 100, KeyboardInputType.Backspace);
				ReadModify paramArray = GetParamWithMetaData(returnValue.ToString(CultureInfo.InvariantCulture), ReadModifyParameterType.MaxDisplayIllumination, WPResources.MaxDisplayIllumination, metadata);
				_ReadModifyDisplayItems.Add(paramArray);
			}
		}
	}
}
