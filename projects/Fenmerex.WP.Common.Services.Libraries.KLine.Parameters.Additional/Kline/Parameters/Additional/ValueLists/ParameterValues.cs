/*
 * Translates raw numeric parameter values into display text. Each public field is an array of
 * Values pairs, and each pair joins an option string to a ushort raw code. A caller passes one of
 * these arrays and a raw value to the static GetOption, which returns the option text of the first
 * pair whose code matches. The arrays are instance fields filled by field initializers, so a
 * ParameterValues object must exist before any list can be passed in, while GetOption itself needs
 * no instance. When no pair matches, the raw number comes back as text instead of an error.
 */
using System;
using System.Linq;
using System.Diagnostics;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Resources;

namespace Kline.Parameters.Additional.ValueLists
{
    public partial class ParameterValues
    {

        /// <summary>
        /// Gets a value from value list based on raw parameter value
        /// </summary>
        /// <param name="values">array of Values required to lookup parameter value</param>
        /// <param name="value">parameter value</param>
        /// <returns>string containing translated ValueList Option</returns>
        public  static string GetOption(Values[] values, ushort value)
        {
            // Both the try path and the catch path assign result, so this starting value is never
            // what the method returns.
            var result = string.Empty;

            // First throws when no element matches and also when values is null. Catching
            // Exception turns both cases into the fallback below instead of letting them reach the
            // caller.
            try
            {
                // Lookup is by Value only and stops at the first match, so entry order would
                // matter only if two entries shared a code, and none of the lists here do.
                // Example: canBaudRate with value 0 returns "250k", the second entry, because
                // position in the array plays no part.
                result = values.First(v => v.Value == value).Option;
            }
            catch (Exception)
            {
                // Logs the missing value under the class name. A null array also lands here and
                // produces the same message.
                Trace.WriteLine("[ERROR][Kline.Parameters.Additional.ValueLists.ParameterValues]-Parameter Value=" + Convert.ToString(value) + " not found in value list."); 
                // The fallback is the raw number in decimal, so an unknown code still shows
                // something. For example, canBaudRate with 3 yields "3", and canTripReset with
                // 0xfe yields "254", not a hexadecimal string.
                result = Convert.ToString(value);
            }
            return result;
}

        #region ValuesClass

        /// <summary>
        /// Values
        /// Each parameter has an associates 'Values' to describe its possible values / results
        /// </summary>
        public struct Values
        {
            /// <summary>
            /// Display text, either a fixed literal or a string taken from the resource classes
            /// when the list is built.
            /// </summary>
            public readonly string Option;
            /// <summary>
            /// The raw code that GetOption compares against. It is a ushort, but every list shown
            /// stays within 0 to 255.
            /// </summary>
            public readonly ushort Value;
            
            /// <summary>
            /// Both fields are readonly, so an entry cannot change once it is constructed.
            /// </summary>
            public Values(string option, ushort value)
            {
                this.Option = option;
                this.Value = value;
            }
        }
        #endregion

        #region Parameters

        /// <summary>
        /// Raw codes 0 to 2 map in the order basic, generic, intense; any other code falls back to
        /// its number.
        /// </summary>
        public Values[] GeolocationCanMode =
        {
            new Values(WPResources.GeolocCanModeBasic, 0),
            new Values(WPResources.GeolocCanModeGeneric, 1),
            new Values(WPResources.GeolocCanModeIntense, 2)
           
        };
        /// <summary>
        /// Shares codes 0 to 2 with aCanTypeVWDigital, which adds code 3. A raw 3 therefore gives
        /// text in that list but just "3" here.
        /// </summary>
        public Values[] aCanTypeDigital =
        {
            new Values(WPResources.WPCANSTANDARD, 0),
            new Values(WPResources.WPCANFAST, 1),
            new Values(WPResources.FastExtended, 2)
           
        };
                               
