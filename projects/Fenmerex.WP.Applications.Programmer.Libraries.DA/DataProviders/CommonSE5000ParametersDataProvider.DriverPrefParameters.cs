/*
 * Reads a set of driver-preference parameters through InterfaceComms and turns each supported
 * response into one or more ReadModify entries appended to the shared list r. Each Add method
 * calls a format method on driverPrefDataFormat, takes the value and error code from the result,
 * and adds entries only when KLineMessageRoutines.CheckForParameterSupported accepts that error
 * code, so an unsupported parameter adds nothing. Entries are either free values with keyboard
 * metadata or option lists that ValueListHelper resolves by numeric identifier. The legislation
 * and pre-overspeed reads also keep the decoded value in LegislationOriginalValue and
 * PreOverspeedOriginalValue. GetDDSWarnings builds a 16-bit checkbox entry in which each option is
 * one bit of the value.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using Kline.Parameters.Additional;
using Kline.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.KLine;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
    {
        /// <summary>
        /// Builds a DDS warnings entry from a 16-bit mask in which each bit maps to one checkbox
        /// option, with the raw mask also shown as text.
        /// </summary>
        private ReadModify GetDDSWarnings(ushort value)
        {
            // Bits 0x0001 through 0x8000 are each used once, so every bit of the ushort has
            // exactly one option; 0x1000 and 0x2000 are labelled reserved.
            var options = new List<CheckboxData>
            {
                new CheckboxData()
                {
                    // Example: a value of 0x0005 has bits 0x0001 and 0x0004 set, which matches the
                    // pre-warning for 9h daily driving and the pre-warning for max daily driving.
                    OptionText = WPResources.PreWarningRelatedTo9hDailyDriving, NumericValue = 0x0001
                },
                new CheckboxData()
                {
                    OptionText = WPResources.WarningRelatedTo9hDailyDriving, NumericValue = 0x0002
                },
                new CheckboxData()
                {
                    OptionText = WPResources.PreWarningRelatedToMaxDailyDriving, NumericValue = 0x0004
                },
                new CheckboxData()
                {
                    OptionText = WPResources.WarningRelatedToMaxDailyDriving, NumericValue = 0x0008
                },
                new CheckboxData()
                {
                    OptionText = WPResources.PreWarningRelatedToWeekly56hDriving, NumericValue = 0x0010
                },
                new CheckboxData()
                {
                    OptionText = WPResources.WarningRelatedToWeekly56hDriving, NumericValue = 0x0020
                },
                new CheckboxData()
                {
                    OptionText = WPResources.PreWarningRelatedTo2Weeks90hDriving, NumericValue = 0x0040
                },
                new CheckboxData()
                {
                    OptionText = WPResources.WarningRelatedTo2Weeks90hDriving, NumericValue = 0x0080
                },
                new CheckboxData()
                {
                    OptionText = WPResources.PreWarningRelatedToStartOfRestPeriod, NumericValue = 0x0100
                },
                new CheckboxData()
                {
                    OptionText = WPResources.WarningRelatedToStartOfRestPeriod, NumericValue = 0x0200
                },
                new CheckboxData()
                {
                    OptionText = WPResources.PreWarningAndWarningRelatedToDailyWork6h, NumericValue = 0x0400
                },
                new CheckboxData()
                {
                    OptionText = WPResources.PreWarningAndWarningRelatedToWeeklyWork60h, NumericValue = 0x0800
                },
                new CheckboxData() { OptionText = WPResources.WPReserved, NumericValue = 0x1000 },
                new CheckboxData() { OptionText = WPResources.WPReserved, NumericValue = 0x2000 },
                new CheckboxData()
                {
                    OptionText = WPResources.AutoChangeOfDisplays, NumericValue = 0x4000
                },
                new CheckboxData()
                {
                    OptionText = WPResources.PopupPagesInTheVUHMIForDDSWarnings, NumericValue = 0x8000
                }
            };

            // The display text is the mask as four uppercase hex digits, so 0x0005 shows as "0005"
            // and 0x8200 as "8200"; the same options and value go into the metadata.
            return new ReadModify(ReadModifyParameterType.DDSWarnings,
                WPResources.DDSWarnings,
                value.ToString("X4"),
                new ReadModifyParameterMetadata(options, (ushort)value, 4));
        }
        
        /// <summary>
        /// The ID of this parameter is:65060
        /// </summary>
        private void AddWorkingTimePeriods()
        {
            // Reads a single byte for identifier 65060; the error code decides whether an entry is
            // added at all.
            var valueResult = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,(KlineDigitalRDITypes)65060);
            var value = valueResult.Value;
            var errorCode = valueResult.ErrorCode;

            if(KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The same identifier that was used for the read selects the option list, so the
                // two numbers must stay in step.
                int id = 65060;
                // The raw byte is turned into an invariant-culture string and looked up among the
                // options for 65060; the full option list is passed along with the current option.
                r.Add(new ReadModify(ReadModifyParameterType.WTPeriodsOfAvail,
                    WPResources.WTPeriodsOfAvail,
                    ValueListHelper.GetCurrentOption((ushort)id, value.ToString(CultureInfo.InvariantCulture)),
                    ValueListHelper.GetValueList((ushort)id), true));
            }
        }

        /// <summary>
        /// The ID of this parameter is:65061
        /// </summary>
        private void AddWTFirstMinimumBreak()
        {
            // Same read-and-lookup pattern as AddWorkingTimePeriods, using identifier 65061 for
            // both the read and the option list.
            var valueResult = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,(KlineDigitalRDITypes)65061);
            var value = valueResult.Value;
            var errorCode = valueResult.ErrorCode;

            if(KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                int id = 65061;
                r.Add(new ReadModify(ReadModifyParameterType.WTFirstMinBreak,
                    WPResources.WTFirstMinBreak,
                    ValueListHelper.GetCurrentOption((ushort)id, value.ToString(CultureInfo.InvariantCulture)),
                    ValueListHelper.GetValueList((ushort)id), true));
            }
        }

        /// <summary>
        /// The ID of this parameter is:65067
        /// </summary>
        private void AddPeriodsOfAvailability()
        {
            // Same pattern again, for identifier 65067.
            var valueResult = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,(KlineDigitalRDITypes)65067);
            var value = valueResult.Value;
            var errorCode = valueResult.ErrorCode;

            if(KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                int id = 65067;
                r.Add(new ReadModify(ReadModifyParameterType.PeriodsOfAvailability,
                    WPResources.PeriodsOfAvailability,
                    ValueListHelper.GetCurrentOption((ushort)id, value.ToString(CultureInfo.InvariantCulture)),
                    ValueListHelper.GetValueList((ushort)id), true));
            }
        }

        /// <summary>
        /// The ID of this parameter is:65056
        /// </summary>
        private void AddLegislation()
        {
            // The legislation read returns a LegislationParameter object, not a single byte, and
            // it is split into several entries afterwards.
            var responseResult = driverPrefDataFormat.FormatLegislation(InterfaceComms);
            var response = responseResult.Value;
            var errorCode = responseResult.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // AddRange is used because GetLegislation produces three entries from one read.
                r.AddRange(GetLegislation(response));
            }
        }

        /// <summary>
        /// Splits one legislation value into three entries, DDS, WTD and DDSWarnings, in that fixed
        /// array order.
        /// </summary>
        private  ReadModify[] GetLegislation(LegislationParameter value)
        {
            // All three entries look up their current option and option list under identifier
            // 65056, so DDS, WTD and DDSWarnings each resolve their raw value against the same
            // list.
            int id = 65056;

            var readModifyList = new ReadModify[3];

            // The whole decoded value is kept in LegislationOriginalValue before the entries are
            // built, so the full read stays available to other members of this class.
            LegislationOriginalValue = value;

            readModifyList[0] = new ReadModify(
                ReadModifyParameterType.DDS,
                "DDS",
                ValueListHelper.GetCurrentOption((ushort)id, value.DDS.ToString(CultureInfo.InvariantCulture)),
                ValueListHelper.GetValueList((ushort) id),
                true);

            readModifyList[1] = new ReadModify(
                ReadModifyParameterType.WTD,
                "WTD",
                ValueListHelper.GetCurrentOption((ushort)id, value.WTD.ToString(CultureInfo.InvariantCulture)),
                ValueListHelper.GetValueList((ushort) id),
                true);

            // This entry reuses the DDSWarnings parameter type but shows the value as an option
            // from the 65056 list, not as the checkbox mask that GetDDSWarnings builds.
            readModifyList[2] = new ReadModify(
                ReadModifyParameterType.DDSWarnings,
                WPResources.DDSWarningsConfig,
                ValueListHelper.GetCurrentOption((ushort)id, value.DDSWarnings.ToString(CultureInfo.InvariantCulture)),
                ValueListHelper.GetValueList((ushort) id),
                true);

            return readModifyList;
        }

        private void AddDriveRecognised()
        {
            // Single-byte read for identifier 63749; the entry built below carries only the
            // current option and no option list.
            var responseParameters = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)63749);
            var response = responseParameters.Value;
            var errorCode = responseParameters.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Only the resolved current option text is passed, so this entry is built without
                // the option list that the other lookups include.
                r.Add(new ReadModify(ReadModifyParameterType.DriveRecognised, WPResources.DriveRecognised,
                    ValueListHelper.GetCurrentOption(63749, response.ToString(CultureInfo.InvariantCulture))));
            }
        }

        private void AddTachographCardSlot1()
        {
            // Card slot 1 uses identifier 63792; slot 2 below follows the same path with 63795.
            var responseParameters = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)63792);

            var response = responseParameters.Value;
            var errorCode = responseParameters.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The label is the shared TachoCardSlot text with " 1" appended, so both slots
                // share one resource and differ only by this suffix.
                r.Add(new ReadModify(ReadModifyParameterType.TachoCardSlot1, WPResources.TachoCardSlot + " 1",
                    ValueListHelper.GetCurrentOption(63792, response.ToString(CultureInfo.InvariantCulture))));
            }
        }

        private void AddTachographCardSlot2()
        {
            // Identifier 63795, with the same read, check and lookup as slot 1.
            var responseParameters = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)63795);

            var response = responseParameters.Value;
            var errorCode = responseParameters.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                r.Add(new ReadModify(ReadModifyParameterType.TachoCardSlot2, WPResources.TachoCardSlot + " 2",
                    ValueListHelper.GetCurrentOption(63795, response.ToString(CultureInfo.InvariantCulture))));
            }
        }

        private void AddActivityAtIgnitionOnOff()
        {
            // Unlike the byte reads, this format call takes TachoType.TachoNameId instead of an
            // identifier, and the tuple is deconstructed directly.
            var (value, errorCode) = driverPrefDataFormat.FormatActivityAtIgnitionOnOff(InterfaceComms, TachoType.TachoNameId);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                r.AddRange(GetActivityAtIgnitionOnOffParameters(value));
            }
        }

        /// <summary>
        /// Splits one ignition-activity value into five entries: S1On, S2On, S1Off, S2Off and the
        /// time of change, in that array order.
        /// </summary>
        private ReadModify[] GetActivityAtIgnitionOnOffParameters(IgnitionActivityParameters value)
        {
            // The four slot on/off entries all resolve against the option list of identifier
            // 65047.
            int id = 65047;

            var readModifyList = new ReadModify[5];

            // These lookups use the default ToString on each field rather than the invariant
            // culture used elsewhere in this file.
            readModifyList[0] = new ReadModify(
                ReadModifyParameterType.ActivityAtIgnitionOnOff_S1On,
                WPResources.S1On,
                ValueListHelper.GetCurrentOption((ushort)id, value.S1On.ToString()),
                ValueListHelper.GetValueList((ushort)id),
                true);

            readModifyList[1] = new ReadModify(
                ReadModifyParameterType.ActivityAtIgnitionOnOff_S2On,
                WPResources.S2On,
                ValueListHelper.GetCurrentOption((ushort)id, value.S2On.ToString()),
                ValueListHelper.GetValueList((ushort)id),
                true);

            readModifyList[2] = new ReadModify(
                ReadModifyParameterType.ActivityAtIgnitionOnOff_S1Off,
                WPResources.S1Off,
                ValueListHelper.GetCurrentOption((ushort)id, value.S1Off.ToString()),
                ValueListHelper.GetValueList((ushort)id),
                true);

            readModifyList[3] = new ReadModify(
                ReadModifyParameterType.ActivityAtIgnitionOnOff_S2Off,
                WPResources.S2Off,
                ValueListHelper.GetCurrentOption((ushort)id, value.S2Off.ToString()),
                ValueListHelper.GetValueList((ushort)id),
                true);

            // The time of change is passed straight through as display text, with no option list
            // or keyboard metadata.
            readModifyList[4] = new ReadModify(
                ReadModifyParameterType.WPTimeOfChange,
                WPResources.WPTimeOfChange,
                value.TimeOfChange);

            return readModifyList;
        }

        private void AddDefaultLanguage()
        {
            // The default language is read as an ASCII string, not as a byte, so the response is
            // shown as it is returned.
            var responseResult =
                driverPrefDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms,
                    (KlineDigitalRDITypes)(64836));

            var response = responseResult.Value;
            var errorCode = responseResult.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The string entry is given keyboard metadata of type ALL, so it is not limited to
                // numeric keys.
                r.Add(new ReadModify(ReadModifyParameterType.DefaultLanguage,
                    WPResources.DefaultLanguage, response,
                    new ReadModifyParameterMetadata(KeyboardDataType.ALL, 1, 2)));
            }
        }

        private void AddPreOverspeedWarning()
        {
            // Single-byte read for identifier 64841, which holds both the pre-overspeed time and a
            // flag.
            var responseResult = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,(KlineDigitalRDITypes)64841);
            var response = responseResult.Value;
            var errorCode = responseResult.ErrorCode;

            // PreOverspeedOriginalValue is assigned before the support check, so it is set even
            // when the parameter turns out to be unsupported.
            PreOverspeedOriginalValue = new PreOverspeed(response);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                int id = 64841;
                // The first of two entries from the same byte shows PreOverspeedTime as a number,
                // with numeric keyboard metadata that carries 0 and 59 as its limits.
                r.Add(new ReadModify(ReadModifyParameterType.PreOverspeed,
                    WPResources.PreOverspeed,
                    PreOverspeedOriginalValue.PreOverspeedTime.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.NumericData, 1, 2, 0, 59,
                        KeyboardInputType.NumbersAndPointer)));
                // The second entry takes the Event0x80 part of the same parsed value and resolves
                // it against the 64841 option list.
                r.Add(new ReadModify(ReadModifyParameterType.PreOverspeedOverCAN,
                    WPResources.PreoverspeedOverCAN,
                    ValueListHelper.GetCurrentOption((ushort)id, PreOverspeedOriginalValue.Event0x80.ToString()),
                    ValueListHelper.GetValueList((ushort) id),
                    true));
            }
        }

        private void AddPreNextCalibDateWarning()
        {
            // Single-byte read for identifier 64842; the value is shown as a number, not as an
            // option.
            var responseResult = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,(KlineDigitalRDITypes)64842);
            var response = responseResult.Value;
            var errorCode = responseResult.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The numeric metadata limits are 0 and 255, which covers the full range of one
                // byte.
                r.Add(new ReadModify(ReadModifyParameterType.PreNextCalibDateWarning,
                    WPResources.PreNextcalib,
                    response.ToString(CultureInfo.InvariantCulture).Replace(".",separator),
                    new ReadModifyParameterMetadata(KeyboardDataType.NumericData, 1, 3, 0, 255,
                        KeyboardInputType.NumbersAndPointer)));
            }
        }

        private void AddOutOfScope()
        {
            // Single-byte read for identifier 65058, resolved against that identifier's option
            // list.
            var responseParameters = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)65058);
            var response = responseParameters.Value;
            var errorCode = responseParameters.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                int id = 65058;
                r.Add(new ReadModify(ReadModifyParameterType.OutOfScope,WPResources.OutOfScope
                    ,ValueListHelper.GetCurrentOption((ushort)id, response.ToString(CultureInfo.InvariantCulture)),
                    ValueListHelper.GetValueList((ushort) id),
                    true));
            }
        }

        private void AddAdjustLocalHourOffset()
        {
           // Single-byte read for identifier 63758; the raw byte is stored with an offset and is
           // not shown as it arrives.
           var responseValue= driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(
                InterfaceComms, (KlineDigitalRDITypes)(63758));
           var response = responseValue.Value;
           var errorCode = responseValue.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Subtracting 125 lets one unsigned byte hold negative offsets. For example, a raw
                // 127 shows as 2, 125 as 0, and 0 as -125.
                int valueOffSet = -125;
                // The sum is an int, so the result can be negative without wrapping.
                int value = response + valueOffSet;
                r.Add(new ReadModify(ReadModifyParameterType.AdjustLocalHourOffset, WPResources.AdjustLocalHourOffset,
                    (value).ToString(CultureInfo.InvariantCulture)));
            }
        }

        private void AddAdjustLocalMinuteOffset()
        {
            // The minute offset is read from identifier 63757 and decoded with the same minus-125
            // rule as the hour offset.
            var responseValue= driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)(63757));
            var response = responseValue.Value;
            var errorCode = responseValue.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // For example, a raw 155 shows as 30 and a raw 95 shows as -30.
                int valueOffSet = -125;
                int value = response + valueOffSet;
                r.Add(new ReadModify(ReadModifyParameterType.AdjustLocalMinuteOffset,
                    WPResources.AdjustLocalMinuteOffset, (value).ToString(CultureInfo.InvariantCulture)));
            }
        }

        private void AddNextCalibWarningTimeDelay()
        {
            // Single-byte read for identifier 63894, shown as a plain number.
            var responseResult = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)(63894));

            var response = responseResult.Value;
            var errorCode = responseResult.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The numeric metadata carries 0 and 60 as its limits for this delay.
                r.Add(new ReadModify(ReadModifyParameterType.NextCalibWarningTimeDelay,
                    WPResources.NextCalibWarningTimeDelay, response.ToString(CultureInfo.InvariantCulture),
                    new ReadModifyParameterMetadata(KeyboardDataType.NumericData, 1, 2, 0, 60,
                        KeyboardInputType.NumbersAndPointer)));
            }
        }

        private void AddAutoDaylightSaving()
        {
            // Single-byte read for identifier 64879, resolved against its option list.
            var responseParameters = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)64879);

            var response = responseParameters.Value;
            var errorCode = responseParameters.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                int id = 64879;
                r.Add(new ReadModify(ReadModifyParameterType.AutoDaylightSaving, WPResources.AutoDaylightSaving,
                    ValueListHelper.GetCurrentOption((ushort)id, response.ToString(CultureInfo.InvariantCulture)),
                    ValueListHelper.GetValueList((ushort) id),
                    true));
            }
        }

        private void AddActivityChangeAtKeyOnOff()
        {
            // Identifier 64871 is read and looked up the same way; the label resource is
            // ActivityChangeAtKeyOnPerOff.
            var responseParameters = driverPrefDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms, (KlineDigitalRDITypes)64871);

            var response = responseParameters.Value;
            var errorCode = responseParameters.ErrorCode;

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                int id = 64871;
                r.Add(new ReadModify(ReadModifyParameterType.ActivityChangeAtKeyOnOff, WPResources.ActivityChangeAtKeyOnPerOff, ValueListHelper.GetCurrentOption((ushort)id, response.ToString(CultureInfo.InvariantCulture)),
                    ValueListHelper.GetValueList((ushort) id),
                    true));
            }
        }

        private void AddServiceDelay()
        {
            // The service delay has its own format call that takes TachoType.TachoNameId and
            // returns a tuple.
            var (response, errorCode) = driverPrefDataFormat.FormatServiceDelay(InterfaceComms, TachoType.TachoNameId);

            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The same minus-125 offset is applied as for the local time offsets, and the
                // result is cast to short. For example, a raw 130 shows as 5 and a raw 120 shows
                // as -5.
                short value = (short) (response - 125);

                // The signed value is shown with the default ToString and no keyboard metadata.
                r.Add(new ReadModify(ReadModifyParameterType.ServiceDelay, WPResources.ServiceDelay,
                    value.ToString()));
            }
        }
    }
}
