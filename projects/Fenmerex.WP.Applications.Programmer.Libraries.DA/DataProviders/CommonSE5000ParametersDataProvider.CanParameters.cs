/*
 * Reads CAN-related and other digital settings from the connected unit through InterfaceComms and
 * turns each one the unit supports into a ReadModify row in the shared list r. Every Add method
 * follows the same steps. It requests one KlineDigitalRDITypes item through a data-format helper
 * and takes the value and error code from the returned pair. It then drops the parameter when
 * KLineMessageRoutines.CheckForParameterSupported rejects the code. Most methods insert at
 * lastParameterIndex and advance it, so their rows keep the order in which the methods are called;
 * the others append to the end of r. Optional CAN message 3 becomes a bit-flag checkbox list whose
 * width and options depend on Se5000NewRdiFormat() and the model in TachoType.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using System.Linq.Expressions;
using Fenmerex.WP.Common.Controls.ControlsXCut;
using CheckboxListControl = Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Services.Contracts;
using Fenmerex.WP.Common.Services.Contracts.KLine;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using static Fenmerex.WP.Common.Services.Libraries.KLine.KlineMessage;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using Fenmerex.WP.Resources.Properties;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public abstract partial class CommonSE5000ParametersDataProvider : CommonDigitalParametersDataProvider
    {
        /// <summary>
        /// Builds optional CAN message 3 as a checkbox list in which each option is one bit of the
        /// stored value. With the new format the value is read as 16 bits and offers twelve flags.
        /// Otherwise it is read as a single byte and offers the first eight flags. In both branches
        /// nothing is added when the error code marks the parameter as unsupported.
        /// </summary>
        private void AddOptionalCanMessages3()
        {
            // This branch sets both the read width and the option list, and the two must match:
            // the flags 0x0100 to 0x0800 offered below do not fit in a byte, so they can only go
            // with the ushort read.
            if (Se5000NewRdiFormat())
            {
                // The helper returns a pair: Item1 is the decoded value and Item2 is the error
                // code that decides whether the parameter appears at all.
                var result = illuminationDataFormat.FormatDisplayDigitalUshortResponse(InterfaceComms,
                    KlineDigitalRDITypes.OptionalCANMessage3);
                ushort displayValue = result.Item1;
                EnumErrorCode errorCode = result.Item2;
                // If this check fails, the method ends without touching r or lastParameterIndex,
                // so the parameters added later keep their positions.
                if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
                {
                    // Starts as an empty list rather than null, so models other than the one
                    // checked below still pass a usable warning list into the metadata.
                    List<CheckboxListControl.CheckboxWarning> warningCommands = new List<CheckboxListControl.CheckboxWarning>();
                    // Each NumericValue is a separate single bit, so any set of ticked options
                    // adds up to one value without overlap. For example, the first two options
                    // plus the TCOA option give 0x0001 + 0x0002 + 0x0008 = 0x000B.
                    List<CheckboxListControl.CheckboxData> availableOptions = new List<CheckboxListControl.CheckboxData>
                    {
                        new CheckboxListControl.CheckboxData
                        {
                            // The bits double from option to option, 0x0001 up to 0x0800, and
                            // twelve such bits fit within the 16-bit value read in this branch.
                            OptionText = WPResources.WPBroadcastDriver1DriveTimes,
                            NumericValue = 0x0001
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastDriver1BreakTimes,
                            NumericValue = 0x0002
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastDriver1DriveRestLimits,
                            NumericValue = 0x0004
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCOA,
                            NumericValue = 0x0008
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCO2,
                            NumericValue = 0x0010
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCO3,
                            NumericValue = 0x0020
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCO4,
                            NumericValue = 0x0040
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastDRTD1,
                            NumericValue = 0x0080
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastQUARIREX1,
                            NumericValue = 0x0100
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastVP1,
                            NumericValue = 0x0200
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastVP2,
                            NumericValue = 0x0400
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastVDS,
                            NumericValue = 0x0800
                        }
                    };
                    // RTD1 & QUARIREX1 mutually exclusive
                    if (TachoType.TachoId == EnumSupportedTachographModel.SE5000NewModelEuro7)
                    {
                        // Only this model gets the warning. The new list replaces the empty one
                        // created above, and every other model keeps the empty list.
                        warningCommands = new List<CheckboxListControl.CheckboxWarning>
                        {
                            new CheckboxListControl.CheckboxWarning                        
                            {
                                // 0x0180 is 0x0080 | 0x0100, the bits of the DRTD1 and QUARIREX1
                                // options, so the trigger is built from exactly that pair of
                                // flags.
                                WarningText = WPResources.DRTD1AndQUARIREX1Warning,
                                Trigger = CheckboxListControl.CheckboxWarning.GetNewTrigger(0x0180, 0x0180)
                            }
                        };
                    }
                    // The metadata carries the option list, the current value and the warnings
                    // into the parameter. The 4 here goes with the X4 format on the next call,
                    // just as the byte branch pairs 2 with X2.
                    var readModifyMetadata = new ReadModifyParameterMetadata(availableOptions, displayValue, 4,
                        warningCommands);
                    // X4 writes the value as four upper-case hex digits padded with zeros; a value
                    // of 384 (0x0180) becomes "0180".
                    ReadModify param = GetParamWithMetaData(displayValue.ToString("X4"),
                        ReadModifyParameterType.ModifiableListActiveOnly, WPResources.WPOptionalCANMessage3, readModifyMetadata);
                    // Inserting at lastParameterIndex and then incrementing it keeps rows from
                    // successive Add calls in call order. For example, with the index at 3, this
                    // row takes position 3, the rows from 3 upward move up by one, and the next
                    // inserted row goes to 4, after this one.
                    r.Insert(lastParameterIndex, param);
                    // This increment must follow every Insert; without it, the next parameter
                    // would be inserted in front of this one and the order would reverse.
                    lastParameterIndex++;
                }
            }
            else
            {
                //old model doesn't support CAN A & B messages as per specification
                var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                    KlineDigitalRDITypes.OptionalCANMessage3);
                // Here Item1 is a byte, so the value later formatted with X2 is at most "FF".
                byte displayValue = result.Item1;
                EnumErrorCode errorCode = result.Item2;
                // This is the same support check as in the 16-bit branch; if it fails, nothing is
                // added and the insert position stays the same.
                if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
                {
                    // These are the same first eight options with the same bits as in the 16-bit
                    // branch, so each flag means the same thing in both formats.
                    List<CheckboxListControl.CheckboxData> availableOptions = new List<CheckboxListControl.CheckboxData>
                    {
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastDriver1DriveTimes,
                            NumericValue = 0x0001
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastDriver1BreakTimes,
                            NumericValue = 0x0002
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastDriver1DriveRestLimits,
                            NumericValue = 0x0004
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCOA,
                            NumericValue = 0x0008
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCO2,
                            NumericValue = 0x0010
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCO3,
                            NumericValue = 0x0020
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastTCO4,
                            NumericValue = 0x0040
                        },
                        new CheckboxListControl.CheckboxData
                        {
                            OptionText = WPResources.WPBroadcastDRTD1,
                            NumericValue = 0x0080
                        }
                    };
                    // No warning list is passed here because QUARIREX1 is not offered, so the DRTD1 and
                    // QUARIREX1 pair cannot both be set.
                    var readModifyMetadata = new ReadModifyParameterMetadata(availableOptions, displayValue, 2, null);
                    // X2 writes two upper-case hex digits; a byte of 129 (0x81) becomes "81".
                    ReadModify param = GetParamWithMetaData(displayValue.ToString("X2"),
                        ReadModifyParameterType.ModifiableListActiveOnly, WPResources.WPOptionalCANMessage3, readModifyMetadata);
                    // This uses the same insert-and-advance step as the 16-bit branch, so the row
                    // lands in the same position whichever format was read.
                    r.Insert(lastParameterIndex, param);
                    lastParameterIndex++;
                }
            }
        }

        /// <summary>
        /// Reads the DDS format byte and offers it as a value-list parameter. The item's numeric
        /// id, cast to ushort, is passed to GetParamFromValueList along with the value, the
        /// parameter type and the label.
        /// </summary>
        private void AddDDSFormat()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.DDSFormat);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // InvariantCulture keeps the decimal text the same under any user locale; a byte
                // of 12 is always "12" here, unlike the hex strings used for the checkbox list.
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.DDSFormat, 
                                                         ReadModifyParameterType.ModifiableListActiveOnlyMotionSensor, 
                                                         WPResources.DDSFormat);
                // This shares the insert position with the other insert-based methods, so its
                // place among them depends only on call order.
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Uses the same read, check and insert steps as AddDDSFormat; only the item, the parameter
        /// type and the label change.
        /// </summary>
        private void AddCCanDiagnostics()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.CCanDiagnostics);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The byte is passed as a decimal string together with the item id and the
                // CCanDiagnostics parameter type.
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.CCanDiagnostics, 
                                                         ReadModifyParameterType.CCanDiagnostics, 
                                                         WPResources.CCANDiagnostics);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the C-CAN type as one byte and adds it as a value-list row at the current insert
        /// position.
        /// </summary>
        private void AddCCanType()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.CCanType);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The same value is passed both as text and, through the item id, as the key of
                // its list entry.
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.CCanType, 
                                                         ReadModifyParameterType.CCanType, 
                                                         WPResources.CCANType);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the C-CAN enabled byte; unsupported units get no row and the insert position does
        /// not change.
        /// </summary>
        private void AddCCanEnabled()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.CCanEnabled);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.CCanEnabled, 
                                                         ReadModifyParameterType.CCanEnabled,
                                                         WPResources.CCAN);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the CanTermination item and labels its row with the ACANTermination resource.
        /// </summary>
        private void AddCanTermination()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.CanTermination);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.CanTermination,
                                                         ReadModifyParameterType.CanTermination, 
                                                         WPResources.ACANTermination);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the A-CAN diagnostics byte using the same pattern as its C-CAN counterpart.
        /// </summary>
        private void AddACanDiagnostics()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.ACanDiagnostics);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                         (ushort)KlineDigitalRDITypes.ACanDiagnostics,
                                                         ReadModifyParameterType.ACanDiagnostics,
                                                         WPResources.ACANDiagnostics);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the A-CAN type byte and inserts it at the current position.
        /// </summary>
        private void AddACanType()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.ACanType);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                         (ushort)KlineDigitalRDITypes.ACanType,
                                                         ReadModifyParameterType.ACanType,
                                                         WPResources.ACANType);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the A-CAN enabled byte; its row follows any rows inserted earlier in the same run.
        /// </summary>
        private void AddACanEnabled()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.ACanEnabled);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.ACanEnabled,
                                                         ReadModifyParameterType.ACanEnabled,
                                                         WPResources.ACAN);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the CAN trip reset service component byte and adds it as a value-list row.
        /// </summary>
        private void AddCanTripResetServiceComponent()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.CanTripResetServiceComponent);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                         (ushort)KlineDigitalRDITypes.CanTripResetServiceComponent,
                                                         ReadModifyParameterType.CanTripResetServiceComponent,
                                                         WPResources.CANTripReset);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the reset heartbeat byte. The label is passed on the same line as the type, but
        /// the arguments are the same as in the other methods.
        /// </summary>
        private void AddResetHeartbeat()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.ResetHeartbeat);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                         (ushort)KlineDigitalRDITypes.ResetHeartbeat,
                                                         ReadModifyParameterType.ResetHeartbeat, WPResources.ResetHeartbeat);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Reads the CanbusType item and labels its row with the TCO1rate resource.
        /// </summary>
        private void AddCanbusType()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.CanbusType);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture),
                                                         (ushort)KlineDigitalRDITypes.CanbusType,
                                                         ReadModifyParameterType.CanbusType, WPResources.TCO1rate);
                r.Insert(lastParameterIndex, param);
                lastParameterIndex++;
            }
        }
        /// <summary>
        /// Unlike the methods above, this one appends with r.Add, so its row goes to the end of r
        /// and lastParameterIndex stays the same.
        /// </summary>
        private void AddOptCanMessage2()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.OptionalCANMessage2);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                ReadModify param = GetParamFromValueList(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.OptionalCANMessage2, 
                                                         ReadModifyParameterType.CanLineTransmissionEnable,
                                                         WPResources.WPOptionalCANMessage2);
                // Appended rows can still be pushed back by later inserts. For example, if r holds
                // 5 rows and the index is 3, this row lands at 5, and a following Insert at 3
                // moves it to 6.
                r.Add(param);
            }
        }
        /// <summary>
        /// Builds the display variant row through GetParamFromValueListReadOnly instead of
        /// GetParamFromValueList, and appends it to the end of r as AddOptCanMessage2 does.
        /// </summary>
        private void AddDisplayVariant()
        {
            var result = illuminationDataFormat.FormatDisplayDigitalSingleByteResponse(InterfaceComms,
                KlineDigitalRDITypes.DisplayVariant);
            byte displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // Value should not be programmable
                ReadModify param = GetParamFromValueListReadOnly(displayValue.ToString(System.Globalization.CultureInfo.InvariantCulture), 
                                                         (ushort)KlineDigitalRDITypes.DisplayVariant, 
                                                         ReadModifyParameterType.ListActiveOnlyIgnoreOnModify,
                                                         WPResources.DisplayVariant);
                // Like the other appended rows, this one stays after every row inserted at
                // lastParameterIndex.
                r.Add(param);
            }
        }
        /// <summary>
        /// Reads through driverPrefDataFormat rather than illuminationDataFormat and gets the
        /// Driver1Separate item as an ASCII string.
        /// </summary>
        private void AddDriver1PrefLanguage()
        {
            var result = driverPrefDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms,
                KlineDigitalRDITypes.Driver1Separate);
            string displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The row is built straight from the constructor, with no value list or metadata,
                // so the string read from the unit is what the row shows.
                r.Add(new ReadModify(ReadModifyParameterType.Driver1PrefLanguage, WPResources.Driver1PrefLang, displayValue));
            }
        }
        /// <summary>
        /// Does the same as AddDriver1PrefLanguage, but for the Driver2Separate item and the driver
        /// 2 label and type.
        /// </summary>
        private void AddDriver2PrefLanguage()
        {
            var result = driverPrefDataFormat.FormatDisplayDigitalASCIIStringResponse(InterfaceComms,
                KlineDigitalRDITypes.Driver2Separate);
            string displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // This is appended, so when both language methods run, driver 1's row comes before
                // driver 2's only if the methods are called in that order.
                r.Add(new ReadModify(ReadModifyParameterType.Driver2PrefLanguage, WPResources.Driver2PrefLang, displayValue));
            }
        }
        /// <summary>
        /// Reads the DDS warning interval as a 16-bit value through driverPrefDataFormat and hands
        /// the raw value to GetDDSWarnings, which builds the row.
        /// </summary>
        private void AddDDSWarnings()
        {
            var result = driverPrefDataFormat.FormatDisplayDigitalUshortResponse(InterfaceComms,
                KlineDigitalRDITypes.DdsWarningInterval);
            ushort displayValue = result.Item1;
            EnumErrorCode errorCode = result.Item2;
            if (KLineMessageRoutines.CheckForParameterSupported(errorCode))
            {
                // The row is appended, so it follows all rows already in r and any rows inserted
                // later at lastParameterIndex go in front of it.
                r.Add(GetDDSWarnings(displayValue));
            }
        }
    }
}
