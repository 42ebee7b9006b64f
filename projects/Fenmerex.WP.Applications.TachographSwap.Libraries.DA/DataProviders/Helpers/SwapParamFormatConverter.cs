namespace Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders.Helpers
{
    using System;
    using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
    using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;

    /// <summary>
    /// Maps values between tacho parameter formats by source and target param ID; a pair with no
    /// case here yields null rather than throwing.
    /// </summary>
    public class SwapParamFormatConverter
    {
        /// <summary>
        ///     Coverts value from source param ID value format to the specified target Param ID format.
        /// </summary>
        /// <param name="sourceParamId">Source Param ID value.</param>
        /// <param name="targetParamId">Target Param ID value.</param>
        /// <param name="sourceValue">Source value.</param>
        /// <param name="targetParam">
        ///     Target param whose value is to be converted to. Is only used for formats that
        ///     require that the target value is converted to digital format based on existing target value bit pattern.
        ///     To be passed as null if not required.
        /// </param>
        /// <returns>Source value converted to target parameter format.</returns>
        public object ConvertParamToTargetFormat(ushort sourceParamId
                                                , ushort targetParamId
                                                , object sourceValue
                                                , ITachoParameter targetParam = null)
        {
            object retValue = null;

            // Any source/target pair not listed leaves retValue null, except sources 23 and 92,
            // which pass the source value through unchanged for any target other than 290.
            switch (sourceParamId)
            {
                case 102:         //Time&Date (BCD)
                    switch (targetParamId)
                    {
                        case 46:        //GB1 date
                            retValue = this.ConvertBcdDateToAscii6Date((byte[])sourceValue);
                            break;
                    }

                    break;

                case 136:       //Time&Date Offset
                    switch (targetParamId)
                    {
                        case 46:        //GB1 date
                            retValue = this.ConvertTimeDateOffsetByteArray8ToAscii6Date((byte[])sourceValue);
                            break;
                    }

                    break;

                case 159:       //Time&Date BCD (from 1319)
                    switch (targetParamId)
                    {
                        case 46:        //GB1 date
                            retValue = this.ConvertBcdDateToAscii6Date((byte[])sourceValue);
                            break;
                    }

                    break;

                case 233:
                    switch (targetParamId)
                    {
                        case 46:        //GB1 date
                        case 190:
                        case 276:
                            retValue = this.ConvertBcdDateToAscii6Date((byte[])sourceValue);
                            break;
                    }

                    break;

                case 174:        //Speed Authorised (From GB1)
                    switch (targetParamId)
                    {
                        case 18:        //1319 5343 Speed Authorised
                            retValue = this.ConvertSpeedAuthorisedByteToShortInt(Convert.ToByte(sourceValue));
                            break;
                    }

                    break;
                case 18:        //Speed Authorised (From 1319)
                    switch (targetParamId)
                    {
                        case 264:        //GB1 Speed Authorised
                            retValue = this.ConvertSpeedAuthorisedShortIntToByte(Convert.ToInt16(sourceValue));
                            break;
                    }

                    break;

                case 90:        //Speed Authorised (from DTCO)
                    switch (targetParamId)
                    {
                        case 264:   //Gb1 Speed Authorised
                            retValue = this.ConvertSpeedAuthorisedShortIntToByte(Convert.ToInt16(sourceValue));
                            break;
                    }

                    break;

                case 23:
                    // Set before the inner switch so that targets other than 290 get the source
                    // value unchanged.
                    retValue = sourceValue;

                    switch (targetParamId)
                    {
                        case 290:
                            retValue = this.ConvertTCO1Rate(Convert.ToByte(sourceValue));
                            break;
                    }

                    break;

                case 92:
                    retValue = sourceValue;

                    switch (targetParamId)
                    {
                        case 290:
                            retValue = this.ConvertTCO1Rate(Convert.ToByte(sourceValue));
                            break;
                    }

                    break;

                case 223:   //K-Factor in flash format (2 byte array or ushort value (in the case of 1319))
                    switch (targetParamId)
                    {
                        case 81:    //Gb1 K-Factor (percentage change)
                        case 9:     //DTCO K-Factor
                        case 173:   //1390 K-Factor
                        case 263:   //1324 K-Factor
                            retValue = this.ConvertIntToShortInt(Convert.ToUInt32(sourceValue));
                            break;
                    }

                    break;

                case 224:        //Outbound (W) Factor (In flash format - 2 byte array (actually implemented as ushort))
                    switch (targetParamId)
                    {
                        case 10:    //DTCO W-Factor
                        case 169:   //1390 W-Factor
                        case 259:   //1324 W-Factor
                            retValue = this.ConvertIntToShortInt(Convert.ToUInt32(sourceValue));
                            break;
                    }

                    break;

                case 226:        //Odometer Value REAL (In flash format -  8 bytes array)
                    switch (targetParamId)
                    {
                        case 84:
                        case 12:
                        case 171:
                        case 261:
                            // Takes targetParam, which must be an ITachoParameter<byte[]> here; a
                            // null or differently typed targetParam fails inside the call.
                            retValue = this.ConvertIntTimeDateToPartTimeDateByteArray8(Convert.ToUInt32(sourceValue), targetParam);
                            break;
                    }

                    break;

                case 227:        //Last Odometer Sync Value (In flash format -  8 bytes array)
                    switch (targetParamId)
                    {
                        case 84:
                        case 12:
                        case 171:
                        case 261:
                            retValue = this.ConvertIntTimeOffsetToPartTimeDateByteArray8(Convert.ToUInt32(sourceValue), targetParam);
                            break;
                    }

                    break;

                case 230:       //Can busType (1324)
                    switch (targetParamId)
                    {
                        case 23:    //DTCO Digital Mapped parameter
                        case 92:    //Gb1 Digital Mapped parameter
                            retValue = this.Extract1324CanBusType(Convert.ToString(sourceValue));
                            // retValue is the digit taken from the CanBusType string; values 0, 1
                            // and 4 map to 1 and all others to 0.
                            System.Diagnostics.Trace.WriteLine("Converting 1324 CanBusType value="
                                                                    + retValue.ToString()
                                                                    + " to digital mapped equivalent.");

                            byte[] _1324OptionValue125kb = new byte[] { 0, 1, 4 };
                            // retValue is a boxed byte, so Array.IndexOf finds a match only
                            // because the array also holds bytes; boxing an int here would never
                            // match.
                            if (Array.IndexOf(_1324OptionValue125kb, retValue) > -1)
                            {
                                retValue = (byte)1;
                            }
                            else
                            {
                                retValue = (byte)0;
                            }

                            break;

                        default:
                            break;
                    }

                    break;

                case 312:   //System name in flash format (ascii byte array)
                    switch (targetParamId)
                    {
                        case 314:    //DTCO System name (ascii byte array 32 chars long)
                            retValue = this.ConvertSystemName((byte[])sourceValue);
                            break;
                    }

                    break;

                default:
                    break;
            }

            return retValue;
        }

        /// <summary>
        /// A value starting "1390" has the digit at index 11 and any other value at index 14; a
        /// shorter string throws, and a non-digit character fails in Convert.ToByte.
        /// </summary>
        private byte Extract1324CanBusType(string value)
        {
            string retValue = string.Empty;
            string subStr = value.Substring(0, 4);

            if (subStr == "1390")
            {
                retValue = value.Substring(11, 1);
            }
            else
            {
                retValue = value.Substring(14, 1);
            }

            return Convert.ToByte(retValue);
        }

        /// <summary>
        ///     Converts array of three bytes representing a date in BCD (Year|Month|Day) into an ascii 6 byte date string
        ///     of format YYMMDD.
        /// </summary>
        /// <param name="date">Date value in BCD (Year|Month|Day).</param>
        /// <returns>String date in format YYMMDD.</returns>
        public string ConvertBcdDateToAscii6Date(byte[] date)
        {
            string retValue = string.Empty;
            ushort regValue = 0;
            ushort regValueTmp = 0;
            ushort regValueYear = 0;

            // Each byte holds two BCD digits, high nibble for tens and low for units, e.g. 0x24
            // gives 24; at least three bytes are required.
            regValueYear = (ushort)(date[0] & 0x0f);
            regValueYear = (ushort)(regValueYear + (ushort)((date[0] >> 4) * 10));

            regValueTmp = (ushort)(date[1] & 0x0f);
            regValueTmp = (ushort)(regValueTmp + (ushort)((date[1] >> 4) * 10));
            regValue = regValueTmp;

            regValueTmp = (ushort)(date[2] & 0x0f);
            regValueTmp = (ushort)(regValueTmp + (ushort)((date[2] >> 4) * 10));

            // Outputs YYMMDD with each field zero-padded, e.g. {0x24, 0x03, 0x07} gives "240307".
            retValue = Convert.ToString(regValueYear).PadLeft(2, '0');
            retValue += Convert.ToString(regValue).PadLeft(2, '0');
            retValue += Convert.ToString(regValueTmp).PadLeft(2, '0');

            return retValue;
        }

        /// <summary>
        /// Reads bytes 3, 4 and 5 as month, quarter-days and years since 1985, and returns YYMMDD.
        /// </summary>
        public string ConvertTimeDateOffsetByteArray8ToAscii6Date(byte[] dateValueArray, short yearMod = 0) 
        {
            string retValue = string.Empty;

            //Validate parameters
            if (dateValueArray[0] == 0xfe
                || dateValueArray[1] == 0xfe
                || dateValueArray[2] == 0xfe
                || dateValueArray[3] == 0xfe
                || dateValueArray[4] == 0xfe
                || dateValueArray[5] == 0xfe)
            {
                retValue = "850101";
            }
            else
            {
                //Convert DD value to real DD value
                byte[] dateComps = new byte[8];

                // Byte 4 counts quarter-days, so it is divided by 4 and rounded up, e.g. 28 gives
                // 7 and 29 gives 8.
                if (dateValueArray[4]%4 == 0)
                {
                    dateComps[3] = (byte)(dateValueArray[4] / 4);
                    dateComps[4] = dateValueArray[3];
                    dateComps[5] = dateValueArray[5];

                }
                else
                {
                    dateComps[3] = (byte)((dateValueArray[4] / 4) + 1);
                    dateComps[4] = dateValueArray[3];
                    dateComps[5] = dateValueArray[5];
                }

                // The cast to byte wraps when the sum goes outside 0 to 255, so a negative yearMod
                // that takes it below zero does not raise an error.
                byte yearVal = (byte)(Convert.ToInt16(dateComps[5]) + yearMod);

                //Convert last digit of YY field from /40 to BCD
                yearVal = (byte)(yearVal + 85);

                // The year count from 1985 is reduced to two digits, e.g. 39 + 85 = 124 gives 24;
                // a result of 200 or more stays above 99.
                if (yearVal >= 100)
                {
                    yearVal = (byte)(yearVal - 100);
                }

                dateComps[5] = yearVal;

                //Format convert complete string
                retValue = Convert.ToString(dateComps[5]).PadLeft(2, '0');
                retValue += Convert.ToString(dateComps[4]).PadLeft(2, '0');
                retValue += Convert.ToString(dateComps[3]).PadLeft(2, '0');

                System.Diagnostics.Trace.WriteLine("[SwapParamFormatConverter].ConvertTimeDateOffsetByteArray8ToAscii6Date() converted value="
                                                 + retValue);
            }
            
            return retValue;
        }

        /// <summary>
        ///     Converts unsigned 32 bit value ushort value representing (for example) an odometer or K-Factor value into a normalised byte array 8
        ///     for use in the Value Defaults flash updates.
        ///     This method handles any existing datetime value that is part of the value of byte[8] targetTachoParam, converting it 
        ///     and add back to the returned byte value representing the new odometer reading.
        /// </summary>
        /// <param name="value">Odometer ushort value to convert.</param>
        /// <param name="targetTachoParam">Current target tacho parameter.</param>
        /// <returns>byte[8] representation of the odometer value.</returns>
        public byte[] ConvertIntTimeDateToPartTimeDateByteArray8(uint value, ITachoParameter targetTachoParam)
        {
            System.Diagnostics.Trace.WriteLine("[Entering ConvertIntTimeDateToPartTimeDateByteArray8] >>>>>>>>>>>>>>>>>>>>>>>>>>>");
            System.Diagnostics.Trace.WriteLine("INT DateTime value to convert=" + value.ToString());

            DateTimeConversion cnv = new DateTimeConversion();
            DateTimeConversion.TimeStruct decomposedDateTimeValue = new DateTimeConversion.TimeStruct();

            byte[] tmpVal = new byte[8];
            // The target's existing value must be a byte array of at least eight bytes or null;
            // the cast throws if the parameter is not ITachoParameter<byte[]>.
            byte[] existingVal = ((ITachoParameter<byte[]>)targetTachoParam).Value;

            //NOTE: Preserve any existing time offset
            if (existingVal != null)
            {
                tmpVal[6] = existingVal[6];
                tmpVal[7] = existingVal[7];
            }

            // 0xfeffffff marks an unset source; only time bytes 0 to 2 are cleared, and date bytes
            // 3 to 5 stay zero.
            if (value == 0xfeffffff)
            {
                tmpVal[0] = 0;
                tmpVal[1] = 0;
                tmpVal[2] = 0;
            }
            else
            {
                //Extract byte values          
                decomposedDateTimeValue = cnv.DateFromSeconds((ulong)value);
                tmpVal[0] = 0;  //Clear fractional seconds
                tmpVal[1] = decomposedDateTimeValue.minutes;
                tmpVal[2] = decomposedDateTimeValue.hours;

                tmpVal[3] = decomposedDateTimeValue.months;
                // Days are stored as quarter-days, so day 31 gives 124; years count from 1985, and
                // a year before 1985 makes Convert.ToByte throw.
                tmpVal[4] = Convert.ToByte(decomposedDateTimeValue.days * 4);
                tmpVal[5] = Convert.ToByte(decomposedDateTimeValue.years - 1970 - 15);   //Start year value for encoding format for this value is 1985.
            }

            System.Diagnostics.Trace.WriteLine("DateTimeOffsetByteArray8 format is: 0.25ss|mm|hh|mm|0.25dd|yy|mm|hh");
            System.Diagnostics.Trace.WriteLine("Converted value from int TimeDate including any existing offset value is:");
            System.Diagnostics.Trace.WriteLine("0.25ss=" + tmpVal[0].ToString()
                                                + "|mm=" + tmpVal[1].ToString()
                                                + "|hh=" + tmpVal[2].ToString()
                                                + "|mm=" + tmpVal[3].ToString()
                                                + "|0.25dd=" + tmpVal[4].ToString()
                                                + "|yy=" + tmpVal[5].ToString()
                                                + "|mm=" + tmpVal[6].ToString()
                                                + "|hh=" + tmpVal[7].ToString());

            return tmpVal;
        }

        /// <summary>
        ///     Converts unsigned 32 bit ushort value representing a time offset for (for example) a last synchronised odometer 
        ///     value into a normalised byte array 8 for use in the Value Defaults flash updates.
        ///     This method handles any existing datetime value  that is 
        ///     part of the value of byte[8] targetTachoParam, converting it and add back to the returned byte value representing 
        ///     the new time offset.
        /// </summary>
        /// <param name="value">Odometer ushort value to convert.</param>
        /// <param name="targetTachoParam">Current target tacho parameter.</param>
        /// <returns>byte[8] representation of the odometer value.</returns>
        public byte[] ConvertIntTimeOffsetToPartTimeDateByteArray8(uint value, ITachoParameter targetTachoParam)
        {
            System.Diagnostics.Trace.WriteLine("[Entering ConvertIntTimeOffsetToPartTimeDateByteArray8] >>>>>>>>>>>>>>>>>>>>>>>>>>>");
            System.Diagnostics.Trace.WriteLine("INT TimeOffset value to convert=" + value.ToString());

            byte[] tmpVal = new byte[8];
            bool isNegTimeDiff = false;
            // Bytes 0 to 5 are copied from the target so that only the offset bytes 6 and 7
            // change.
            byte[] existingVal = ((ITachoParameter<byte[]>)targetTachoParam).Value;

            //NOTE: Preserve any existing DateTime value
            if (existingVal != null)
            {
                tmpVal[0] = existingVal[0];
                tmpVal[1] = existingVal[1];
                tmpVal[2] = existingVal[2];
                tmpVal[3] = existingVal[3];
                tmpVal[4] = existingVal[4];
                tmpVal[5] = existingVal[5];
            }

            //Check if value is unset (should have feffffff value)
            if (value == 0xfeffffff)
            {
                tmpVal[6] = 0;
                tmpVal[7] = 0;
            }
            else
            {
                //Check to see if value is negative 
                if (value > 2147483647)
                {
                    isNegTimeDiff = true;
                    value = ~value + 1;
                }
                
                //Value should now contain unsigned minute value for convert into minutes|hours byte format.
                System.Diagnostics.Trace.WriteLine("UnsignedTimeOffset value for conversion to hh and mm bytes=" + Convert.ToString(value));

                //Convert to byte values     
                tmpVal[6] = Convert.ToByte((value % 3600) / 60 + 125);  //MM
                tmpVal[7] = Convert.ToByte((value / 3600) + 125);       //HH

                if(isNegTimeDiff)
                {
                    // A negative offset is stored below the bias, e.g. a magnitude of 5400 gives
                    // 95 and 124.
                    tmpVal[6] = Convert.ToByte(125 - (value%3600)/60);  //MM  
                    tmpVal[7] = Convert.ToByte(125 - (value/3600));      //HH
                }
            }

            System.Diagnostics.Trace.WriteLine("DateTimeOffsetByteArray8 format is: 0.25ss|mm|hh|mm|0.25dd|yy|mm|hh");
            System.Diagnostics.Trace.WriteLine("Converted value from int TimeOffset including any existing TimeDate value is:");
            System.Diagnostics.Trace.WriteLine("0.25ss=" + tmpVal[0].ToString()
                                                + "|mm=" + tmpVal[1].ToString()
                                                + "|hh=" + tmpVal[2].ToString()
                                                + "|mm=" + tmpVal[3].ToString()
                                                + "|0.25dd=" + tmpVal[4].ToString()
                                                + "|yy=" + tmpVal[5].ToString()
                                                + "|mm=" + tmpVal[6].ToString()
                                                + "|hh=" + tmpVal[7].ToString());

            return tmpVal;
        }

        /// <summary>
        /// Converts a 32 bit ushort value intto a normalised 16 bit ushort that represents derives from the least significant bytes of the int.
        /// </summary>
        /// <param name="value">32 bit value to convert to normalised 16 bit (0-9999) flash value..</param>
        /// <returns>Normalised 16 bit ushort value.</returns>
        public ushort ConvertIntToShortInt(uint value)
        {
            byte[] tmpVal = new byte[4];
            ushort retVal = 0;

            tmpVal[0] = (byte)(((uint)value & 0xFF000000) >> 24);
            tmpVal[1] = (byte)((value & 0x00FF0000) >> 16);
            tmpVal[2] = (byte)((value & 0x0000FF00) >> 8);
            tmpVal[3] = (byte)((value & 0x000000FF));

            //Use two least significant bytes as normalised 4 digit target flash values.
            retVal = (ushort)(tmpVal[2] * 256 + tmpVal[3]);

            System.Diagnostics.Trace.WriteLine("[SwapParamFormatConverter]-(int->shortInt):\nInt bytes read="
                                                + tmpVal[0] + "|"
                                                + tmpVal[1] + "|"
                                                + tmpVal[2] + "|"
                                                + tmpVal[3]);

            return retVal;
        }

        /// <summary>
        /// Converts byte speed authorised speed value to 16 bit ushort speed authorised value for 1319 parameter.
        /// </summary>
        /// <param name="value">Byte speed authorised speed value to convert.</param>
        /// <returns>16 bit ushort speed authorised value.</returns>
        public ushort ConvertSpeedAuthorisedByteToShortInt(byte value)
        {
            // The speed moves into the high byte, e.g. 90 gives 0x5A00;
            // ConvertSpeedAuthorisedShortIntToByte reverses this.
            return (ushort)(value << 8);
        }

        /// <summary>
        /// Converts 16 bit ushort speed authorised value for 1319 parameter to byte speed authorised speed value.
        /// </summary>
        /// <param name="value">16 bit ushort speed authorised speed value to convert.</param>
        /// <returns>byte speed authorised value.</returns>
        public byte ConvertSpeedAuthorisedShortIntToByte(short value)
        {
            return (byte)((value & 0xFF00) >> 8);
        }

        /// <summary>
        /// Converts TCO1 vehicle speed sensor output rate from GB1 (Or DTCO) equivalent.
        /// </summary>
        /// <param name="value">GB1 Vehicle speed sensor output value.</param>
        /// <returns>1324 equivalent vehicle speed sensor output value.</returns>
        public byte ConvertTCO1Rate(byte value)
        {
            byte retVal;

            if (value == 0)
            {
                retVal = 2;
            }
            else
            {
                retVal = value;
            }

            return retVal;
        }

        /// <summary>
        /// Converts system name character byte array from the flash format (variable length byte array) to 32 byte array.
        /// </summary>
        /// <param name="value">System name byte array to convert.</param>
        /// <returns>32 byte array system name value suitable for inclusion in byte[32]DTCO parameter values.</returns>
        public string ConvertSystemName(byte[] value)
        {
            byte[] tmpVal = new byte[32];
            int ndx = 0;
            string retVal = string.Empty;

            for (ndx = 0; ndx < value.Length; ndx++)
            {
                tmpVal[ndx] = value[ndx];
            }

            for (ndx = value.Length; ndx < tmpVal.Length; ndx++)
            {
                tmpVal[ndx] = (byte)' ';
            }

            for (byte i = 0; i < tmpVal.Length; i++)
            {
                retVal += Convert.ToChar(tmpVal[i]);
            }

            return retVal;
        }
    }
}
