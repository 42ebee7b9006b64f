/*
 * Builds the tachograph's additional parameters as ReadModify entries and appends them to the
 * shared `parameters` collection, in the order the Add methods are called. Each method reads a
 * value over InterfaceComms through AdditionalParamsDataFormat or MainParamsDataFormat. It then
 * checks the returned error code with KLineMessageRoutines.CheckForParameterSupported and adds
 * entries only when that check passes. Entries take one of two forms: free entry, whose
 * ReadModifyParameterMetadata sets the keyboard type, character count and limits, or value-list
 * mode, where ValueListHelper turns the raw byte into the option shown. A few reads, such as the
 * engine-speed and vehicle-speed ranges and MS power, produce several entries. AddMSPower also
 * records its read value in MSPowerOriginalValue.
 */
using System;
using System.Linq;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;
using System.Globalization;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Kline.Parameters.Additional.CompoundParameters;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
   public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
   {
      #region 5.03 Parameters

      /// <summary>
      /// Adds the VW Workshop System Name parameter.
      /// </summary>
      private void AddVWWorkshopSystemName()
      {
         (string value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatVWWorkshopSystemName(InterfaceComms);

         // When the check fails, the method returns without touching `parameters`, so an
         // unsupported or failed read leaves no entry at all, not even an empty one.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // The value is already a string, so string.ToString(IFormatProvider) hands it back
            // unchanged. The numeric limits are -1, as in every other ASCII entry in this class,
            // and the text length is bounded at 5 characters through StCharacterLimit.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.VWWorkshopSystemName,
               DisplayName = WPResources.VWWorkshopSystemName,
               StSE5000Value = value.ToString(CultureInfo.InvariantCulture),
               Metadata = new ReadModifyParameterMetadata
               {
                  Format = KeyboardDataType.ASCII,
                  NumberOfCharsForValue = 0,
                  StCharacterLimit = 5,
                  UpperLimit = -1,
                  LowerLimit = -1,
                  KeyboardInputType = KeyboardInputType.ArbitraryInput
               }
            });
         }
      }
      /// <summary>
      /// AddPriorityLevelOfTxUSDTFrames
      /// </summary>
      private void AddPriorityLevelOfTxUSDTFrames()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.PriorityLevelOfTxUSDTFramesRAMValue);

         // The cast to FormatDisplayParameters lets the generic single-byte read be used. If
         // AdditionalParamsDataFormat is not that type, the cast throws InvalidCastException. The
         // RAM value constant is cast to KlineDigitalRDITypes to pick the register to read.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // This is a plain numeric entry, not a value list. The raw byte is shown as decimal
            // text, so a byte of 3 becomes "3". Input is limited to one digit in the range 0 to 8.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.PrioriyLevelOfUSDTFrames,
               DisplayName = WPResources.PrioriyLevelOfUSDTFrames,
               StSE5000Value = value.ToString(CultureInfo.InvariantCulture),
               Metadata = new ReadModifyParameterMetadata { Format = KeyboardDataType.Number, NumberOfCharsForValue = 0, StCharacterLimit = 1, LowerLimit = 0, UpperLimit = 8, KeyboardInputType = KeyboardInputType.Numbers }
            });
         }
      }

      /// <summary>
      /// Add Identifier Version
      /// </summary>
      private void AddIdentifierVersion()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.IdentifierversionRAMValue);

         // Only a supported read reaches the lookup below, so ValueListHelper never sees the byte
         // from a failed read.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // The same constant that chose the register also keys the value-list lookup, so the
            // option text and the list of choices come from one table entry.
            int keyval = CommonDigitalParametersDataProvider.IdentifierversionRAMValue;

            // GetCurrentOption receives the key and the raw byte as invariant decimal text, so a
            // byte of 2 is passed as "2". The full list for the same key is attached, and
            // IsValueListMode is set so that the list is used.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.IdentifierVersion,
               DisplayName = WPResources.IdentifierVersion,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      /// <summary>
      /// Add Quit Remote Command
      /// </summary>
      private void AddQuitRemoteCommand()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.QuitRemoteCommandRAMValue);

         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // The key is the same constant used for the read, cast to ushort for ValueListHelper.
            int keyval = CommonDigitalParametersDataProvider.QuitRemoteCommandRAMValue;

            // Unlike its neighbours, this entry takes the option text from the list but sets
            // neither ValueList, IsValueListMode nor Metadata.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.QuitRemoteCommand,
               DisplayName = WPResources.QuitRemoteCommand,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture))
            });
         }
      }

      /// <summary>
      /// AddD1D2Registration
      /// </summary>
      private void AddD1D2Registration()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.D1D2RegistrationValueIndex);

         // The read uses D1D2RegistrationValueIndex, and the same index is reused as the list key
         // below.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            int keyval = CommonDigitalParametersDataProvider.D1D2RegistrationValueIndex;

            // The read index belongs to D1/D2 registration, while the entry's type and display
            // name are AddEventRec.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.AddEventRec,
               DisplayName = WPResources.AddEventRec,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      /// <summary>
      /// AddEngineSpeedRegistration
      /// </summary>
      private void AddEngineSpeedRegistration()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.EngineSpeedRegistrationValueIndex);

         // The same pattern as the other value-list entries: the byte is read, support is checked,
         // then the option and the list are looked up by the read index.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // The unqualified name here refers to the same inherited constant used in the read
            // above.
            int keyval = EngineSpeedRegistrationValueIndex;

            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.EngSpeedRec,
               DisplayName = WPResources.EngSpeedRec,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      /// <summary>
      /// AddPrinterDrawerState
      /// </summary>
      private void AddPrinterPowerState()
      {
         (byte value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatPrinterDrawerState(InterfaceComms);

         // This read uses the dedicated FormatPrinterDrawerState formatter, not the generic
         // single-byte read, but it still returns a byte and an error code.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // The list key is PrinterDrawerRAMValue, which has no part in the read call itself.
            int keyval = PrinterDrawerRAMValue;

            // As with the quit remote command, only the option text is set, with no ValueList,
            // IsValueListMode or Metadata.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.PrinterDrawerState,
               DisplayName = WPResources.PrinterDrawerState,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture))
            });
         }
      }

      /// <summary>
      /// AddNumberOfTeethOnPhonicWheel
      /// </summary>
      private void AddNumberOfTeethOnPhonicWheel()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.NumberOfTeethOnphonicwheelRAMValue);

         // The tooth count comes back as a single byte and is shown unscaled.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // Free numeric entry of up to 3 digits in the range 0 to 250. A byte of 60 is shown as
            // "60".
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.NumberOfTeethOnPhonicWheel,
               DisplayName = WPResources.NumberOfTeethOnPhonicWheel,
               StSE5000Value = value.ToString(CultureInfo.InvariantCulture),
               Metadata = new ReadModifyParameterMetadata
               {
                  Format = KeyboardDataType.Number,
                  NumberOfCharsForValue = 0,
                  StCharacterLimit = 3,
                  LowerLimit = 0,
                  UpperLimit = 250,
                  KeyboardInputType = KeyboardInputType.Numbers
               }
            });
         }
      }

      /// <summary>
      /// AddVWDataSetNumber
      /// </summary>
      private void AddVWDataSetNumber()
      {
         (string value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatVWDataSetNumber(InterfaceComms);

         // The string comes from the dedicated VW data-set-number formatter.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // ASCII entry whose character limit is 11, with limits -1 like the other ASCII fields.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.VWDataSetNumber,
               DisplayName = WPResources.VWDataSetNumber,
               StSE5000Value = value.ToString(CultureInfo.InvariantCulture),
               Metadata = new ReadModifyParameterMetadata
               {
                  Format = KeyboardDataType.ASCII,
                  NumberOfCharsForValue = 0,
                  StCharacterLimit = 11,
                  UpperLimit = -1,
                  LowerLimit = -1,
                  KeyboardInputType = KeyboardInputType.ArbitraryInput
               }
            });
         }
      }

      /// <summary>
      /// AddVWDataSetVersionNumber
      /// </summary>
      private void AddVWDataSetVersionNumber()
      {
         (string value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatVWDataSetVersionNumber(InterfaceComms);

         // The string comes from the dedicated data-set-version formatter.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // ASCII entry whose character limit is 4.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.VWDataSetVersionNumber,
               DisplayName = WPResources.VWDataSetVersionNumber,
               StSE5000Value = value.ToString(CultureInfo.InvariantCulture),
               Metadata = new ReadModifyParameterMetadata
               {
                  Format = KeyboardDataType.ASCII,
                  NumberOfCharsForValue = 0,
                  StCharacterLimit = 4,
                  UpperLimit = -1,
                  LowerLimit = -1,
                  KeyboardInputType = KeyboardInputType.ArbitraryInput
               }
            });
         }
      }

      /// <summary>
      /// Add Speed Mean Filter enable
      /// </summary>
      private void AddSpeedMeanFilterEnable()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)SpeedMeanFilterEnableValueIndex);

         // The read index and the list key below are the same SpeedMeanFilterEnableValueIndex.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            int keyval = SpeedMeanFilterEnableValueIndex;

            // A value-list entry. The option shown and the choices both come from ValueListHelper
            // under the read index.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.SpeedMeanFilterEnable,
               DisplayName = WPResources.SpeedMeanFilterEnable,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      /// <summary>
      /// AddC1PinFunction
      /// </summary>
      private void AddC1PinFunction()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.C1pinenabledRAMValueIndex);

         // The C1 pin byte is read with the generic single-byte read, using
         // C1pinenabledRAMValueIndex as the register.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            int keyval = CommonDigitalParametersDataProvider.C1pinenabledRAMValueIndex;

            // The option text and the list both use the same key as the read.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.C1PinFunction,
               DisplayName = WPResources.C1PinFunction,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      /// <summary>
      /// AddD7PinFunction
      /// </summary>
      private void AddD7PinFunction()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)D7PinEnabledKlineRearRAMValueIndex);

         // The read and the list key both use D7PinEnabledKlineRearRAMValueIndex, named
         // unqualified here and qualified below.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            int keyval = CommonDigitalParametersDataProvider.D7PinEnabledKlineRearRAMValueIndex;

            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.D7pinenabledKLineRear,
               DisplayName = WPResources.D7pinenabledKLineRear,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      /// <summary>
      /// Add VU Ranges EngineSpeed Data
      /// </summary>
      private void AddVURangesEngineSpeedData()
      {
         (VURangesEngineSpeedData value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatVURangesEngineSpeedData(InterfaceComms, TachoType.TachoNameId);

         // The formatter is given TachoType.TachoNameId and returns all ranges in one object. When
         // the read fails, no range entries are added.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            //Add VRESD1,VRESD2,VRESD3,VRESD4,VRESD5,VRESD6,VRESD7,VRESD8 params
            ReadModifyParameterMetadata tempmeta = new ReadModifyParameterMetadata
            {
               Format = KeyboardDataType.Decimal,
               NumberOfCharsForValue = 5,
               StCharacterLimit = 8,
               LowerLimit = 0.125,
               UpperLimit = 8191.875,
               KeyboardInputType = KeyboardInputType.Numbers,
               Precision = 3
            };

            // One entry is added per array element. The array length sets the count, and index i
            // maps to the name suffix i + 1, so index 0 becomes "VURangesEngineSpeedData1" and
            // "VRESD Range 1".
            for (int i = 0; i < value.VRESD.Length; i++)
            {
               // Raw values are in eighths. A raw 8000 becomes 1000, and a raw 1 becomes 0.125.
               // The limits 0.125 and 8191.875 match raw values 1 and 65535 divided by 8.
               var newValue = value.VRESD[i] / 8d;

               // newValue.ToString() uses the current culture, so the decimal separator follows
               // the machine's settings rather than the invariant culture used elsewhere.
               parameters.Add(new ReadModify
               {
                  ReadModifyParameterType = CommonDigitalParametersDataProvider.ParamTypeFromName("VURangesEngineSpeedData" + (i + 1)),
                  DisplayName = "VRESD Range " + (i + 1),
                  StSE5000Value = newValue.ToString(),
                  Metadata = tempmeta
               });
            }
         }
      }

      /// <summary>
      /// Add VU Ranges VehicleSpeedData
      /// </summary>
      private void AddVURangesVehicleSpeedData()
      {
         (VURangesVehicleSpeedData value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatVURangesVehicleSpeedData(InterfaceComms, TachoType.TachoNameId);

         // When the read is supported, every element of VRVSD becomes one entry. The count comes
         // from the array length.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            //Add VRVSD1,VRVSD2,VRVSD3,VRVSD4,VRVSD5,VRVSD6,VRVSD7,VRVSD8 params
            for (int i = 0; i < value.VRVSD.Length; i++)
            {
               // The speeds are shown unscaled, so a raw 90 displays as "90". Each entry gets its
               // own metadata instance with limits 0 to 255 and at most 3 characters.
               parameters.Add(new ReadModify
               {
                  ReadModifyParameterType = CommonDigitalParametersDataProvider.ParamTypeFromName("VURangesVehicleSpeedData" + (i + 1)),
                  DisplayName = "VRVSD Range " + (i + 1),
                  StSE5000Value = value.VRVSD[i].ToString(),
                  Metadata = new ReadModifyParameterMetadata
                  {
                     Format = KeyboardDataType.Number,
                     NumberOfCharsForValue = 1,
                     StCharacterLimit = 3,
                     LowerLimit = 0,
                     UpperLimit = 255,
                     KeyboardInputType = KeyboardInputType.Numbers
                  }
               });
            }
         }
      }

      /// <summary>
      /// Add vehicle speed registration
      /// </summary>
      private void AddVehicleSpeedRegistration()

      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)AdditionalParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)CommonDigitalParametersDataProvider.VehicleSpeedRegistrationValueIndex);

         // The vehicle-speed registration byte uses the same index for the read and for the list
         // key.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            int keyval = CommonDigitalParametersDataProvider.VehicleSpeedRegistrationValueIndex;

            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.VehSpeedRec,
               DisplayName = WPResources.VehSpeedRec,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      /// <summary>
      /// AddSpeedMeanFilter
      /// </summary>
      private void AddSpeedMeanFilter()
      {
         (SpeedMeanFilterParameters value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatSpeedMeanFilterParameters(InterfaceComms, TachoType.TachoNameId);

         // This read also takes TachoType.TachoNameId and returns the full set of filter
         // parameters.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // The read SMFP array is compared element by element, in order, with dafSmfp.SMFP.
            // Both arrays must be non-null, because SequenceEqual throws on a null argument.
            if (value.SMFP.SequenceEqual(dafSmfp.SMFP))
            {
               // A matching set is shown as option "1", with the first list item disabled.
               parameters.Add(GetSpeedMeanFilter("1", false));
            }
            else
            {
               // A differing set is shown as option "0", with the first list item enabled.
               parameters.Add(GetSpeedMeanFilter("0", true));
            }
         }
      }

      /// <summary>
      /// Builds the speed-mean-filter entry from the option key text and an enable flag. The option
      /// is looked up under SpeedMeanFilterCustomRAMValue, and the list comes from
      /// GetSingleValueListItem for that key, called with 1.
      /// </summary>
      private ReadModify GetSpeedMeanFilter(string value, bool enable)
      {
         int keyval = CommonDigitalParametersDataProvider.SpeedMeanFilterCustomRAMValue;
         // The list returned here must hold at least one item, because its first element is
         // written below.
         var vlist = GetSingleValueListItem((ushort)keyval, 1);

         var s = new ReadModify
         {
            ReadModifyParameterType = ReadModifyParameterType.SpeedMeanFilterParameters,
            DisplayName = WPResources.SpeedMeanFilterParameters,
            StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value),
            ValueList = vlist,
            IsValueListMode = true
         };

         // Only the first item's Enabled flag is changed. Any further items keep the state
         // GetSingleValueListItem gave them.
         s.ValueList[0].Enabled = enable;
         return s;
      }

      /// <summary>
      /// AddMSPower
      /// </summary>
      private void AddMSPower()
      {
         (MSPowerParameter value, EnumErrorCode ec) = AdditionalParamsDataFormat.FormatMSPower(InterfaceComms);

         // The original value is stored before the support check, so MSPowerOriginalValue holds
         // the formatter's result even when the read failed or is unsupported.
         MSPowerOriginalValue = value;

         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // One metadata object, range 0 to 3.41 with four decimals, is shared by both
            // current-limit entries.
            ReadModifyParameterMetadata meta = new ReadModifyParameterMetadata
            {
               Format = KeyboardDataType.Decimal,
               NumberOfCharsForValue = 1,
               StCharacterLimit = 10,
               LowerLimit = 0,
               UpperLimit = 3.41,
               KeyboardInputType = KeyboardInputType.Numbers,
               Precision = 4
            };

            // "F4" with the invariant culture always prints four decimals and a point separator,
            // so 1.5 becomes "1.5000".
            parameters.Add(new ReadModify { ReadModifyParameterType = ReadModifyParameterType.MSPowerUnderCurrentLimit, DisplayName = WPResources.MSPowerUnderCurrentLimit, StSE5000Value = value.MSUnderCurrentLimit.ToString("F4", CultureInfo.InvariantCulture), Metadata = meta });
            // The over-current limit uses the same formatting and the same shared metadata as the
            // under-current entry.
            parameters.Add(new ReadModify { ReadModifyParameterType = ReadModifyParameterType.MSPowerOverCurrentLimit, DisplayName = WPResources.MSPowerOverCurrentLimit, StSE5000Value = value.MSOverCurrentLimit.ToString("F4", CultureInfo.InvariantCulture), Metadata = meta });
         }
      }

      /// <summary>
      /// Reads the chassis identification as an ASCII string through MainParamsDataFormat, not
      /// AdditionalParamsDataFormat. The string is used as returned, with a 16-character value and
      /// character limit.
      /// </summary>
      private void AddChassisIdent()
      {
         (string value, EnumErrorCode ec) = ((FormatDisplayParameters)MainParamsDataFormat).FormatDisplayDigitalASCIIStringResponse(InterfaceComms, (KlineDigitalRDITypes)ChassisidentRAMValue);

         // No entry is added when the chassis ident read is not supported.
         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.WPChassisIdentification,
               DisplayName = WPResources.WPChassisIdentification,
               StSE5000Value = value,
               Metadata = new ReadModifyParameterMetadata
               {
                  Format = KeyboardDataType.ASCII,
                  NumberOfCharsForValue = 16,
                  StCharacterLimit = 16,
                  UpperLimit = -1,
                  LowerLimit = -1,
                  KeyboardInputType = KeyboardInputType.ArbitraryInput
               }
            });
         }
      }

      /// <summary>
      /// Reads a ushort through MainParamsDataFormat. Its decimal text, for example 12345 as
      /// "12345", is passed to ShortToDoubleFormat, and the result is the text shown.
      /// </summary>
      private void AddRPMFactor()
      {
         (ushort value, EnumErrorCode ec) = ((FormatDisplayParameters)MainParamsDataFormat).FormatDisplayDigitalUshortResponse(InterfaceComms, (KlineDigitalRDITypes)RpmfactorC3RAMValue);

         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            // The limits, character counts and precision are plain locals that feed the metadata
            // below.
            double upperLimit = 64.535;
            double lowerLimit = 0.0;
            int numberOfCharsForValue = 5;
            int maxCharacters = 6;

            var meta = new ReadModifyParameterMetadata
            {
               Format = KeyboardDataType.Decimal,
               NumberOfCharsForValue = numberOfCharsForValue,
               StCharacterLimit = maxCharacters,
               LowerLimit = lowerLimit,
               UpperLimit = upperLimit,
               KeyboardInputType = KeyboardInputType.Numbers,
               Precision = 3
            };

            // The shown value is whatever ShortToDoubleFormat returns for the raw text. No further
            // formatting is applied here.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.RpmFactorC3Factor,
               DisplayName = WPResources.RpmFactorC3Factor,
               StSE5000Value = CommonDigitalParametersDataProvider.ShortToDoubleFormat(value.ToString()),
               Metadata = meta
            });
         }
      }

      /// <summary>
      /// Reads the D4 pin function byte through MainParamsDataFormat and adds it as a value-list
      /// entry keyed by the same index.
      /// </summary>
      private void AddD4PinFunction()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)MainParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)D4PinFunctionsGeneralWarningOutputRAMValueIndex);

         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            int keyval = CommonDigitalParametersDataProvider.D4PinFunctionsGeneralWarningOutputRAMValueIndex;

            // The option text and the list both come from ValueListHelper under the D4 index.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.D4pinfunctionsGeneralWarningOutput,
               DisplayName = WPResources.D4pinfunctionsGeneralWarningOutput,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }


      /// <summary>
      /// The same shape as the D4 method, using D5pinenabledOverSpeedOutputRAMValueIndex for both
      /// the read and the list key.
      /// </summary>
      private void AddD5PinFunction()
      {
         (byte value, EnumErrorCode ec) = ((FormatDisplayParameters)MainParamsDataFormat).FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)D5pinenabledOverSpeedOutputRAMValueIndex);

         if (KLineMessageRoutines.CheckForParameterSupported(ec))
         {
            int keyval = CommonDigitalParametersDataProvider.D5pinenabledOverSpeedOutputRAMValueIndex;

            // A value-list entry with the current option and all choices for the D5 key.
            parameters.Add(new ReadModify
            {
               ReadModifyParameterType = ReadModifyParameterType.D5pinenabledOverSpeedOutput,
               DisplayName = WPResources.D5pinenabledOverSpeedOutput,
               StSE5000Value = ValueListHelper.GetCurrentOption((ushort)keyval, value.ToString(CultureInfo.InvariantCulture)),
               ValueList = ValueListHelper.GetValueList((ushort)keyval),
               IsValueListMode = true
            });
         }
      }

      #endregion 5.03 Parameters

   }
}
