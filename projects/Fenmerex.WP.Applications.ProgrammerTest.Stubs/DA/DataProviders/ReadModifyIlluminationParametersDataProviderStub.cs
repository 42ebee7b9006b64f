/*
 * Acts as a test stub that reads and writes tachograph illumination settings as ReadModify
 * entries. Reading branches on TachoNameId: "SE5000" builds four entries from fixed
 * TachoParamDataStub values, while "1381" queries FormatDisplayIlluminationParameters over
 * InterfaceComms and adds only the groups reported as supported. Saving walks the dirty entries
 * and routes each type to a FormatSendIlluminationParameters call, sending the dim and dim mode
 * groups as compound values. Byte1 is shared state: a dim parameter read captures it, and a later
 * dim parameter send writes it back, so a read should come before a dim save; otherwise it stays
 * 0.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.DTO;
using System.Globalization;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Kline.Parameters.Additional.ValueLists;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineHeader;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
	public class ReadModifyIlluminationParametersDataProviderStub : ReadModifyBaseDataProviderStub
	{
		#region Data

		/// <summary>
		/// Holds the most recent single-byte read, where Item1 is the value and Item2 is the error
		/// code. Each read overwrites it, so it is only meaningful straight after the call that set
		/// it.
		/// </summary>
		private Tuple<byte, EnumErrorCode> _byteResponse;
		/// <summary>
		/// Parsed case-insensitively from the name of TachoId; Enum.Parse throws ArgumentException
		/// if that text is not a member. Its only use is building _params.
		/// </summary>
		private EnumSupportedTachographModel _enumTacho;
		private ParameterMappings _params;
		/// <summary>
		/// Resolves current options and option lists by 16-bit value list keys, using the mappings
		/// for this model and version.
		/// </summary>
		private ReadModifyValueListHelperStub _ValListHelper;

		/// <summary>
		/// Kept for InitialiseCommsForSaving, which runs at the start of every SaveReadModifyParams
		/// call.
		/// </summary>
		private readonly IKLineFingerprint _fingerprint;

        //'byte1' is required for saving the compound dim parameters
		private byte Byte1;

		#endregion

		#region Constructor

		public ReadModifyIlluminationParametersDataProviderStub(ITachoType tachoType, IInterfaceComms interfaceComms, IKLineFingerprint fingerprint, IReadModifyComms commsState)
			: base(interfaceComms, tachoType)
		{
			_fingerprint = fingerprint;
			CommsState = commsState;
			_enumTacho = (EnumSupportedTachographModel)Enum.Parse(typeof(EnumSupportedTachographModel), tachoType.TachoId.ToString(),true);
			_params = new ParameterMappings(_enumTacho, tachoType.Version, 0);
			_ValListHelper = new ReadModifyValueListHelperStub(_params);
		}

		#endregion

		#region Public Methods

		/// <summary>
		/// Returns an empty list for any TachoNameId other than the two handled cases. Within the
		/// "1381" case the order is dim parameters, then dim mode, then CAN dim mode, and each
		/// group is skipped on its own if it is unsupported.
		/// </summary>
		public override List<ReadModify> GetAllReadModifyParameters()
		{
			var illuminationParameters = new FormatDisplayIlluminationParameters();
			var readModifyParameters = new List<ReadModify>();
			
			// Unlike GetSingleReadModifyParameter, this only sets the flag and never calls
			// OpenComms.
			if (CommsState.CommsOpen == false)
			{
				CommsState.CommsOpen = true;
			}

			switch(TachoType.TachoNameId)
			{
				case "SE5000":
					// These values come from stub constants rather than from the comms link, so no
					// support check is applied here.
					readModifyParameters.Add(GetIlluminationInput(TachoParamDataStub.Illumination.IlluminationInput.ToString(CultureInfo.InvariantCulture)));
					readModifyParameters.Add(GetBacklightSelect(TachoParamDataStub.Illumination.BackLightSelect.ToString(CultureInfo.InvariantCulture)));
					readModifyParameters.Add(GetIlluminationOffset(TachoParamDataStub.Illumination.IlluminationOffset.ToString(CultureInfo.InvariantCulture)));
					readModifyParameters.Add(GetIlluminationLevel(TachoParamDataStub.Illumination.IlluminationLevel.ToString(CultureInfo.InvariantCulture)));
					break;

                case "1381":
					// Item1 is the raw dim parameter byte array and Item2 is the error code
					// checked below.
					var formatDimParametersResult = illuminationParameters.FormatDimParameters(InterfaceComms, TachoType.TachoNameId, TachoType.Version);

					if (KLineMessageRoutines.CheckForParameterSupported(formatDimParametersResult.Item2))
					{
						// GetDimParameters runs twice and resets Byte1 from value[0] each time.
						// The count it returns is always 2, and the array from the second call
						// replaces the one allocated just before it. The byte array needs at least
						// four bytes, because indexes 2 and 3 are read.
						var totalNumberOfParameters = GetDimParameters(formatDimParametersResult.Item1).Item2;
						var parameters = new ReadModify[totalNumberOfParameters];
						parameters = GetDimParameters(formatDimParametersResult.Item1).Item1;

						for (var i = 0; i < totalNumberOfParameters; i++)
						{
							readModifyParameters.Add(parameters[i]);
						}
					}

					var formatDimModeResult = illuminationParameters.FormatDimModeParameters(InterfaceComms, TachoType.TachoNameId);
					if (KLineMessageRoutines.CheckForParameterSupported(formatDimModeResult.Item2))
					{
						var parameters = new ReadModify[2];
						// The returned pair holds the preset entry at index 0 and the mode entry
						// at index 1.
						parameters = GetDimModeParameters(formatDimModeResult.Item1);
						for (var i = 0; i < 2; i++)
						{
							readModifyParameters.Add(parameters[i]);
						}
					}

					_byteResponse = illuminationParameters.FormatCanDimMode(InterfaceComms, TachoType.TachoNameId);
					if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
					{
						readModifyParameters.Add(GetCanDimMode(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture)));
					}
					break;
			}

			return readModifyParameters;
		}

		/// <summary>
		/// Returns null when the type is unhandled or the tachograph reports it as unsupported.
		/// Comms are opened only when the state says they are closed, and the returned status is
		/// stored, so a failed open leaves CommsOpen false for the next call.
		/// </summary>
		public override ReadModify GetSingleReadModifyParameter(ReadModifyParameterType parameterType)
		{
			var illuminationParameters = new FormatDisplayIlluminationParameters();
			ReadModify readModifyParmaeter = null;

			if (CommsState.CommsOpen == false)
			{
				responseMesssage commsOpen;
				commsOpen = OpenComms();

				CommsState.CommsOpen = commsOpen.status;
			}

			// Only these five types are read singly. The dim and dim mode types fall through and
			// return null.
			switch (parameterType)
			{
				case ReadModifyParameterType.BacklightSelect:
					_byteResponse = illuminationParameters.FormatBacklightSelect(InterfaceComms, TachoType.TachoNameId);

					if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
					{
						readModifyParmaeter = GetBacklightSelect(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
					}
					break;
				case ReadModifyParameterType.IlluminationLevel:
					_byteResponse = illuminationParameters.FormatIlluminationLevel(InterfaceComms, TachoType.TachoNameId);

					if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
					{
						readModifyParmaeter = GetIlluminationLevel(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
					}
					break;
				case ReadModifyParameterType.IlluminationOffset:
					_byteResponse = illuminationParameters.FormatIlluminationOffset(InterfaceComms, TachoType.TachoNameId);

					if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
					{
						readModifyParmaeter = GetIlluminationOffset(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
					}
					break;
				case ReadModifyParameterType.IlluminationInput:
					_byteResponse = illuminationParameters.FormatIlluminationInput(InterfaceComms, TachoType.TachoNameId);

					if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
					{
						readModifyParmaeter = GetIlluminationInput( _byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
					}
					break;
				case ReadModifyParameterType.CanDimMode:
					_byteResponse = illuminationParameters.FormatCanDimMode(InterfaceComms, TachoType.TachoNameId);

					if (KLineMessageRoutines.CheckForParameterSupported(_byteResponse.Item2))
					{
						readModifyParmaeter = GetCanDimMode(_byteResponse.Item1.ToString(CultureInfo.InvariantCulture));
					}
					break;
			}

			return readModifyParmaeter;
		}


		#endregion

		#region Private UpdateRdi Methods

		/// <summary>
		/// Sends one value by type through FormatSendIlluminationParameters. For the single-byte
		/// types, the value text goes through Convert.ToByte, so text that is not a number, or a
		/// number outside 0 to 255, throws and is wrapped below.
		/// </summary>
		private bool UpdateDigitalReadModifyParameter(KlineDigitalRDITypes digitalParam, string value)
		{
			var illuminationParameters = new FormatSendIlluminationParameters();

			try
			{
				bool saveSuccess = false;
				
				switch(digitalParam)
				{
					case KlineDigitalRDITypes.DimParameters:
						saveSuccess = illuminationParameters.FormatDimParameters(InterfaceComms, TachoType.TachoNameId, ValueToByteArray(value), 110);
						break;

					case KlineDigitalRDITypes.DimModeParameters:
						saveSuccess = illuminationParameters.FormatDimModeParameters(InterfaceComms, TachoType.TachoNameId, ValueToDimModeParameters(value), 110);
						break;

					case KlineDigitalRDITypes.IlluminationInput:
						saveSuccess = illuminationParameters.FormatIlluminationInput(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
						break;

					case KlineDigitalRDITypes.BacklightSelect:
						saveSuccess = illuminationParameters.FormatBacklightSelect(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
						break;

					case KlineDigitalRDITypes.IlluminationOffset:
						saveSuccess = illuminationParameters.FormatIlluminationOffset(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
						break;

					case KlineDigitalRDITypes.IlluminationLevel:
						saveSuccess = illuminationParameters.FormatIlluminationLevel(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
						break;

					case KlineDigitalRDITypes.CanDimMode:
						saveSuccess = illuminationParameters.FormatCanDimMode(InterfaceComms, TachoType.TachoNameId, ValueToByte(value), 110);
						break;

				}

				return saveSuccess;

			}
			catch (Common.XCut.SyleliaExceptions.SyleliaCommunicationException)
			{
				// Communication failures are rethrown unchanged, so callers can tell them apart
				// from the general wrapper.
				throw;
			}
			catch (Exception exception)
			{
				// The new exception takes the caught exception's InnerException rather than the
				// exception itself, so it can be null.
				throw new Exception("General Exception", exception.InnerException);
			}
		}


		#endregion

		#region ISupportsSaveReadModifyParameters

		/// <summary>
		/// Returns true only if every dirty entry saves. The loop keeps going after a failure, and
		/// failed entries stay dirty so they can be retried. Entries whose dirty flag a compound
		/// save has already cleared are skipped when the loop reaches them.
		/// </summary>
		public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
		{
			bool success = true;
			ReadModify modifyParameter = null;

			InitialiseCommsForSaving(CommsState, _fingerprint);

			for (var i = 0; i < readModifyParams.Count; i++)
			{
				modifyParameter = readModifyParams[i];
				if (modifyParameter.IsDirty == true)
				{
					// On SE4400 and SE4000Elec every dirty entry returns Fail, so this method
					// returns false whenever anything is dirty.
					var save = SaveSingleReadModifyParameter(readModifyParams, modifyParameter.Type);
					if (save == EnumReadModifyDataProviderSaveSingleParameterResult.Fail)
					{
						success = false;
					}
					else
					{
						modifyParameter.IsDirty = false;
					}
				}
			}
			return success;
		}

		/// <summary>
		/// Saves only the dirty entries, because it delegates to SaveReadModifyParams.
		/// </summary>
		public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
		{
			return SaveReadModifyParams(readModifyParams);
		}

		#endregion

		#region ISupportsSaveSingleReadModifyParameter

		public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
		{
			bool success = false;

			//Get the correct parameter to save...
			var modifyParameter = ReadModify.Utility.ExtractParameter(readModifyParams, type);

			// SE4400 and SE4000Elec never save single parameters, so all their saves report
			// Fail.
			if (CanTachoSaveSingleParams())
			{
				//Determine which parameter to save...
				switch (modifyParameter.Type)
				{
				    // Either dim mode entry triggers a send of both. They are looked up by type,
				    // so their order in the list does not matter, but index 0 must be the mode and
				    // index 1 the preset for UpdateCompoundDimModeParams.
				    case ReadModifyParameterType.IlluminationDimModeParameter:
				    case ReadModifyParameterType.IlluminationDimPresetModeParameter:
				        var dimModeParameters = new ReadModify[2];
				        dimModeParameters[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.IlluminationDimModeParameter);
				        dimModeParameters[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.IlluminationDimPresetModeParameter);
				        success = UpdateCompoundDimModeParams(KlineDigitalRDITypes.DimModeParameters, dimModeParameters);
				        break;

                    case ReadModifyParameterType.IlluminationInput:
				        // Value-list entries pass through ValueFromValueList to get a raw value.
				        // Offset and level are plain numeric entries, so their Value is sent
				        // directly.
				        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.IlluminationInput, ReadModifyValueListHelperStub.ValueFromValueList(modifyParameter));
				        break;

				    case ReadModifyParameterType.BacklightSelect:
				        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.BacklightSelect, ReadModifyValueListHelperStub.ValueFromValueList(modifyParameter));
				        break;

				    case ReadModifyParameterType.IlluminationOffset:
				        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.IlluminationOffset, modifyParameter.Value);
				        break;

				    case ReadModifyParameterType.IlluminationLevel:
				        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.IlluminationLevel, modifyParameter.Value);
				        break;

				    case ReadModifyParameterType.CanDimMode:
				        success = UpdateDigitalReadModifyParameter(KlineDigitalRDITypes.CanDimMode, ReadModifyValueListHelperStub.ValueFromValueList(modifyParameter));
				        break;

				    case ReadModifyParameterType.IlluminationDimParametersLightOff:
				    case ReadModifyParameterType.IlluminationDimParametersLightOn:
				    case ReadModifyParameterType.IlluminationCabDimPresetLightOff:
				        // Slot 2 is filled only when the version is above "1.0". The check is a
				        // string comparison: "1.1" passes, and "1.0" compares equal and fails.
				        var dimParameters = new ReadModify[3];
				        dimParameters[0] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.IlluminationDimParametersLightOff);
				        dimParameters[1] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.IlluminationDimParametersLightOn);

				        if (TachoType.Version.CompareTo("1.0") > 0)
				            dimParameters[2] = ReadModify.Utility.ExtractParameter(readModifyParams, ReadModifyParameterType.IlluminationCabDimPresetLightOff);

				        success = UpdateCompoundDigitalDimParameter(KlineDigitalRDITypes.DimParameters, dimParameters);

				        // Clears dirty on all dim entries once the send succeeds, so the sibling
				        // entries are not saved again within the same SaveReadModifyParams loop.
				        for (var i = 0; i < dimParameters.Length; i++)
				            if (success && dimParameters[i] != null)
				                dimParameters[i].IsDirty = false;
				        break;
				}
			}

			// Types not matched in the switch leave success false and report Fail.
			return success ? EnumReadModifyDataProviderSaveSingleParameterResult.Success : EnumReadModifyDataProviderSaveSingleParameterResult.Fail;
		}

		/// <summary>
		/// Expects index 0 to be the dim mode entry and index 1 the preset entry. Each value is
		/// resolved through its value list and then converted to a byte.
		/// </summary>
		private bool UpdateCompoundDimModeParams(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
		{
			var illuminationParameters = new FormatSendIlluminationParameters();
			bool success = false;

			switch (digitalParam)
			{
				case KlineDigitalRDITypes.DimModeParameters:
					var compoundLightMode = new DimModeParameters();
					compoundLightMode.DimMode = ValueToByte(ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[0]));
					compoundLightMode.DimModePreset = ValueToByte(ReadModifyValueListHelperStub.ValueFromValueList(compoundParams[1]));

					success = illuminationParameters.FormatDimModeParameters(InterfaceComms, TachoType.TachoNameId, compoundLightMode, 110);
					break;
			}

			return success;
		}

		/// <summary>
		/// Builds a 10-byte buffer in which every byte is zero except these: byte 0 takes Byte1,
		/// bytes 2 and 3 take the light off and light on values, and byte 5 copies byte 3 when the
		/// version is above "1.0". For example, with Byte1 = 4, light off "30", light on "80" and
		/// version "1.1", the buffer is [4,0,30,80,0,80,0,0,0,0]. Index 2 of compoundParams is not
		/// read.
		/// </summary>
		private bool UpdateCompoundDigitalDimParameter(KlineDigitalRDITypes digitalParam, ReadModify[] compoundParams)
		{
			var illuminationParameters = new FormatSendIlluminationParameters();
			bool success = false;
			var dimParameters = new byte [10];

			switch (digitalParam)
			{
				case KlineDigitalRDITypes.DimParameters:
					//The array stucture differs for the cab dim preset...
					dimParameters[0] = Byte1;
					dimParameters[2] = ValueToByte(compoundParams[0].Value);
					dimParameters[3] = ValueToByte(compoundParams[1].Value);

					//Validate to see if the cab dim preset is saveable...
					if (TachoType.Version.CompareTo("1.0") > 0)
						dimParameters[5] = dimParameters[3];

					success = illuminationParameters.FormatDimParameters(InterfaceComms, TachoType.TachoNameId, dimParameters, 110);
					break;
			}

			return success;
		}

		#endregion

		#region Private Methods

		/// <summary>
		/// Every model returns true except the two listed.
		/// </summary>
		private bool CanTachoSaveSingleParams()
		{
			var canSaveParams = true;

			switch (TachoType.TachoId)
			{
				case EnumSupportedTachographModel.SE4400:
				case EnumSupportedTachographModel.SE4000Elec:
					canSaveParams = false;
					break;
			}

			return canSaveParams;
		}

		#region Getters

		/// <summary>
		/// The value list key selects both the option list and the option matching the raw value
		/// text.
		/// </summary>
		private ReadModify GetIlluminationInput(string value)
		{
			const ushort valueListKey = 0xFD15;

			return new ReadModify(ReadModifyParameterType.IlluminationInput, WPResources.IllumInput, 
								  _ValListHelper.GetCurrentOption(valueListKey, value), _ValListHelper.GetValueList(valueListKey), true);
		}

		private ReadModify GetBacklightSelect(string value)
		{
			const ushort valueListKey = 0xFD1A;

			return new ReadModify(ReadModifyParameterType.BacklightSelect, WPResources.BacklightSelect, 
								  _ValListHelper.GetCurrentOption(valueListKey, value), _ValListHelper.GetValueList(valueListKey), true);
		}

		/// <summary>
		/// The preset is placed at index 0 and the mode at index 1, the reverse of the order
		/// UpdateCompoundDimModeParams expects. SaveSingleReadModifyParameter therefore re-extracts
		/// both entries by type rather than by position.
		/// </summary>
		private ReadModify[] GetDimModeParameters(DimModeParameters value)
		{
			var results = new ReadModify[2];
			ushort valueListKey = 0xFE16;
			results[0] = new ReadModify(ReadModifyParameterType.IlluminationDimPresetModeParameter, WPResources.DimModePreset,
				_ValListHelper.GetCurrentOption(valueListKey, value.DimModePreset.ToString(CultureInfo.InvariantCulture)), _ValListHelper.GetValueList(valueListKey), true);

			valueListKey = 0xFE15;
			results[1] = new ReadModify(ReadModifyParameterType.IlluminationDimModeParameter, WPResources.DimMode,
				_ValListHelper.GetCurrentOption(valueListKey, value.DimMode.ToString(CultureInfo.InvariantCulture)), _ValListHelper.GetValueList(valueListKey), true);

			return results;
		}

		private ReadModify GetCanDimMode(string value)
		{
			const ushort valueListKey = 0xFE09;
			return new ReadModify(ReadModifyParameterType.CanDimMode, WPResources.CANDIMMMODE,
				_ValListHelper.GetCurrentOption(valueListKey, value), _ValListHelper.GetValueList(valueListKey), true);
		}

        /// <summary>
        /// Gets the DIM parameters editable values.
        /// </summary>
        /// <param name="value">The DIM parameets byte array (VOP).</param>
		private Tuple<ReadModify[], int> GetDimParameters(byte[] value)
		{
			//Byte1 is required for saving the compound dim parameters
			Byte1 = value[0];

            // Each byte becomes decimal text padded to at least two digits, so 5 becomes "05" and
            // 120 stays "120".
            var parameterBytes = new string[value.Length];

		    for (var i = 0; i < value.Length; i++)
		    {
                parameterBytes[i] = Convert.ToString(value[i]).PadLeft(2, '0');
		    }

		    var cabDimPresetMinimumValue = 0;

		    // This is a string comparison, not a numeric one. "1.3" gives 250, while "1.2" and
		    // "1.10" both give 100, because "1.10" sorts before "1.2".
		    if (TachoType.Version.CompareTo("1.2") > 0)
		        cabDimPresetMinimumValue = 250;
		    else
                cabDimPresetMinimumValue = 100;

            // Only bytes 2 and 3 become entries. The light off entry takes
            // cabDimPresetMinimumValue in the position where the light on entry has a fixed 100.
            var result = new[]
			{
				new ReadModify(ReadModifyParameterType.IlluminationDimParametersLightOff, WPResources.DimParamLightOff, parameterBytes[2],
							   new ReadModifyParameterMetadata(KeyboardDataType.TYPE_DECIMAL, 1, 3, 0, cabDimPresetMinimumValue, KeyboardInputType.TYPE_NUMERIC)),
				new ReadModify(ReadModifyParameterType.IlluminationDimParametersLightOn, WPResources.DimParamLightOn, parameterBytes[3],
							   new ReadModifyParameterMetadata(KeyboardDataType.TYPE_DECIMAL, 1, 3, 0, 100, KeyboardInputType.TYPE_NUMERIC))
			};

			// The count is fixed at 2, matching the two entries built above.
			return new Tuple<ReadModify[], int>(result, 2);
		}

		private ReadModify GetIlluminationOffset(string value)
		{
			// The offset accepts up to 255, which matches the byte range Convert.ToByte allows on
			// save.
			var metaData = new ReadModifyParameterMetadata(KeyboardDataType.TYPE_DECIMAL, 1, 3, 0, 255, KeyboardInputType.TYPE_NUMERIC);
			
			return new ReadModify(ReadModifyParameterType.IlluminationOffset, WPResources.IlluminationOffset, value, metaData);
		}

		private ReadModify GetIlluminationLevel(string value)
		{
			// The level is bounded at 100, the same bound as the dim light on entry.
			var metaData = new ReadModifyParameterMetadata(KeyboardDataType.TYPE_DECIMAL, 1, 3, 0, 100, KeyboardInputType.TYPE_NUMERIC);

			return new ReadModify(ReadModifyParameterType.IlluminationLevel, WPResources.IlluminationLevel, value, metaData);
		}

		#endregion

		#region Converters

		/// <summary>
		/// Convert.ToByte parses decimal text with the current culture. It returns 0 for null and
		/// throws FormatException or OverflowException for other text that is not a number in the
		/// range 0 to 255.
		/// </summary>
		private static byte ValueToByte(string value)
		{
			return Convert.ToByte(value);
		}

		private static DimModeParameters ValueToDimModeParameters (string value)
		{
			return new DimModeParameters();
		}

		private byte[] ValueToByteArray(string value)
		{
			return new byte[10];
		}

		#endregion
		
		#endregion
	}
}