        public Values[] aCanTypeVWDigital =
        {
            new Values(WPResources.WPCANSTANDARD, 0),
            new Values(WPResources.WPCANFAST, 1),
            new Values(WPResources.FastExtended, 2),
            new Values(WPResources.VWCAN, 3)
        };
        /// <summary>
        /// Code 3 maps to the WPBoth text, alongside the single ACAN and CCAN texts at codes 1 and
        /// 2.
        /// </summary>
        public Values[] canWakeUp =
        {
            new Values(WPResources.Off, 0),
            new Values(WPResources.ACAN, 1),
            new Values(WPResources.CCAN, 2),
            new Values(WPResources.WPBoth, 3),
        };
        /// <summary>
        /// The codes do not follow rate order: 0 is 250k, 1 is 500k and 2 is 125k. The array is
        /// listed by rate, an order GetOption ignores.
        /// </summary>
        public Values[] canBaudRate =
        {
            new Values("125k", 2),           
            new Values("250k", 0),          
            new Values("500k", 1),            
        };
        /// <summary>
        /// cCanDiagnostics keeps only the first two codes of this list, so a raw 2 or 3 passed with
        /// that list falls back to digits.
        /// </summary>
        public Values[] aCanDiagnostics =
        {
            new Values("ISO", 0),
            new Values("Mercedes", 1),
            new Values("VW", 2),
            new Values("Torronix", 3),
        };
        public Values[] cCanDiagnostics =
        {
            new Values("ISO", 0),
            new Values("Mercedes", 1),
        };
        /// <summary>
        /// Labels are literal period strings rather than resource text, so they stay the same in
        /// every language.
        /// </summary>
        public Values[] canTypeDigital =
        {
            new Values("20ms", 0),
            new Values("50ms", 1),
        };
        /// <summary>
        /// Code 1 is 50ms while code 3 is 20ms, so the codes do not follow the periods. canType2400
        /// uses code 2 for 20ms instead.
        /// </summary>
        public Values[] canType1324 =
        {
            new Values(WPResources.Off, 0),
            new Values("50ms", 1),
            new Values("10ms", 2),
            new Values("20ms", 3),
            new Values("VW 50ms", 4),
        };

        /// <summary>
        /// Codes 0xff (255) and 0xfc (252) sit beside 0, so this list uses the top of the byte
        /// range rather than a small count.
        /// </summary>
        public Values[] canTripReset =
        {
            new Values("MAN", 0xff),
            new Values("ISO", 0xfc),
            new Values("DAF", 0),
        };
        /// <summary>
        /// Listed from the highest code to the lowest, which does not affect lookup. canEnable2400
        /// is this list without code 2.
        /// </summary>
        public Values[] canEnable2400Fast =
        {
            new Values(WPResources.WPFast, 2),
            new Values(WPResources.Normal, 1),
            new Values(WPResources.Off, 0),
            
        };
        public Values[] canEnable2400 =
        {
            new Values(WPResources.Normal, 1),
            new Values(WPResources.Off, 0),
        };
       
        /// <summary>
        /// Code 1 is the normal mode and code 0 the digital one, so code 0 does not mean off here.
        /// </summary>
        public Values[] canDiagnostic2400 =
        {
            new Values(WPResources.Normal, 1),
            new Values(WPResources.WPDigital, 0)
        
        };
        public Values[] canType2400 =
        {
            new Values(WPResources.Off, 0),
            new Values("50ms", 1),
            new Values("20ms", 2),
           
        };


        /// <summary>
        /// Five codes, 0 to 4; a code of 5 or more falls back to digits.
        /// </summary>
        public Values[] trace4 =
        {
            new Values(WPResources.Off, 0),
            new Values(WPResources.Events, 1),           
            new Values(WPResources.RevsPerMin, 2),
            new Values(WPResources.RevsAndEvents, 3),
            new Values(WPResources.OffRoad, 4)
        };
        

        //
        //CompactPro gets 1312 values from here
        //CompactPlus gets  1324 values from here
        //
        public Values[] pinD4Funtions2400 =
        {
            new Values(WPResources.Off, 0),
            new Values(WPResources.Dynafleet, 1),
            new Values(WPResources.LowSpeed, 2),
            new Values(WPResources.Functions, 3),       
            new Values(WPResources.DTCWarning, 4),
            new Values(WPResources.ChartChange, 5),
        };

        /// <summary>
        /// Codes 0, 1 and 3 all give the Disable text. Each code still yields one text, but the
        /// text alone does not identify a code in this list.
        /// </summary>
        public Values[] pinD4FunctionsSE5000 =
        {
            new Values(WPResources.Disable, 0),
            new Values(WPResources.Disable, 1),
            new Values(WPResources.LowSpeed, 2),
            new Values(WPResources.Disable, 3),       
            new Values(WPResources.DTCActive, 4),
            new Values(WPResources.SystemEvent, 5)
            
        };

