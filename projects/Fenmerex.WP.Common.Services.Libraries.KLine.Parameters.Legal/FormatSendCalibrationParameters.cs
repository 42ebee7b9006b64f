/*
 * Turns calibration values (K, W and L factors, odometer, clock, time offset, tyre size, dates,
 * VIN, VRN, registration nation, DSRC serial number and pulses per revolution) into byte payloads,
 * writes them through KLineMessageRoutines, and reports whether the reply carried the expected
 * byte. Each public method follows the same path. It encodes the input in a layout chosen by the
 * tacho string, picks either the RDI write that takes the tacho string or the digital write,
 * stores the reply in shared fields, and sets the result true only when the reply status is set
 * and the byte at index 3 or 4 equals the expected value. It then hands the reply to
 * CheckForException. In many methods "1324" and "1391" get low-byte-first payloads and are checked
 * at the short index, "2400" and "2200" share the RDI route with them, and other strings use
 * digital identifiers. The fields txdata, result, ResponseMessage and state are overwritten on
 * every call, so they only ever describe the latest exchange.
 */
#region

using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional;
using System.Text;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
#endregion

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal
{
    public class FormatSendCalibrationParameters : FormatSendParameters, IFormatSendCalibrationParameters
    {
        #region Private pratical variables

        /// <summary>
        /// One routine object and one converter are created per instance and reused by every
        /// method. All writes and the closing exception check go through KlineRoutine, while the dc
        /// converter serves the date methods.
        /// </summary>
        private IKLineMessageRoutines KlineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Shared by most methods as the value they return. Each method sets it back to false
        /// before checking the reply, so a true left over from an earlier call is not returned by
        /// mistake.
        /// </summary>
        private bool state = false;
        private DateTimeConversion.DateTimeConversion dc = new DateTimeConversion.DateTimeConversion();

        #endregion

        #region Private constants

        /// <summary>
        /// This is the index in the received reply that is compared with the caller's expected byte
        /// when the tacho is "1324" or "1391".
        /// </summary>
        private const byte SHORT_RESPONSE_SID_POSITION = 0x03;
        /// <summary>
        /// This is the reply index checked for every other tacho string. FormatKfactor uses the
        /// literal 4, which is the same position.
        /// </summary>
        private const byte LONG_RESPONSE_SID_POSITION = 0x04;

        #endregion

        #region Private variables

        /// <summary>
        /// The last reply, the last payload and a copy of the last reply bytes. They are replaced
        /// by each call, so two calls running at once on one instance would overwrite each other's
        /// values.
        /// </summary>
        private KlineHeader.responseMesssage ResponseMessage;
        private byte[] txdata;
        private byte[] result;

        #endregion
        /// <summary>
        /// Sends the 16-bit K factor as two bytes, high byte first; for example 8000 (0x1F40)
        /// becomes 0x1F, 0x40. Only "2400" and "2200" take the RDI write. Every other tacho,
        /// including "1324" and "1391", takes the digital K factor write, and the reply is always
        /// checked at index 4.
        /// </summary>
        public bool FormatKfactor(IInterfaceComms boardComms, UInt16 value, string tacho, byte response)
        {
            //Format the value
            txdata = new byte[2];

            // Masking with 0xFF00 and shifting right by 8 keeps only the high byte, which goes
            // first.
            txdata[0] = (byte)((value & (0x0000FF00)) >> 8);
            txdata[1] = (byte)((value & (0x000000FF)));

            //Send the message
            if ((tacho == "2400") || (tacho == "2200"))
            {
                // The same two-byte payload is used on both routes. Only the identifier and the
                // WriteData overload differ.
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KFACTOR_EEPROM, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KFACTOR, txdata);
                result = ResponseMessage.receivedData;
            }

            // Reset before the check so that only this call's reply can make the method return
            // true.
            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (ResponseMessage.receivedData[4] == response)
                {
                    state = true;
                }
            }

            // Runs after the boolean has been decided. If this call throws, the caller receives
            // the exception instead of the boolean.
            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Sends the W factor. "2400", "2200" and the digital route get two bytes with the high
        /// byte first, while "1324" and "1391" get a four-byte buffer with the low byte first. The
        /// reply is checked at index 3 for the last two and at index 4 otherwise.
        /// </summary>
        public bool FormatWfactor(IInterfaceComms boardComms, UInt16 value, string tacho, byte response)
        {
            //Format the value
            txdata = new byte[2];

            //set data bytes for text files etc
            txdata[0] = (byte)((value & (0x0000FF00)) >> 8);
            txdata[1] = (byte)((value & (0x000000FF)));

            //Send the message
            if ((tacho == "2400") || (tacho == "2200"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.WFACTOR_EEPROM, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else if((tacho == "1324") || (tacho == "1391"))
            {
                // Replaces the two-byte buffer built above. Because value is a UInt16, bytes 2 and
                // 3 always come out zero; for example 8000 gives 0x40, 0x1F, 0x00, 0x00.
                txdata = new byte[4];
                //ignore the high bytes for instrument panel files
                txdata[0] = (byte)((value & (0x000000FF)));
                txdata[1] = (byte)((value & (0x0000FF00)) >> 8);
                txdata[2] = (byte)((value & (0x00FF0000)) >> 16);
                txdata[3] = (byte)(int)(((UInt32)(value & (0xFF000000)) >> 24)); //cast to UInt32 for the shift operator othewise it gets cast as an Int32
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.WFACTOR_EEPROM, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                // The digital route sends the two-byte, high-byte-first buffer built at the start
                // of the method.
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.WFACTOR, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct

                if ((tacho == "1324") || (tacho == "1391"))
                {
                    // Replies for "1324" and "1391" are checked one position earlier than those of
                    // the other tacho types.
                    if (result[SHORT_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
                else
                {
                    if (result[LONG_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Scales the odometer value by 20 and sends it as four bytes. For example 100 becomes 2000
        /// (0x7D0), which is sent as D0 07 00 00 for "1324"/"1391" and as 00 00 07 D0 otherwise.
        /// "2400", "2200", "1324" and "1391" use the RDI ODOMETER write; any other tacho uses the
        /// digital ODOMETER_NEW write.
        /// </summary>
        public bool FormatOdometer(IInterfaceComms boardComms, UInt32 value, string tacho, byte response)
        {
            //scale the value
            UInt32 PulsesPerKmWf = 20;
            
            //Apply scaling
            UInt32 odo_temp;

            // Inputs above 214748364 exceed UInt32 once multiplied by 20. In the default unchecked
            // context the high bits are then lost.
            odo_temp = value * PulsesPerKmWf;

            //format the data
            txdata = new byte[4];

            // The byte order is chosen separately from the send route below. "2400" and "2200"
            // share the RDI route with "1324" and "1391" but still get the high-byte-first layout.
            if ((tacho == "1324") || (tacho == "1391"))
            {
                txdata[0] = (byte)(odo_temp & (0x000000FF));
                txdata[1] = (byte)((odo_temp & (0x0000FF00)) >> 8);
                txdata[2] = (byte)((odo_temp & (0x00FF0000)) >> 16);
                txdata[3] = (byte)((odo_temp & (0xFF000000)) >> 24);
            }
            else
            {
                txdata[0] = (byte)((odo_temp & (0xFF000000)) >> 24);
                txdata[1] = (byte)((odo_temp & (0x00FF0000)) >> 16);
                txdata[2] = (byte)((odo_temp & (0x0000FF00)) >> 8);
                txdata[3] = (byte)((odo_temp & (0x000000FF)));
            }

            //send the data
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324") || (tacho == "1391"))
            {
                //EEPROM
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.ODOMETER, txdata, true);
                // The reply bytes are kept in result, and the index check further down reads from
                // result.
                result = ResponseMessage.receivedData;
            }
            else
            {
                //Digital
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.ODOMETER_NEW, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;

            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    if (result[SHORT_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
                else
                {
                    if (result[LONG_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Parses a date with two '.' separators into an eight-byte digital payload; the tacho
        /// argument is not used for the route. For example "3.7.2010" gives byte 4 = 12, byte 3 =
        /// 7, byte 5 = 25 and byte 6 = 0x7D, and the other bytes stay 0. A string with fewer than
        /// two dots makes IndexOf return -1, and Remove then throws.
        /// </summary>
        public bool FormatVehRegDate(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            
            //Format the value
            txdata = new byte[8];

            //set data bytes for text files etc
            //default
            txdata[0] = 0x00;

            //VRD month
            int first = value.IndexOf(".");

            // Both dots are removed so the digits run together, and first and second become
            // positions in the shortened string. For "03.12.2010", first is 2, the string becomes
            // "0312.2010", then second is 4 and the string becomes "03122010".
            value = value.Remove(first, 1);

            int second = value.IndexOf(".");

            value = value.Remove(second, 1);


            // The field before the first dot may have one or two digits. Its value times 4 goes
            // into byte 4, so "3" gives 12 and "11" gives 44.
            if (first == 1)
            {
                txdata[4] = (byte)((value[first - 1] - 0x30) * 4);
            }
            else
            {
                txdata[4] = (byte)((((value[first - 2] - 0x30) * 10) + (value[first - 1] - 0x30)) * 4);
            }
            //VRD day
            if ((second - first) == 1)
            {
                // The field between the dots goes unscaled into byte 3. Its width comes from the
                // gap between first and second: a gap of 1 means one digit.
                txdata[3] = (byte)(value[first] - 0x30);
            }
            else
            {
                txdata[3] = (byte)(((value[first] - 0x30) * 10) + (value[first + 1] - 0x30));
            }
            //VRD year
            int hold = Convert.ToInt16(((value[second] - 0x30) * 1000)) + ((value[second + 1] - 0x30) * 100) + ((value[second + 2] - 0x30) * 10) + (value[second + 3] - 0x30);
            // The four digits after the second dot form the year, and subtracting 0x7C1 (1985)
            // stores it as a small count, so 2010 gives 25. A year before 1985 wraps on the byte
            // cast; for example 1984 gives 255.
            txdata[5] = (byte)(hold - 0x7C1);

            // Byte 6 is fixed at 0x7D (125). Bytes 1, 2 and 7 keep the zero they had when the
            // array was created.
            txdata[6] = 0x7d;

            //Send the message
            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.VEHICLE_REGISTRATION_DATE, txdata);
            result = ResponseMessage.receivedData;


            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Parses a string of space-separated time, date and optional UTC offset. "1324" and "1391"
        /// get a four-byte seconds count from SecondsFromDate, sent low byte first. Every other
        /// tacho gets an eight-byte field layout with the offset stored around 125. "2400", "2200",
        /// "1324" and "1391" use the RDI CLOCKVAL write, and any other tacho uses the digital
        /// CLOCKVAL_NEW write.
        /// </summary>
        public bool FormatTimeDate(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            // The raw and localised strings are both traced, so a failed parse can be matched
            // against the text the parser actually received.
            Trace.WriteLine("FormatTimeDate - before localise: " + value);
            string timeDate = LocaliseTimeDate(value);
            Trace.WriteLine("FormatTimeDate - after localise: " + timeDate);

            int first = 0, second;
            string hold;
            // A space must follow the time token. Without one, IndexOf returns -1 and Substring(0,
            // -1) throws ArgumentOutOfRangeException.
            int i = timeDate.IndexOf(" ");
            string time = timeDate.Substring(0, i);

            timeDate = timeDate.Remove(0, i + 1);

            // The time separator may be ':' or '.'. first holds its index, for example 2 in
            // "14:18" and 1 in "9.05", and that index decides whether the hours have one or two
            // digits.
            if (time.IndexOf(".") == -1)
            {
                first = time.IndexOf(':');
            }
            else
            {
                first = time.IndexOf('.');
            }

            // Splits the date token from whatever follows it. When no further space exists, hold
            // takes the whole remainder and timeDate is left unchanged.
            i = timeDate.IndexOf(" ");
            if (i == -1)
            {
                hold = timeDate;
            }
            else
            {
                hold = timeDate.Substring(0, i);
                timeDate = timeDate.Remove(0, i + 1);
            }

            // Only this branch ignores the offset token; the seconds count is built from local
            // hours, minutes and date alone.
            if ((tacho == "1324") || (tacho == "1391"))
            {
                //Configure the conversion class
                DateTimeConversion.DateTimeConversion conversionClass = new DateTimeConversion.DateTimeConversion();

                DateTimeConversion.DateTimeConversion.TimeStruct localTime = new DateTimeConversion.DateTimeConversion.TimeStruct();

                // Seconds are always 0 because the input only carries hours and minutes.
                localTime.seconds = 0;
                //Extract the time
                if (first == 1)
                {
                    localTime.hours = (byte)(time[0] - 0x30);
                }
                else
                {
                    localTime.hours = (byte)(((time[0] - 0x30) * 10) + (time[1] - 0x30));
                }
                // The minute width is whatever follows the separator: one character gives a single
                // digit ("9:5" gives 5), otherwise the next two characters are read.
                if ((time.Length - (first + 1)) == 1)
                {
                    localTime.minutes = (byte)(time[first + 1] - 0x30);
                }
                else
                {
                    localTime.minutes = (byte)(((time[first + 1] - 0x30) * 10) + (time[first + 2] - 0x30));
                }

                // Extract the date
                //VRD month
                second = hold.IndexOf(".");

                hold = hold.Remove(second, 1);

                int third = hold.IndexOf(".");

                hold = hold.Remove(third, 1);


                // In this branch the first date field goes to days and the second to months;
                // "13.08.2008" gives days 13, months 8 and years 2008.
                if (second == 1)
                {
                    localTime.days = (byte)(hold[second - 1] - 0x30);
                }
                else
                {
                    localTime.days = (byte)(((hold[second - 2] - 0x30) * 10) + (hold[second - 1] - 0x30));
                }
                //VRD day
                if ((third - second) == 1)
                {
                    localTime.months = (byte)(hold[second] - 0x30);
                }
                else
                {
                    localTime.months = (byte)(((hold[second] - 0x30) * 10) + (hold[second + 1] - 0x30));
                }
                //VRD year
                int hold2 = Convert.ToInt16(((hold[third] - 0x30) * 1000)) + ((hold[third + 1] - 0x30) * 100) + ((hold[third + 2] - 0x30) * 10) + (hold[third + 3] - 0x30);
                // The full four-digit year is kept here, unlike the digital branch, which
                // subtracts 0x7C1.
                localTime.years = (UInt16)hold2;

                //Convert to seconds
                UInt32 totalSeconds = (UInt32)conversionClass.SecondsFromDate(localTime);

                //Format the data
                txdata = new byte[4];

                // The seconds count from SecondsFromDate is sent low byte first, in four bytes.
                txdata[0] = (byte)(totalSeconds & 0xFF);
                txdata[1] = (byte)((totalSeconds & 0xFF00) >> 8);
                txdata[2] = (byte)((totalSeconds & 0xFF0000) >> 16);
                txdata[3] = (byte)((totalSeconds & 0xFF000000) >> 24);
            }
            else
            {
                //Format the data
                txdata = new byte[8];

                //set data bytes for text files etc
                //default
                txdata[0] = 0x00;

                //time
                if (first == 1)
                {
                    // For "14:18" byte 2 becomes 14 and byte 1 becomes 18; byte 0 stays 0.
                    txdata[2] = (byte)(time[0] - 0x30);                     //hours
                }
                else
                {
                    txdata[2] = (byte)(((time[0] - 0x30) * 10) + (time[1] - 0x30)); //hours
                }
                if ((time.Length - (first + 1)) == 1)
                {
                    txdata[1] = (byte)(time[first + 1] - 0x30);                //minutes
                }
                else
                {
                    txdata[1] = (byte)(((time[first + 1] - 0x30) * 10) + (time[first + 2] - 0x30));//minutes
                }

                // Extract the date
                //VRD month
                second = hold.IndexOf(".");

                hold = hold.Remove(second, 1);

                int third = hold.IndexOf(".");

                hold = hold.Remove(third, 1);


                if (second == 1)
                {
                    // Uses the same layout as FormatVehRegDate: first field times 4 into byte 4,
                    // second field into byte 3. "13.08.2008" therefore gives 52, 8 and, at byte 5,
                    // 2008 − 1985 = 23.
                    txdata[4] = (byte)((hold[second - 1] - 0x30) * 4);
                }
                else
                {
                    txdata[4] = (byte)((((hold[second - 2] - 0x30) * 10) + (hold[second - 1] - 0x30)) * 4);
                }
                //VRD day
                if ((third - second) == 1)
                {
                    txdata[3] = (byte)(hold[second] - 0x30);
                }
                else
                {
                    txdata[3] = (byte)(((hold[second] - 0x30) * 10) + (hold[second + 1] - 0x30));
                }
                //VRD year
                int hold2 = Convert.ToInt16(((hold[third] - 0x30) * 1000)) + ((hold[third + 1] - 0x30) * 100) + ((hold[third + 2] - 0x30) * 10) + (hold[third + 3] - 0x30);
                txdata[5] = (byte)(hold2 - 0x7C1);

                // Extract the difference to UTC
                bool addTime;
                // A leading '-' on the offset sets addTime, and that flag lowers byte 7 instead of
                // raising it.
                if (timeDate[0] == '-')
                {
                    addTime = true;
                }
                else
                {
                    addTime = false;
                }

                // Bytes 7 and 6 both start at 125 and move by the offset's hours and minutes.
                // "1:30" gives 126 and 155, and "-1:30" gives 124 and 95.
                txdata[7] = 125;

                if (addTime)
                {
                    timeDate = timeDate.Remove(0, 1); //remove the - from the front of the string
                }

                if (timeDate.IndexOf(".") == -1)
                {
                    first = timeDate.IndexOf(':');
                }
                else
                {
                    first = timeDate.IndexOf('.');
                }

                if (first == 1)
                {
                    if (addTime)
                    {
                        txdata[7] -= (byte)(timeDate[0] - 0x30);					 //hours
                    }
                    else
                    {
                        txdata[7] += (byte)(timeDate[0] - 0x30);					 //hours
                    }
                }
                else
                {
                    if (addTime)
                    {
                        txdata[7] -= (byte)(((timeDate[0] - 0x30) * 10) + (timeDate[1] - 0x30)); //hours
                    }
                    else
                    {
                        txdata[7] += (byte)(((timeDate[0] - 0x30) * 10) + (timeDate[1] - 0x30)); //hours
                    }
                }
                bool subtractTime;

                // A '-' right after the separator marks the minutes as negative without touching
                // the hours, so "0:-30" keeps byte 7 at 125 and sets byte 6 to 95.
                if (timeDate[first + 1] == '-')
                {
                    subtractTime = true;
                }
                else
                {
                    subtractTime = false;
                }

                txdata[6] = 125;

                if (subtractTime)
                {
                    // Skipping first + 2 characters drops both the separator and the minus sign.
                    timeDate = timeDate.Remove(0, first + 2);           //Remove the - after the :00
                }
                else
                {
                    timeDate = timeDate.Remove(0, first + 1);
                }

                // A negative hour sign carries over to the minutes, so "-1:30" subtracts 30 from
                // byte 6 instead of adding it.
                subtractTime = subtractTime || addTime;
                // Minutes may have one or two digits. Any characters after the second digit are
                // not read.
                if (timeDate.Length == 1)
                {
                    //Add the seconds
                    if (subtractTime)
                    {
                        txdata[6] -= (byte)((timeDate[0] - 0x30));                                                   //Second digit only check
                    }
                    else
                    {
                        txdata[6] += (byte)((timeDate[0] - 0x30));                                                  //Second digit only check
                    }
                }
                else
                {
                    //Add the seconds
                    if (subtractTime)
                    {
                        txdata[6] -= (byte)((((timeDate[0] - 0x30) * 10) + (timeDate[1] - 0x30)));                  //Second digit only check
                    }
                    else
                    {
                        txdata[6] += (byte)((((timeDate[0] - 0x30) * 10) + (timeDate[1] - 0x30)));                  //Second digit only check
                    }
                }
            }

            //Send the message
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324") || (tacho == "1391"))
            {
                //EEPROM
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.CLOCKVAL, txdata, true);
                // "2400" and "2200" reach this write with the eight-byte layout, while "1324" and
                // "1391" reach it with the four-byte seconds count.
                result = ResponseMessage.receivedData;
            }
            else
            {
                //Digital
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.CLOCKVAL_NEW, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    // The analogue types are checked at the short index, all others at the long
                    // one.
                    if (result[SHORT_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
                else
                {
                    if (result[LONG_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// A thin wrapper over dc.RemoveLocalisationSeparator. FormatTimeDate parses its result
        /// expecting space-separated time, date and offset tokens.
        /// </summary>
        internal string LocaliseTimeDate(string timeDate)
        {
            return dc.RemoveLocalisationSeparator(timeDate);
        }

        /// <summary>
        /// Only "1324" and "1391" are handled; any other tacho string returns false without a
        /// write. The method skips the first two space-separated tokens and turns the remaining
        /// "[-]H:MM" text into signed seconds, sent as four bytes with the low byte first.
        /// </summary>
        public bool FormatTimeOffset(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            if ((tacho == "1324") || (tacho == "1391"))
            {
                //Extract the time offset from the track string
                string hold = value;
                int first;

                int i = hold.IndexOf(" ");//first space is after 00:00 13/08/2008
                // Removes everything up to and including the space, so hold starts at the next
                // token.
                hold = hold.Remove(0, i + 1);

                i = hold.IndexOf(" ");  //second space is after 14:18
                hold = hold.Remove(0, i + 1);

                bool time;
                // A leading '-' makes both the hours and the minutes negative, so "-1:30" gives
                // −3600 − 1800 = −5400.
                if (hold[0] == '-')
                {
                    time = true;
                }
                else
                {
                    time = false;
                }

                int totalTimeOffset = 0;

                //Remove the hours
                if (time)
                {
                    hold = hold.Remove(0, 1); //remove the - from the front of the string
                }

                // The separator may be ':' or '.'. Its index decides whether the hours have one or
                // two digits.
                if (hold.IndexOf(".") == -1)
                {
                    first = hold.IndexOf(':');
                }
                else
                {
                    first = hold.IndexOf('.');
                }

                if (first == 1)
                {
                    if (time)
                    {
                        totalTimeOffset -= (hold[0] - 0x30) * (60 * 60);                                        //hours
                    }
                    else
                    {
                        totalTimeOffset += (hold[0] - 0x30) * (60 * 60);                                        //hours
                    }
                }
                else
                {
                    if (time)
                    {
                        totalTimeOffset -= (((hold[0] - 0x30) * 10) + (hold[1] - 0x30)) * (60 * 60);            //hours
                    }
                    else
                    {
                        totalTimeOffset += (((hold[0] - 0x30) * 10) + (hold[1] - 0x30)) * (60 * 60);            //hours
                    }
                }
                bool time2;

                // A '-' directly after the separator negates only the minutes, so "1:-30" gives
                // 3600 − 1800 = 1800.
                if (hold[first + 1] == '-')
                {
                    time2 = true;
                }
                else
                {
                    time2 = false;
                }
                if (time2)
                {
                    hold = hold.Remove(0, first + 2);           //Remove the - after the :00
                }
                else
                {
                    hold = hold.Remove(0, first + 1);
                }

                //Remove the minutes
                time2 = time2 || time;
                if (hold.Length == 1)
                {
                    if (time2)
                    {
                        totalTimeOffset -= (hold[0] - 0x30) * (60);
                    }
                    else
                    {
                        totalTimeOffset += (hold[0] - 0x30) * (60);
                    }
                }
                else
                {
                    if (time2)
                    {
                        totalTimeOffset -= (((hold[0] - 0x30) * 10) + (hold[1] - 0x30)) * (60);
                    }
                    else
                    {
                        totalTimeOffset += (((hold[0] - 0x30) * 10) + (hold[1] - 0x30)) * (60);
                    }
                }


                //Format the data
                txdata = new byte[4];

                // Each cast keeps the low 8 bits of its shift, so negative totals are sent in
                // two's complement. −5400 (0xFFFFEAE8) goes out as E8 EA FF FF, and +5400 as 18 15
                // 00 00.
                txdata[0] = (byte)(totalTimeOffset);                //seconds
                txdata[1] = (byte)((totalTimeOffset) >> 8);        //minutes
                txdata[2] = (byte)((totalTimeOffset) >> 16);        //hours
                txdata[3] = (byte)((totalTimeOffset) >> 24);        //split over 2 days



                //Send the message
                //EEPROM only
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.TIME_OFFSET, txdata, true);
                result = ResponseMessage.receivedData;


                state = false;
                //Check the result
                if (ResponseMessage.status)
                {
                    //Check the response is correct
                    if (result[SHORT_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
            }
            else
            {
                //Incorrect tacho type sent
                state = false;
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Sends the L factor in two bytes. "1324" and "1391" get the raw value with the low byte
        /// first. Every other tacho gets the value times 8 with the high byte first. "2400",
        /// "2200", "1324" and "1391" use the RDI LFACTOR_EEPROM write; the rest use the digital
        /// LFACTOR write.
        /// </summary>
        public bool FormatLFactor(IInterfaceComms boardComms, UInt16 value, string tacho, byte response)
        {
            //Format the data
            txdata = new byte[2];

            //The SE5000 has its data in d3 up to d0 cleared so need to create d3
            if ((tacho == "1324") || (tacho == "1391"))
            {
                // With no scaling, 100 is sent as 0x64, 0x00.
                txdata[0] = (byte)((value & (0x000000FF)));
                txdata[1] = (byte)((value & (0x0000FF00)) >> 8);
            }
            else
            {
                // Multiplying by 8 shifts the value left by three bits, so 100 becomes 800
                // (0x0320) and is sent as 0x03, 0x20. The compound assignment narrows back to
                // UInt16, so inputs of 8192 and above lose their top bits; 8192 becomes 0.
                value *= (0x008);                                                   //Pad with a zero
                txdata[0] = (byte)((value & (0x0000FF00)) >> 8);
                txdata[1] = (byte)((value & (0x000000FF)));
            }

            //Send the message
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324") || (tacho == "1391"))
            {
                // "2400" and "2200" share this route with the analogue types but carry the
                // shifted, high-byte-first form built above.
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.LFACTOR_EEPROM, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.LFACTOR, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    if (result[SHORT_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
                else
                {
                    if (result[LONG_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Sends a fixed 15-byte tyre size through the digital TYRE_SIZE write; the tacho argument
        /// is not used. Shorter strings are padded with spaces, and longer ones send only their
        /// first 15 characters. Each character is cast to a byte, which keeps its low 8 bits. The
        /// reply is checked at index 4.
        /// </summary>
        public bool FormatTyreSize(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            //Pad out the tyre size to 15 values
            if (value.Length < 15)
            {
                value = value.PadRight(15, ' ');
            }

            //Format the data
            txdata = new byte[15];

            // The bytes are copied one by one from indexes 0 to 14, which is why anything past
            // index 14 is never sent.
            txdata[0] = (byte)value[0];
            txdata[1] = (byte)value[1];
            txdata[2] = (byte)value[2];
            txdata[3] = (byte)value[3];
            txdata[4] = (byte)value[4];
            txdata[5] = (byte)value[5];
            txdata[6] = (byte)value[6];
            txdata[7] = (byte)value[7];
            txdata[8] = (byte)value[8];
            txdata[9] = (byte)value[9];
            txdata[10] = (byte)value[10];
            txdata[11] = (byte)value[11];
            txdata[12] = (byte)value[12];
            txdata[13] = (byte)value[13];
            txdata[14] = (byte)value[14];

            //Send the message
            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.TYRE_SIZE, txdata);
            result = ResponseMessage.receivedData;

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }


        /// <summary>
        /// Removes the localisation separator through dc, then parses a date the same way as
        /// FormatVehRegDate into three bytes. Byte 0 gets the second field, byte 1 the first field
        /// times 4, and byte 2 the year minus 1985, so "3.7.2010" gives 7, 12, 25. The write is
        /// always digital NEXT_CALIBRATION.
        /// </summary>
        public bool FormatNextCalDate(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            string hold = dc.RemoveLocalisationSeparator(value);

            //Format the value
            int first = hold.IndexOf(".");

            // After both dots are removed, first and second index into the digit-only string. For
            // "03.07.2010" they are 2 and 4.
            hold = hold.Remove(first, 1);

            int second = hold.IndexOf(".");

            hold = hold.Remove(second, 1);

            txdata = new byte[3];

            if (first == 1)
            {
                txdata[1] = (byte)((hold[first - 1] - 0x30) * 4);
            }
            else
            {
                txdata[1] = (byte)(((hold[first - 2] - 0x30) * 10 + (hold[first - 1] - 0x30)) * 4);
            }

            if ((second - first) == 1)
            {
                txdata[0] = (byte)(hold[first] - 0x30);
            }
            else
            {
                txdata[0] = (byte)(((hold[first] - 0x30) * 10) + (hold[first + 1] - 0x30));
            }

            int hold2 = Convert.ToInt16(((hold[second] - 0x30) * 1000)) + ((hold[second + 1] - 0x30) * 100) + ((hold[second + 2] - 0x30) * 10) + (hold[second + 3] - 0x30);

            // A year before 1985 wraps on the byte cast, for example 1984 gives 255.
            txdata[2] = (byte)(hold2 - 0x7C1);

            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.NEXT_CALIBRATION, txdata);
            result = ResponseMessage.receivedData;


            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }
                
            KlineRoutine.CheckForException(ResponseMessage);
            
            return state;
        }
        /// <summary>
        /// Sends a three-character nation code through the digital VEHICLE_REGISTRATION_NATION
        /// write. Shorter codes are padded with spaces, and only the first three characters are
        /// sent, each as its low byte.
        /// </summary>
        public bool FormatVehRegNation(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            //Pad out the values
            if (value.Length < 3)
            {
                value = value.PadRight(3, ' ');
            }

            //Format the data
            txdata = new byte[3];

            txdata[0] = (byte)value[0];
            txdata[1] = (byte)value[1];
            txdata[2] = (byte)value[2];

            //Send the message
            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.VEHICLE_REGISTRATION_NATION, txdata);
            result = ResponseMessage.receivedData;


            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;

        }

		/*
		 * 	https://en.wikipedia.org/wiki/ISO/IEC_8859-5#ISO-8859-5    
			ISO-8859-7：7 7 Greek（ELOT 928）（ECMA-118）
			ISO-8859-8：8 8 Hebrew（ISO-8859-8-I）
			ISO-8859-6：6 6 Arab.
			ISO-8859-2：2 2 Central Europe（東欧） 
			ISO-8859-4：4 4 Baltic Languages（バルト） 
			ISO-8859-5：5 5 Cyrillic（ロシア語、KOI8-R、KOI8-U） 
			ISO-8859-7：7 7 Greek
			ISO-8859-10：10エスキモー、ナバホ語 	
			3 Esperanto、Maltese 
			9 Turkish、Azerbaijani 
			11 Thai 
			13 Baltic（フィン語、ポーランド語、ラトビア語、エストニア語） 
			14 
			15 
			16 Languages from Southeastern Europe（ルーマニア語、チェコスロバキア語、スロベニア語、クロアチア語、ポーランド語、ではなくハンガリー語。
		 */
		public bool FormatVrn(IInterfaceComms boardComms, string value, string tacho, byte response, byte codePage = (byte)CodePage.ISO_8859_1, string encoding = "iso-8859-1")
        {
            //Pad out the VRN to 13 + 1 for codepage value
            if (value.Length < 13)
            {
                // Only strings shorter than 13 characters are padded. Longer strings are not
                // shortened, so the payload is always one character longer than the padded text.
                value = value.PadRight(13, ' ');
            }

            // Per 5.2.5 7 of J1979:2007 the first byte needs to be the code page which should be 01 for ISO-8859-1
            value = char.ConvertFromUtf32(codePage) + value;

            //Format the data
            Encoding enc = Encoding.GetEncoding(encoding);
            // The character prepended above has the code point given by codePage, so in a
            // single-byte encoding such as iso-8859-1 the first byte equals codePage. "AB123"
            // therefore yields 14 bytes: the code page byte followed by the 13 padded characters.
            txdata = enc.GetBytes(value);

            //Send the message
            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.MANUFACTURING_VRN, txdata);
            // The write always uses the digital MANUFACTURING_VRN identifier, and the tacho
            // argument is not used.
            result = ResponseMessage.receivedData;

            //Check the result
            state = false;
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Sends the authorised speed. "2400" and "2200" get a single byte holding only the low
        /// byte, so 300 (0x12C) goes out as 44. Every other tacho gets two bytes with the low byte
        /// first, which is the opposite order to FormatKfactor. The reply is always checked at
        /// index 4.
        /// </summary>
        public bool FormatSpeedAuthorised(IInterfaceComms boardComms, UInt16 value, string tacho, byte response)
        {
            //Format the value
            if ((tacho == "2400") || (tacho == "2200"))
            {
                txdata = new byte[1];
                txdata[0] = (byte)((value & (0x000000FF)));

                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.SPEED_AUTHORISED, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                txdata = new byte[2];

                txdata[0] = (byte)((value & (0x000000FF)));
                txdata[1] = (byte)((value & (0x0000FF00)) >> 8);

                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.SPEED_AUTHORISED, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);
            
            return state;
        }

        /// <summary>
        /// Sends a 17-byte VIN. Shorter strings are padded with spaces, and only the first 17
        /// characters are sent, each as its low byte. "2400", "2200", "1324" and "1391" use the RDI
        /// VIN write with false as the last argument, while the other RDI writes here pass true;
        /// any other tacho uses the digital VIN write.
        /// </summary>
        public bool FormatVin(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            //Pad out the VIN to 17 values
            if (value.Length < 17)
            {
                value = value.PadRight(17, ' ');
            }

            //Format the data
            txdata = new byte[17];

            // The copy covers exactly indexes 0 to 16, which is what fixes the VIN length at 17.
            txdata[0] = (byte)value[0];
            txdata[1] = (byte)value[1];
            txdata[2] = (byte)value[2];
            txdata[3] = (byte)value[3];
            txdata[4] = (byte)value[4];
            txdata[5] = (byte)value[5];
            txdata[6] = (byte)value[6];
            txdata[7] = (byte)value[7];
            txdata[8] = (byte)value[8];
            txdata[9] = (byte)value[9];
            txdata[10] = (byte)value[10];
            txdata[11] = (byte)value[11];
            txdata[12] = (byte)value[12];
            txdata[13] = (byte)value[13];
            txdata[14] = (byte)value[14];
            txdata[15] = (byte)value[15];
            txdata[16] = (byte)value[16];

            //Send the message
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324") || (tacho == "1391"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.VIN, txdata, false);
                result = ResponseMessage.receivedData;
            }
            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.VIN, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    // Only "1324" and "1391" are checked at the short index, even though "2400"
                    // and "2200" take the same RDI route.
                    if (result[SHORT_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }
                else
                {
                    if (result[LONG_RESPONSE_SID_POSITION] == response)
                    {
                        state = true;
                    }
                }

            }

            KlineRoutine.CheckForException(ResponseMessage);

            
            return state;
        }


        /// <summary>
        /// Converts one hex digit to its value. Characters up to '9' use char − '0', and others use
        /// char − 55, so 'A' to 'F' map to 10 to 15. Lowercase letters and other characters give
        /// values outside 0 to 15.
        /// </summary>
        byte ConvDSRCByte(char DSRCChar)
        {
            if (DSRCChar <= '9')
            {
                return (byte)(DSRCChar - '0');
            }  
            else 
            {
                return (byte)(DSRCChar - (char)('A' - 10));
            }
        }

        /// <summary>
        /// Expects 18 characters: ten decimal digits followed by eight hex digits. Shorter input is
        /// padded on the left with '0'. Only "SE5000_Connekt" (DSRC_SERIAL_NUM) and "1381_1C"
        /// (VU_DSRC_SERIAL_NUM) are sent. Any other tacho returns false before any write and before
        /// CheckForException.
        /// </summary>
        public bool FormatDsrcSerialNumber(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            //Pad out the input value to 18 values
            if (value.Length < 18)
            {
                value = value.PadLeft(18, '0');
            }

            //Separate out the first 10-digit decimal number and the last 8-digit hex number
            string first10digits = value.Substring(0, 10);
            // long.Parse throws FormatException if any of the first ten characters is not a digit.
            // Ten digits can reach 9999999999, which needs more than 32 bits, and only the low
            // four bytes are kept below.
            long DSRCdeceval = long.Parse(first10digits);

            txdata = new byte[8];

            //Format the data
            txdata[3] = (byte)(DSRCdeceval & 0xFF);
            // Bytes 0 to 3 hold the decimal part with the high byte first, so 1234567890
            // (0x499602D2) gives 49 96 02 D2.
            txdata[2] = (byte)((DSRCdeceval & 0xFF00) >> 8);
            txdata[1] = (byte)((DSRCdeceval & 0xFF0000) >> 16);
            txdata[0] = (byte)((DSRCdeceval & 0xFF000000) >> 24);
            // Each pair of hex characters at indexes 10 to 17 packs into one byte, high nibble
            // first, so "00001234" gives 00 00 12 34.
            txdata[4] = (byte)(ConvDSRCByte(value[10]) << 4);
            txdata[4] += ConvDSRCByte(value[11]);
            txdata[5] = (byte)(ConvDSRCByte(value[12]) << 4);
            txdata[5] += ConvDSRCByte(value[13]);
            txdata[6] = (byte)(ConvDSRCByte(value[14]) << 4);
            txdata[6] += ConvDSRCByte(value[15]);
            txdata[7] = (byte)(ConvDSRCByte(value[16]) << 4);
            txdata[7] += ConvDSRCByte(value[17]);

            //Send the message
            if (tacho == "SE5000_Connekt")
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.DSRC_SERIAL_NUM, txdata);
                result = ResponseMessage.receivedData;
                
            }
            else if (tacho == "1381_1C")
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.VU_DSRC_SERIAL_NUM, txdata);
                result = ResponseMessage.receivedData;
            }
            else
            {
                //Incorrect tacho type sent
                state = false;
                // Returns before CheckForException, so nothing about the reply is examined for
                // unsupported tachos.
                return state;
            }

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return state;
        }

        /// <summary>
        /// Sends pulses per revolution as two bytes with the high byte first, so 1000 becomes 03
        /// E8. "2400" and "2200" use the RDI PULSES_PER_REV write, "1381" and "1381_1C" the digital
        /// ENGINE_SPEED_RATIO write, and "SE5000" and "SE5000_Connekt" the digital PULSES_P_REV
        /// write. Any other string, including "1324" and "1391", returns false without a write.
        /// </summary>
        public bool FormatPpr(IInterfaceComms boardComms, UInt16 value, string tacho, byte response)
        {
            txdata = new byte[2];
            
            txdata[0] = (byte)((value & 0xFF00) >> 8);
            txdata[1] = (byte)((value & 0x00FF));

            if ((tacho == "2400") || (tacho == "2200"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.PULSES_PER_REV, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else if ((tacho == "1381") || (tacho == "1381_1C"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.ENGINE_SPEED_RATIO, txdata);
                result = ResponseMessage.receivedData;
            }
            else if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.PULSES_P_REV, txdata);
                result = ResponseMessage.receivedData;
            }
            else
            {
                //Incorrect tacho type sent
                state = false;
                return state;
            }

            state = false;
            //Check the result
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if (result[LONG_RESPONSE_SID_POSITION] == response)
                {
                    state = true;
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            
            return state;
        }

        /// <summary>
        /// The parameter order differs from the other methods: tacho comes before value, and the
        /// expected byte is passed as serviceIdentifier. The encoding depends on the tacho. "2400"
        /// and "2200" get BCD or ASCII, "SE5000" variants get ASCII, "1324", "1391", "1381",
        /// "1381_1C", "Efkon" and "Intellic_1C" get BCD, and "Smartach" gets
        /// getTimeDateFromDateString output. Every RDI write here passes false as the last
        /// argument.
        /// </summary>
        public bool FormatEcuInstallationDate(IInterfaceComms boardComms, string tacho, string tachoVersion, string value, byte serviceIdentifier, bool isDC)
        {
            // Remove the localisation separator.
            value = dc.RemoveLocalisationSeparator(value);

            // Variable for return value
            bool returnValue = false;

            // All three buffers are replaced by whatever dc returns, so their starting lengths do
            // not fix the payload size.
            byte[] time_data = new byte[8];

            byte[] ascii_data = new byte[6];
            byte[] bcd_data = new byte[3]; // BCD data only as 2011-03-29  (XXXX XXXX XXXX XXXX XXXX XXXX / YYYY YYYY YYYY YYYY YYYY YYYY : [XXXX...XXXX] Day, [YYY...Y] Hour)

            if ((tacho == "2400") || (tacho == "2200") || (tacho == "SE5000") || (tacho == "SE5000_Connekt"))
            {
                // Customer request.
                if ((tacho == "2400") || (tacho == "2200"))
                {
                    // CompareTo is a textual comparison, so a version of "3" counts as after "23"
                    // while "100" does not, and "23" itself takes the ASCII branch. BCD is used
                    // only when isDC is also true.
                    if (tachoVersion.CompareTo("23") == 1 & isDC == true)    // BCD format.
                    {
                        //Format the data
                        bcd_data = dc.getBCDFromDateString(value);

                        // Send the message
                        ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.INSTALLATION_DATE, bcd_data, false);
                    }                    
                    else    // ASCII format.
                    {
                        //Format the data
                        ascii_data = dc.getASCIIFromDateString(value);

                        // Send the message
                        ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.INSTALLATION_DATE, ascii_data, false);
                    }
                }               
                else
                {
                    // Format the data
                    ascii_data = dc.getASCIIFromDateString(value);

                    // Send the message
                    ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.ECU_INSTALLATION_DATE, ascii_data);
                }
            }
            else if ((tacho == "1324") || (tacho == "1391") || (tacho == "1381") || (tacho == "1381_1C") || (tacho == "Efkon") || (tacho == "Intellic_1C"))
            {
                // Analog
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    //Format the data
                    bcd_data = dc.getBCDFromDateString(value);

                    // Send the message
                    ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.INSTALLATION_DATE, bcd_data, false); // For Smartach, isDC parameter isn't used. Hard coded = false.
                }
                else
                {
                    //Format the data
                    bcd_data = dc.getBCDFromDateString(value);

                    // Digital
                    ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.ECU_INSTALLATION_DATE, bcd_data);
                }          
            }
            else if (tacho == "Smartach")
            {
                //Format the data
                time_data = dc.getTimeDateFromDateString(value);

                // Digital
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.ECU_INSTALLATION_DATE, time_data);
            }
            else
            {
                // Thrown before any write, so an unknown tacho string never reaches the board or
                // CheckForException. The tacho string is carried in SupportingData.
                throw new SyleliaCommunicationException(@"Tacho type incorrect",
                            EnumErrorCode.BASE_HARDWARE_INTERFACE_FAIL,
                            new SyleliaAppExtendedExceptionInfo()
                            {
                                SupportingData = @"TachoType = " + tacho
                            }); // Fail safe.
            }

            if (ResponseMessage.status)   
            {
                //Check the response is correct
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    // "1324" and "1391" replies are checked at index 3; every other accepted tacho
                    // is checked at index 4.
                    if (ResponseMessage.receivedData[SHORT_RESPONSE_SID_POSITION] == serviceIdentifier)    // Short header response.
                        returnValue = true;
                }
                else
                {
                    if (ResponseMessage.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)    // Long header response.
                        returnValue = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return returnValue;
        }

        /// <summary>
        /// Sends output-shaft pulses per revolution in two bytes. "1324" and "1391" get the low
        /// byte first, so 1000 (0x03E8) becomes E8 03, and other tachos get 03 E8. Only "2400",
        /// "2200", "1324" and "1391" are sent. Any other string throws
        /// SyleliaCommunicationException after the bytes have been built, without a write.
        /// </summary>
        public bool FormatPulsesPerRevOutputShaft(IInterfaceComms boardComms, string tacho, UInt16 value, byte serviceIdentifier)
        {
            bool returnValue = false;

            byte[] ppr_data = new byte[2];

            if ((tacho == "1324") || (tacho == "1391"))
            {
                //Format the data
                ppr_data[1] = (byte)((value & 0xFF00) >> 8);
                ppr_data[0] = (byte)((value & 0x00FF));
            }
            else
            {
                //Format the data
                ppr_data[0] = (byte)((value & 0xFF00) >> 8);
                ppr_data[1] = (byte)((value & 0x00FF));

            }

            // Only the RDI route exists here, with true as the last argument. Digital tacho types
            // are rejected by the exception below.
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324") || (tacho == "1391"))
            {
                // Analog
                //Send the message
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.PULSES_PER_REV_OUTPUTSHAFT, ppr_data, true);
            }
            else
            {
                throw new SyleliaCommunicationException(@"Tacho type incorrect",
                            EnumErrorCode.BASE_HARDWARE_INTERFACE_FAIL,
                            new SyleliaAppExtendedExceptionInfo()
                            {
                                SupportingData = @"TachoType = " + tacho
                            }); // Fail safe.
            }

            // The reply check matches FormatEcuInstallationDate: index 3 for the analogue types
            // and index 4 otherwise.
            if (ResponseMessage.status)
            {
                //Check the response is correct
                if ((tacho == "1324") || (tacho == "1391"))
                {
                    if (ResponseMessage.receivedData[SHORT_RESPONSE_SID_POSITION] == serviceIdentifier)
                    {
                        returnValue = true;
                    }
                }
                else
                {
                    if (ResponseMessage.receivedData[LONG_RESPONSE_SID_POSITION] == serviceIdentifier)
                    {
                        returnValue = true;
                    }
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);

            return returnValue;
        }
    }
}