        //
        //CompactPro gets 1312 values from here
        //
        public Values[] pinD7Function =
        {
            new Values(WPResources.Disable, 0),
            new Values(WPResources.WPEnableSlave, 1),
            new Values(WPResources.WPEnableMaster , 2),
        };

        /// <summary>
        /// Code 0 is off, and codes 1 and 2 each select a single input. Unlike canWakeUp, there is
        /// no code for both.
        /// </summary>
        public Values[] illuminationInput =
        {
            new Values (WPResources.Off, 0),
            new Values(WPResources.ACANONLY, 1),
            new Values(WPResources.A2ONLY, 2),

        };

        //
        //CompactPro gets 1324 values from here
        //
        public Values[] c3Can =
        {
            new Values(WPResources.CANEnableOnACAN, 0),
            new Values(WPResources.C3ENABLED, 1),
        };   
        //
        // CompactPro gets 1312 values from here
        //
        public Values[] serialDataOutSE5000 =
        {
            new Values(WPResources.Disable, 0),
            new Values(WPResources.ENABLESRE, 1),
            new Values(WPResources.ENABLE2400, 2),
            new Values(WPResources.Disable, 3)
         };    
        //
        //CompactPro gets 1324 values from here
        //
        public Values[] serialDataOut2400 =
        {
            new Values(WPResources.StandardData, 0),
            new Values(WPResources.ExtendedData, 1),
        };
        //
        // CompactPro gets 1324 values from here
        //
        public Values[] displayBacklightOld =
        {
            new Values(WPResources.NoColour, 0),
            new Values(WPResources.Colour1 , 1),
            new Values(WPResources.Colour2, 2),
        };
        //
        //CompactPlus gets  1312 values from here
        //
        public Values[] displayBacklight =
        {
            new Values(WPResources.Colour1 , 0),
            new Values(WPResources.Colour1 , 1),
            new Values(WPResources.Colour2, 2),
        };

        /// <summary>
        /// A generic two-state list. dcdlReminder below uses different codes for the same two
        /// words.
        /// </summary>
        public Values[] enableDisable =
        {
            new Values(WPResources.Disable , 0),
            new Values(WPResources.Enable, 1),
        };

        /// <summary>
        /// Values for 1324 which is used by Tacho V3.0 but with missing functionality
        /// </summary>
        public Values[] secondSourceOfMotion =
        {            
            new Values(WPResources.Off, 0),
            new Values(WPResources.ACANONLY, 1),
            new Values(WPResources.CCANONLY, 2),
            new Values(WPResources.ACANAndCCAN, 3),
        };

        /// <summary>
        /// Mixes resource text at codes 0, 4 and 255 with literal labels whose leading hex digits
        /// equal their own code. For example, 0x83 (131) shows as "0x83 ESP_SBC". Codes 0x06 to
        /// 0x80 have no entry and fall back to decimal digits.
        /// </summary>
        public Values[] secondSourceCanMessage =
        {           
            new Values(WPResources.WPHeavyVehicle, 0),
            new Values("0x01 METMSG2", 0x01),
            new Values("0x02 ESP_SBC", 0x02),
            new Values("0x03 WHL_STAT2", 0x3),
            new Values(WPResources.WPLightVehicle, 4),
            new Values("0x05 GW71_ESP", 0x5),
            new Values("0x81 EBC2", 0x81),
            new Values("0x82 METMSG2", 0x82),
            new Values("0x83 ESP_SBC", 0x83),
            new Values("0x84 WHL_STAT2", 0x84),
            new Values("0x85 KOMBI_412h", 0x85),
            new Values("0x86 GW71_ESP", 0x86),
            new Values(WPResources.WPInvalid, 255),
        };

        /// <summary>
        /// Yes is listed first but maps to 1, and No maps to 0.
        /// </summary>
        public Values[] yesNo =
        {
            new Values(WPResources.WPYes , 0x01),
            new Values(WPResources.WPNo, 0),
        };
        public Values[] onOff =
        {
            new Values(WPResources.Off, 0),
            new Values(WPResources.ON, 1),
        };
        public Values[] isoOpen =
        {
            new Values(WPResources.ISO, 0),
            new Values(WPResources.OpenCollector , 1),
        };
        /// <summary>
        /// Codes 0 to 2 are activities and 250 is a separate marker. Codes 3 to 249 fall back to
        /// digits.
        /// </summary>
        public Values[] activities =
        {
            new Values(WPResources.BrkPerRst, 0),
            new Values(WPResources.Available , 1),
            new Values(WPResources.Work , 2),
            new Values(WPResources.NoChange, 250)
        };

        //
        // CompactPro gets 1324 values from here
        //
        public Values[] d6Functions2400 =
        {
            new Values(WPResources.Off, 0),
            new Values(WPResources.Speedometer, 1),
            new Values(WPResources.RevsWarning, 2),

        };

        /// <summary>
        /// Codes 0 and 2 both give the Off text. The two speedometer entries append a literal
        /// suffix to the resource string when the instance is built.
        /// </summary>
        public Values[] d6FunctionsSE5000 =
        {
            new Values(WPResources.Off, 0),
            new Values(WPResources.Speedometer + " (50%)", 1),
            new Values(WPResources.Off, 2),
            new Values(WPResources.Speedometer + " (ISO)", 3)           
        };


        //
        //QUARIREX V1 param 263
        //
        public Values[] quarirexDimMode =
        {
            new Values(WPResources.ACANONLY , 0),
            new Values(WPResources.A2ONLY, 1),
        };

        //
        //QUARIREX V1 param 263
        //
        public Values[] quarirexDimModePresetV2 =
        {
            new Values("1", 1),
            new Values("2", 2),
            new Values("3", 3),
            new Values("4", 4),
        };
        //
        //QUARIREX V1 param 262
        //
        public Values[] quarirexDimModePreset =
        {
            new Values("0", 0),
            new Values("1", 1),
            new Values("2", 2),
            new Values("3", 3),
            new Values("4", 4),
        };
        //
        //QUARIREX V1 param 225
        //
        public Values[] quarirexCanDimMode =
        {
           new Values(WPResources.STANDARD, 0),
           new Values(WPResources.ALTERNATIVE, 1),
        };
        //
        //QUARIREX V1 param 259
        //
        public Values[] quarirexDimParam =
        {
            new Values(WPResources.LIGHTOFF, 0),
            new Values(WPResources.LIGHTON, 1),
        };

        //
        //External DCDL parameter
        //
        public Values[] customerTypeOld =
        {
            new Values("ISO", 0),
            new Values("RENAULT", 1),
            new Values("SCANIA", 2),
            new Values("MAN", 3),
            new Values("DC", 4),
        };
        /// <summary>
        /// Extends customerTypeOld with codes 5 to 7 and keeps codes 0 to 4 unchanged.
        /// </summary>
        public Values[] customerTypeOldV30 =
        {
            new Values("ISO", 0),
            new Values("RENAULT", 1),
            new Values("SCANIA", 2),
            new Values("MAN", 3),
            new Values("DC", 4),
            new Values("VW", 5),
            new Values("TORRONIX BUS",6),
            new Values("TORRONIX AH",7)
        };
        /// <summary>
        /// Codes run from 68 to 90, in no particular order, and differ from the older customer
        /// lists: ISO is 89 here but 0 in customerTypeOld. Example: raw 77 gives "MAN" here, while
        /// customerTypeOld would fall back to "77".
        /// </summary>
        public Values[] customerTypeNew =
        {
            new Values("FORD", 70),
            new Values("DAF", 68),
            new Values("DC", 71),
            new Values("IVECO", 73),
            new Values("MAN", 77),
            new Values("NISSAN", 78),
            new Values("RENAULT VP", 82),
            new Values("SCANIA",83),
            new Values("TORRONIX TRUCK", 86),
            new Values("ISO", 89),
            new Values("RENAULT VI", 81),
            new Values("VW", 87),
            new Values("TORRONIX AH", 90),
        };
        /// <summary>
        /// Values for Tacho V2.0 and V3.0
        /// </summary>
        public Values[] ddsFormat =
        {
            new Values("SRE", 0),
            new Values(WPResources.ISO , 1),
        };

        /// <summary>
        /// Code 1 is a literal label, not resource text.
        /// </summary>
        public Values[] smfParameters =
        {
            new Values(WPResources.WPDefault , 0),
            new Values("DAF", 1),
        };

        /// <summary>
        /// Enable is 28 and Disable is 250, not 1 and 0, so enableDisable cannot stand in for this
        /// list: a raw 1 here returns "1".
        /// </summary>
        public Values[] dcdlReminder =
        {
            new Values(WPResources.Disable , 250),
            new Values(WPResources.Enable, 28),
        };

        public Values[] CardSupport =
        {
            new Values(WPResources.WPGen1Gen2Cards, 0),
            new Values(WPResources.WPGen2Cards, 1),
        };

        public Values[] CANTCOStatesEvents =
        {
            new Values(WPResources.Disabled, 0),
            new Values(WPResources.EnabledIGNOn, 1),
            new Values(WPResources.EnabledIGNOff, 2),
            new Values(WPResources.EnabledIGNONOff, 3),
        };

        /// <summary>
        /// 0xFF (255) is a separate marker beside the two data-state codes 0 and 1.
        /// </summary>
        public Values[] DriverConsentStates =
        {
            new Values(WPResources.PrivateData, 0),
            new Values(WPResources.OpenData, 1),
            new Values(WPResources.wspUnknown , 0xFF),
        };
        public Values[] GnssAntenna =
        {
            new Values(WPResources.Internal, 0),
            new Values(WPResources.External, 1),
        };

        /// <summary>
        /// Entries call Utils.Translate with key strings instead of reading resource properties.
        /// The text is fetched once, when the instance is built, and kept in the array. Codes run
        /// from 0x00 to 0x05 without gaps.
        /// </summary>
        public Values[] GnssFixType =
        {
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPNoFix"), (ushort)0x00),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPDeadReckoningOnly"), 0x01),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WP2DFix"), 0x02),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WP3DFix"), 0x03),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPGNSSPlusDeadReckoning"),0x04),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPTimeOnlyFix"),0x05)
        };

        /// <summary>
        /// Adds a third bus at code 2. Unlike canWakeUp, code 0 here is ACAN rather than off.
        /// </summary>
        public Values[] DsrcCanSelect =
        {
            new Values(WPResources.ACAN, 0),
            new Values(WPResources.CCAN, 1),
            new Values(WPResources.WPC2CAN, 2)
        };

        /// <summary>
        /// Uses the same texts as GnssAntenna for codes 0 and 1 and adds code 2.
        /// </summary>
        public Values[] DsrcSource =
        {
            new Values(WPResources.Internal, 0),
            new Values(WPResources.External, 1),
            new Values(WPResources.ExternalNoDetection, 2)
        };
        /// <summary>
        /// Code 0 has the same Internal text as DsrcSource, but codes 1 and 2 name buses instead.
        /// </summary>
        public Values[] quarirexDsrcSource =
        {
            new Values(WPResources.Internal, 0),
            new Values(WPResources.ACAN, 1),
            new Values(WPResources.CAN2,2)
        };

        public Values[] intellicDsrcSource =
        {
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPMainBus"), 0),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPAuxBus"), 1),

        };

        /// <summary>
        /// Labels are fixed literals ending in a double asterisk and are not translated. Codes jump
        /// from 0x03 to 0x40 (64), and code 0 has no entry.
        /// </summary>
        public Values[] ActiveDiagnosticSession =
        {
            new Values("DefaultSession**", 0x01),
            new Values("ProgrammingSession**", 0x02),
            new Values("ExtendedSession**", 0x03),
            new Values("EndOfLineSession**", 0x40),
        };

        public Values[] ConfirmedDriverActivity =
        {
            new Values(WPResources.Disabled, 0),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPEnabledDuringIgnOn"), 1),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPEnabledDuringIgnOffVuAwake"),2),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPEnabledDuringIgnOnOffVuAwake"), 3),
        };

        /// <summary>
        /// Code 3 is the plain Enabled text, while codes 1 and 2 carry timeouts.
        /// </summary>
        public Values[] StartEndShiftSuggest =
        {
            new Values(WPResources.Disabled, 0),
            new Values(WPResources.EnabledWith30sTimeout, 1),
            new Values(WPResources.EnabledWith120sTimeout, 2),
            new Values(WPResources.Enabled, 3),
        };

        /// <summary>
        /// Only codes 0 and 2 exist, so a raw 1 falls back to "1".
        /// </summary>
        public Values[] TachoSeals =
        {
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPKeyboardEntry"), 0),
            new Values(Fenmerex.WP.Resources.Utils.Translate("WPDeleteRecord"), 2),
        };

        #endregion Parameters
    }
}
