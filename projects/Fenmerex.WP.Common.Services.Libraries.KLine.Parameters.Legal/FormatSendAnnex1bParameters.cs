/*
 * Packs caller values into byte payloads and writes each one through
 * IKLineMessageRoutines.WriteData, with one public method per parameter identifier. Each method
 * fills txdata and then picks a WriteData overload by comparing the tacho string with literals
 * such as "2400", "2200" and "1324": either the overload that takes the tacho, a KlineRDITypes
 * identifier and a bool, or the overload that takes only a KlineDigitalRDITypes identifier. A call
 * reports success only when the reply status is true and one received byte, at index 3 or index 4
 * depending on the method and tacho, equals the caller's expected response byte. Date and time
 * texts are parsed digit by digit after RemoveLocalisationSeparator strips localisation
 * separators. Where a write is made, CheckForException receives the reply before the method
 * returns. The fields txdata, result, ResponseMessage and state are shared by all methods and
 * overwritten on every call.
 */
using System;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Legal;
using Fenmerex.WP.Common.Services.Libraries.KLine.Messaging;
using KlineContract = Fenmerex.WP.Common.Services.Contracts.KLine;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.Services.Libraries.DateTimeConversion;


namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Legal
{
    public class FormatSendAnnex1bParameters : IFormatSendAnnex1bParameters
    {
        /// <summary>
        /// Every write in the class goes through this one routine object; CheckForException on it
        /// is also called after each write.
        /// </summary>
        IKLineMessageRoutines KlineRoutine = new KLineMessageRoutines();
        /// <summary>
        /// Each method resets this to false before it tests the reply, so the value returned never
        /// comes from an earlier call.
        /// </summary>
        bool                    state = false;
        /// <summary>
        /// Shared converter used by LocaliseTimeDate and FormatNextCalDate to strip localisation
        /// separators before the digits are read.
        /// </summary>
        DateTimeConversion.DateTimeConversion dc = new DateTimeConversion.DateTimeConversion();

        /// <summary>
        /// Per-call scratch state: txdata holds the outgoing payload, and ResponseMessage with its
        /// receivedData (copied to result) holds the reply. Calls on one instance share these
        /// fields, so after a call they describe only that call.
        /// </summary>
        private KlineHeader.responseMesssage ResponseMessage;
        /// <summary>
        /// Payload lengths differ per parameter: 1, 2, 3, 4, 8, 14, 15 or 17 bytes, depending on
        /// method and tacho.
        /// </summary>
        private byte[] txdata;
        private byte[] result;

        /// <summary>
        /// Sends value big-endian in two bytes, e.g. 8000 (0x1F40) becomes 1F 40. "2400" and "2200"
        /// use the tacho-keyed KWP_CPS_k write. Any other tacho string, "1324" included, uses
        /// KWP_DTCO_k. Every branch compares reply byte 4.
        /// </summary>
        public bool FormatKfactor(IInterfaceComms boardComms, ushort value, string tacho, byte response)
        {
            txdata      = new byte[2];
            txdata[0]   = (byte)((value & 0xff00) >> 8);
            txdata[1]   = (byte)(value & 0xff);

            if ((tacho == "2400") || (tacho == "2200"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_k, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                // The digital overload takes no tacho string, so every tacho outside the two
                // literals above ends up at the same identifier.
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_k, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            if (ResponseMessage.status == true)
            {
                // Reading index 4 requires receivedData to hold at least five bytes whenever
                // status is true.
                if ( result[ 4 ] == response )
                {
                    state = true;
                }
            }
            // This runs after state is settled, whatever the outcome; the bool is returned only if
            // the call returns normally.
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
       }

        /// <summary>
        /// For "2400" and "2200" this uses the same big-endian two-byte payload as the K factor.
        /// "1324" sends four little-endian bytes through the tacho-keyed overload and reads reply
        /// byte 3. All other tachos use KWP_DTCO_w and byte 4.
        /// </summary>
        public bool FormatWfactor(IInterfaceComms boardComms, ushort value, string tacho, byte response)
        {
            txdata      = new byte[2];
            txdata[0]   = (byte)((value & 0xff00) >> 8);
            txdata[1]   = (byte)(value & 0xff);

            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324"))
            {
                if ((tacho == "2400") || (tacho == "2200"))
                {
                    ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_w, txdata, true);
                    result = ResponseMessage.receivedData;
                }
                else
                {
                    // Here the ushort is widened to four little-endian bytes. Because value cannot
                    // exceed 0xFFFF, bytes 2 and 3 are always zero, e.g. 8000 gives 40 1F 00 00.
                    txdata = new byte[4];
                    txdata[0] = (byte)((value & 0x000000ff) >> 0);
                    txdata[1] = (byte)((value & 0x0000ff00) >> 8);
                    txdata[2] = (byte)((value & 0x00ff0000) >> 16);
                    txdata[3] = (byte)((value & 0xff000000) >> 24);
                    ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_w, txdata, true);

                    result = ResponseMessage.receivedData;
                }
            }


            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_w, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            if (ResponseMessage.status == true)
            {
                // Replies for "1324" carry the compared byte one position earlier than for the
                // other tachos.
                if (tacho == "1324")
                {
                    if ( result[ 3 ] == response )
                    {
                        state = true;
                    }
                }
                else
                {
                    if ( result[ 4 ] == response )
                    {
                        state = true;
                    }
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// The value is multiplied by 20 in uint arithmetic, so inputs above 214748364 overflow 32
        /// bits. For example, 1000 becomes 20000 (0x00004E20), which "1324" sends little-endian as
        /// 20 4E 00 00 and the others send big-endian as 00 00 4E 20.
        /// </summary>
        public bool FormatOdometer(IInterfaceComms boardComms, uint value, string tacho, byte response)
        {
            uint inputval = value * 20;

            this.txdata = new byte[4];

            if (tacho == "1324")
            {
                txdata[0] = (byte)((inputval & 0x000000ff) >> 0);
                txdata[1] = (byte)((inputval & 0x0000ff00) >> 8);
                txdata[2] = (byte)((inputval & 0x00ff0000) >> 16);
                txdata[3] = (byte)((inputval & 0xff000000) >> 24);
            }
            else
            {
                txdata[0] = (byte)((inputval & 0xff000000) >> 24);
                txdata[1] = (byte)((inputval & 0x00ff0000) >> 16);
                txdata[2] = (byte)((inputval & 0x0000ff00) >> 8);
                txdata[3] = (byte)((inputval & 0x000000ff) >> 0);
            }
            // Unlike the K factor, "1324" joins "2400" and "2200" on the tacho-keyed overload
            // here.
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_Odometer, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_Odometer, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            if (ResponseMessage.status == true)
            {
                if (tacho == "1324")
                {
                    if ( result[ 3 ] == response )
                    {
                        state = true;
                    }
                }
                else
                {
                    if ( result[ 4 ] == response )
                    {
                        state = true;
                    }
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Parses space-separated fields: the first, held in date, carries hours and minutes; the
        /// second, held in timestring, carries day.month.year; for tachos other than "1324" a third
        /// field carries an hour:minute offset, e.g. "14:05 23.6.2024 2:30". "1324" receives a
        /// four-byte little-endian second count. The other tachos receive eight bytes of separate
        /// fields.
        /// </summary>
        public bool FormatTimeDate(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            Trace.WriteLine("FormatTimeDate - before localise: " + value);
            string localised_value = LocaliseTimeDate(value);
            Trace.WriteLine("FormatTimeDate - after localise: " + localised_value);

            int hoursindex;
            string timestring;


            // Without a space IndexOf gives -1 and Substring(0, -1) throws, so the input needs at
            // least one space.
            int index = localised_value.IndexOf(" ");
            string date = localised_value.Substring(0, index);
            localised_value = localised_value.Remove(0, index + 1);

            // The hour/minute separator may be '.' or ':'; a '.' is chosen whenever one is
            // present.
            if (date.IndexOf(".") == -1)
            {
                hoursindex = date.IndexOf(':');
            }
            else
            {
                hoursindex = date.IndexOf('.');
            }

            // When a third field exists, it is left in localised_value for the offset parsing in
            // the eight-byte branch.
            index = localised_value.IndexOf(" ");
            if (index == -1)
            {
                timestring = localised_value;
            }
            else
            {
                timestring = localised_value.Substring(0, index);
                localised_value = localised_value.Remove(0, index + 1);
            }

            if ((tacho == "1324"))
            {
                DateTimeConversion.DateTimeConversion dt = new DateTimeConversion.DateTimeConversion();
                // Seconds are fixed at zero because the text carries only hours and minutes.
                DateTimeConversion.DateTimeConversion.TimeStruct time_date_struct = new DateTimeConversion.DateTimeConversion.TimeStruct();
                time_date_struct.seconds = 0;

                // hoursindex 1 means a single hour digit, e.g. "9:05"; otherwise the first two
                // characters are the hour.
                if (hoursindex == 1)
                {
                    time_date_struct.hours = (byte)(date[0] - '0');
                }
                else
                {
                    time_date_struct.hours = (byte)((date[0] - '0') * 10 + (date[1] - '0'));
                }

                // The count of characters after the separator picks one or two minute digits.
                // Digits become numbers by subtracting '0' without checks, so "9:05" gives minutes
                // 0*10+5 = 5.
                if ((date.Length - (hoursindex + 1)) == 1)
                {
                    time_date_struct.minutes = (byte)(date[hoursindex + 1] - '0');
                }
                else
                {
                    time_date_struct.minutes = (byte)((date[hoursindex + 1] - '0') * 10 + (date[hoursindex + 2] - '0'));
                }

                // Both dots are removed so the digits run together. dotindex1 then marks the first
                // month digit and dotindex2 the first year digit. For example, "23.6.2024" gives
                // dotindex1 2, dotindex2 3 and the text "2362024".
                int dotindex1 = timestring.IndexOf(".");
                timestring = timestring.Remove(dotindex1, 1);
                int dotindex2 = timestring.IndexOf(".");
                timestring = timestring.Remove(dotindex2, 1);

                // A first dot at index 1 means a one-digit day; otherwise the two characters
                // before dotindex1 form it.
                if (dotindex1 == 1)
                {
                    time_date_struct.days = (byte)(timestring[dotindex1 - 1] - '0');
                }
                else
                {
                    time_date_struct.days = (byte)((timestring[dotindex1 - 2] - '0') * 10 + (timestring[dotindex1 - 1] - '0'));
                }

                // The two indices are taken after the first dot is gone, so a gap of 1 means a
                // one-digit month, as with "6" in "23.6.2024".
                if ((dotindex2 - dotindex1) == 1)
                {
                    time_date_struct.months = (byte)(timestring[dotindex1] - '0');
                }
                else
                {
                    time_date_struct.months = (byte)((timestring[dotindex1] - '0') * 10 + (timestring[dotindex1 + 1] - '0'));
                }

                // The year must be four digits starting at dotindex2; a shorter year indexes past
                // the end of the string and throws.
                int year        = (Convert.ToInt16((timestring[dotindex2] - '0') * 1000) + (timestring[dotindex2 + 1] - '0') * 100 + (timestring[dotindex2 + 2] - '0') * 10 + (timestring[dotindex2 + 3] - '0'));
                time_date_struct.years = (ushort)year;

                // SecondsFromDate does the conversion; only the low 32 bits of its ulong result
                // are sent, least significant byte first.
                ulong seconds = dt.SecondsFromDate(time_date_struct);

                txdata = new byte[4];
                txdata[0] = (byte)((seconds & 0x000000FF) >> 0);
                txdata[1] = (byte)((seconds & 0x0000FF00) >> 8);
                txdata[2] = (byte)((seconds & 0x00FF0000) >> 16);
                txdata[3] = (byte)((seconds & 0xFF000000) >> 24);
            }
            else
            {

                // Layout built below: byte 0 zero, 1 minutes, 2 hours, 3 month, 4 day times 4, 5
                // year minus 1985, 7 and 6 the offset hours and minutes, each starting from 0x7D.
                txdata = new byte[8];
                txdata[0] = 0;

                if (hoursindex == 1)
                {
                    txdata[2] = (byte)(date[0] - '0');
                }
                else
                {
                    txdata[2] = (byte)((date[0] - '0') * 10 + (date[1] - '0'));
                }

                if ((date.Length - (hoursindex + 1)) == 1)
                {
                    txdata[1] = (byte)(date[hoursindex + 1] - '0');
                }
                else
                {
                    txdata[1] = (byte)((date[hoursindex + 1] - '0') * 10 + (date[hoursindex + 2] - '0'));
                }


                int dotindex1 = timestring.IndexOf(".");
                timestring = timestring.Remove(dotindex1, 1);
                int dotindex2 = timestring.IndexOf(".");
                timestring = timestring.Remove(dotindex2, 1);

                if (dotindex1 == 1)
                {
                    // The day is scaled by 4, e.g. day 23 is sent as 92.
                    txdata[4] = (byte)((timestring[dotindex1 - 1] - '0') * 4);
                }
                else
                {
                    txdata[4] = (byte)(((timestring[dotindex1 - 2] - '0') * 10 + (timestring[dotindex1 - 1] - '0')) * 4);
                }

                if ((dotindex2 - dotindex1) == 1)
                {
                    txdata[3] = (byte)(timestring[dotindex1] - '0');
                }
                else
                {
                    txdata[3] = (byte)((timestring[dotindex1] - '0') * 10 + (timestring[dotindex1 + 1] - '0'));
                }

                int year        = (Convert.ToInt16((timestring[dotindex2] - '0') * 1000) + (timestring[dotindex2 + 1] - '0') * 100 + (timestring[dotindex2 + 2] - '0') * 10 + (timestring[dotindex2 + 3] - '0'));
                // For example, 2024 is sent as 39; only years 1985 to 2240 give a result within 0
                // to 255.
                txdata[5] = (byte)(year - 1985);

                // A leading '-' on the offset field is recorded here and stripped before the hour
                // digits are read, e.g. "-1:45".
                bool localminus = (localised_value[0] == '-');

                // The hour byte starts at 0x7D (125) and the hour count is added, or subtracted
                // when negative. For example, "2:30" gives 127 and "-1:45" gives 124.
                txdata[7] = 0x7D;

                if (localminus)
                {
                    localised_value = localised_value.Remove(0, 1);
                }
                if (localised_value.IndexOf(".") == -1)
                {
                    hoursindex = localised_value.IndexOf(':');
                }
                else
                {
                    hoursindex = localised_value.IndexOf('.');
                }


                if (hoursindex == 1)
                {
                    if (localminus)
                    {
                        txdata[7] -= (byte)((localised_value[0] - '0'));
                    }
                    else
                    {
                        txdata[7] += (byte)((localised_value[0] - '0'));
                    }

                }
                else
                {
                    if (localminus)
                    {
                        txdata[7] -= (byte)((localised_value[0] - '0') * 10 + (localised_value[1] - '0'));
                    }
                    else
                    {
                        txdata[7] += (byte)((localised_value[0] - '0') * 10 + (localised_value[1] - '0'));
                    }

                }

                // A '-' directly after the separator makes only the minutes negative, e.g. "2:-30"
                // gives 125-30 = 95. The OR below also makes a negative hour negate the minutes,
                // so "-1:45" gives 125-45 = 80.
                bool localminus2 = (localised_value[hoursindex + 1] == '-');

                txdata[6] = 0x7D;

                if (localminus2)
                {
                    localised_value = localised_value.Remove(0, hoursindex + 2);
                }
                else
                {
                    localised_value = localised_value.Remove(0, hoursindex + 1);
                }

                localminus2 |= localminus;

                // A single remaining character is one minute digit; otherwise the first two
                // characters are used and any later ones are ignored.
                if (localised_value.Length == 1)
                {
                    if (localminus2)
                    {
                        txdata[6] -= (byte)((localised_value[0] - '0'));
                    }
                    else
                    {
                        txdata[6] += (byte)((localised_value[0] - '0'));
                    }

                }
                else
                {
                    if (localminus2)
                    {
                        txdata[6] -= (byte)((localised_value[0] - '0') * 10 + (localised_value[1] - '0'));
                    }
                    else
                    {
                        txdata[6] += (byte)((localised_value[0] - '0') * 10 + (localised_value[1] - '0'));
                    }

                }
            }
            // The overload is chosen after the payload is built. "1324" sends the four-byte second
            // count through the tacho-keyed write, as do "2400" and "2200" with the eight-byte
            // layout. All other tachos send the eight-byte layout through KWP_DTCO_TimeDate.
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_TimeDate, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_TimeDate, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            if (ResponseMessage.status == true)
            {
                if (tacho == "1324")
                {
                    if ( result[ 3 ] == response )
                    {
                        state = true;
                    }
                }
                else
                {
                    if ( result[ 4 ] == response )
                    {
                        state = true;
                    }
                }

            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Delegates to the shared dc converter. FormatTimeDate calls this on the whole input
        /// before splitting, while FormatNextCalDate calls dc directly.
        /// </summary>
        internal string LocaliseTimeDate(string timeDate)
        {
            return dc.RemoveLocalisationSeparator(timeDate);
        }

        /// <summary>
        /// Only "1324" writes anything. The third space-separated field becomes a signed second
        /// count, e.g. "-1:45" gives -(3600 + 45*60) = -6300, sent as little-endian
        /// two's-complement bytes 64 E7 FF FF. Unlike FormatTimeDate, the text is not passed
        /// through LocaliseTimeDate first. Other tachos set state to false.
        /// </summary>
        public bool FormatTimeOffset(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            bool minus;
            int hoursindex;
            int timevalue;

            if (tacho == "1324")
            {
                string timeoffset = value;
                // The first two fields are skipped by removing each one up to and including its
                // space. If a space is missing, IndexOf gives -1 and Remove(0, 0) leaves the text
                // unchanged.
                int index = timeoffset.IndexOf(" ");
                timeoffset = timeoffset.Remove(0, index + 1);
                index = timeoffset.IndexOf(" ");
                timeoffset = timeoffset.Remove(0, index + 1);

                minus = (timeoffset[0] == '-');
                timevalue = 0;

                if (minus)
                {
                    timeoffset = timeoffset.Remove(0, 1);
                }

                if (timeoffset.IndexOf(".") == -1)
                {
                    hoursindex = timeoffset.IndexOf(':');
                }
                else
                {
                    hoursindex = timeoffset.IndexOf('.');
                }


                if (hoursindex == 1)
                {
                    if (minus)
                    {
                        timevalue -= ((timeoffset[0] - '0') * 3600);
                    }
                    else
                    {
                        timevalue += ((timeoffset[0] - '0') * 3600);
                    }

                }
                else
                {
                    if (minus)
                    {
                        timevalue -= (((timeoffset[0] - '0') * 10 + (timeoffset[1] - '0')) * 3600);
                    }
                    else
                    {
                        timevalue += (((timeoffset[0] - '0') * 10 + (timeoffset[1] - '0')) * 3600);
                    }

                }

                // As in FormatTimeDate, a '-' after the separator negates only the minutes, and a
                // negative hour part negates the minutes as well.
                bool minus2 = (timeoffset[hoursindex + 1] == '-');

                if (minus2)
                {
                    timeoffset = timeoffset.Remove(0, hoursindex + 2);
                }
                else
                {
                    timeoffset = timeoffset.Remove(0, hoursindex + 1);
                }

                minus2 |= minus;

                if (timeoffset.Length == 1)
                {
                    if (minus2)
                    {
                        timevalue -= ((timeoffset[0] - '0') * 60);
                    }
                    else
                    {
                        timevalue += ((timeoffset[0] - '0') * 60);
                    }

                }
                else
                {
                    if (minus2)
                    {
                        timevalue -= (((timeoffset[0] - '0') * 10 + (timeoffset[1] - '0')) * 60);
                    }
                    else
                    {
                        timevalue += (((timeoffset[0] - '0') * 10 + (timeoffset[1] - '0')) * 60);
                    }

                }

                // Shifting the int keeps its sign bits, so a negative offset puts FF in the high
                // bytes.
                txdata = new byte[4];
                txdata[0] = (byte)timevalue;
                txdata[1] = (byte)(timevalue >> 8);
                txdata[2] = (byte)(timevalue >> 16);
                txdata[3] = (byte)(timevalue >> 24);

                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_TimeOffset, txdata, true);
                result = ResponseMessage.receivedData;

                state = false;
                if (ResponseMessage.status == true)
                {
                    if (result[3] == response)
                    {
                        state = true;
                    }
                }
            }
            else
            {
                state = false;
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// "1324" sends value unchanged, little-endian. Other tachos first multiply by 8, keep the
        /// low 16 bits (so inputs above 8191 wrap), and send big-endian. For example, 1000 gives E8
        /// 03 for "1324" and 1F 40 (8000) otherwise.
        /// </summary>
        public bool FormatLFactor(IInterfaceComms boardComms, ushort value, string tacho, byte response)
        {
            txdata = new byte[2];

            if(tacho == "1324")
            {
                txdata[0] = (byte)((value & 0x00ff) >> 0);
                txdata[1] = (byte)((value & 0xff00) >> 8);
            }
            else
            {
                // The multiplication happens in int and the ushort cast keeps only the low 16
                // bits, e.g. 8192 becomes 0.
                value = (ushort)(value * 8);
                txdata[0] = (byte)((value & 0xff00) >> 8);
                txdata[1] = (byte)((value & 0x00ff) >> 0);
            }
            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_DistanceUnit, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_DistanceUnit, txdata);
                result = ResponseMessage.receivedData;
            }

            state = false;
            if (ResponseMessage.status == true)
            {
                if (tacho == "1324")
                {
                    if (result[3] == response)
                    {
                        state = true;
                    }
                }
                else
                {
                    if (result[4] == response)
                    {
                        state = true;
                    }
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Pads to 15 characters with spaces and sends the first 15, one byte each. Longer text is
        /// cut to 15, and each char keeps only its low eight bits. There is no tacho branch: this
        /// always uses KWP_DTCO_TyreSize and reply byte 4.
        /// </summary>
        public bool FormatTyreSize(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            if (value.Length < 15)
            {
                value = value.PadRight(15, ' ');
            }

            txdata = new byte[15];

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


            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_TyreSize, txdata);
            result = ResponseMessage.receivedData;

            state = false;
            if (ResponseMessage.status == true)
            {
                if (result[4] == response)
                {
                    state = true;
                }
            }

            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Expects day.month.year after separator removal and sends three bytes: month, day times
        /// 4, and year minus 1985. For example, "5.11.2026" becomes 11, 20, 41. The tacho argument
        /// is not consulted.
        /// </summary>
        public bool FormatNextCalDate(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            int year;

            value = dc.RemoveLocalisationSeparator(value);
            // A missing dot makes IndexOf return -1, and Remove(-1, 1) then throws.
            int dotindex1 = value.IndexOf(".");
            value = value.Remove(dotindex1, 1);
            int dotindex2 = value.IndexOf(".");
            value = value.Remove(dotindex2, 1);

            txdata = new byte[3];

            if (dotindex1 == 1)
            {
                txdata[1] = (byte)((value[dotindex1 - 1] - '0') * 4);
            }
            else
            {
                txdata[1] = (byte)(((value[dotindex1 - 2] - '0') * 10 + (value[dotindex1 - 1] - '0')) * 4);
            }

            // The gap is measured after the first dot is removed, so 2 means a two-digit month, as
            // with "11" in "5.11.2026".
            if ((dotindex2 - dotindex1) == 1)
            {
                txdata[0] = (byte)(value[dotindex1] - '0');
            }
            else
            {
                txdata[0] = (byte)((value[dotindex1] - '0') * 10 + (value[dotindex1 + 1] - '0'));
            }

            year = (Convert.ToInt16((value[dotindex2] - '0') * 1000) + (value[dotindex2 + 1] - '0') * 100 + (value[dotindex2 + 2] - '0') * 10 + (value[dotindex2 + 3] - '0'));
            txdata[2] = (byte)(year - 1985);

            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_NextCalibrationDate, txdata);
            result = ResponseMessage.receivedData;

            state = false;
            if (ResponseMessage.status == true)
            {
                if (result[4] == response)
                {
                    state = true;
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Pads to three characters with spaces and sends exactly three bytes, truncating longer
        /// text; the tacho argument is not consulted.
        /// </summary>
        public bool FormatVehRegNation(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            if (value.Length < 3)
            {
                value = value.PadRight(3, ' ');
            }

            txdata = new byte[3];

            txdata[0] = (byte)value[0];
            txdata[1] = (byte)value[1];
            txdata[2] = (byte)value[2];

            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_VehicleRegNation, txdata);
            result = ResponseMessage.receivedData;

            state = false;
            if (ResponseMessage.status == true)
            {
                if (result[4] == response)
                {
                    state = true;
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Pads to 14 characters, then sends the byte 0x01 followed by the first 13 characters, so
        /// the payload stays at 14 bytes.
        /// </summary>
        public bool FormatVrn(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            if (value.Length < 14)
            {
                value = value.PadRight(14, ' ');
            }

            txdata = new byte[14];

            txdata[0] = 0x01;
            txdata[1] = (byte)value[0];
            txdata[2] = (byte)value[1];
            txdata[3] = (byte)value[2];
            txdata[4] = (byte)value[3];
            txdata[5] = (byte)value[4];
            txdata[6] = (byte)value[5];
            txdata[7] = (byte)value[6];
            txdata[8] = (byte)value[7];
            txdata[9] = (byte)value[8];
            txdata[10] = (byte)value[9];
            txdata[11] = (byte)value[10];
            txdata[12] = (byte)value[11];
            txdata[13] = (byte)value[12];

            ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_VRN, txdata);
            result = ResponseMessage.receivedData;

            state = false;
            if (ResponseMessage.status == true)
            {
                if (result[4] == response)
                {
                    state = true;
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// "2400" and "2200" send only the low byte; other tachos, "1324" included, send two bytes
        /// low byte first. For example, 300 (0x012C) gives 2C or 2C 01. Both paths compare reply
        /// byte 4.
        /// </summary>
        public bool FormatSpeedAuthorised(IInterfaceComms boardComms, ushort value, string tacho, byte response)
        {
            if ((tacho == "2400") || (tacho == "2200"))
            {
                txdata = new byte[1];

                //SpeedAuthorized is single byte for CPS
                txdata[0] = (byte)(value & 0x00ff);
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_SpeedAuthorized, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                txdata = new byte[2];

                txdata[0] = (byte)(value & 0x00ff);
                txdata[1] = (byte)((value & 0xff00) >> 8);
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_SpeedAuthorized, txdata);
                result = ResponseMessage.receivedData;
            }
            state = false;
            if (ResponseMessage.status == true)
            {
                if (result[4] == response)
                {
                    state = true;
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Pads to 17 characters with spaces and sends exactly 17. The tacho-keyed write gets false
        /// as its last argument here, whereas every other tacho-keyed write in this class passes
        /// true.
        /// </summary>
        public bool FormatVin(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            if (value.Length < 17)
            {
                value = value.PadRight(17, ' ');
            }

            txdata = new byte[17];

            txdata[0]   = (byte)value[0];
            txdata[1]   = (byte)value[1];
            txdata[2]   = (byte)value[2];
            txdata[3]   = (byte)value[3];
            txdata[4]   = (byte)value[4];
            txdata[5]   = (byte)value[5];
            txdata[6]   = (byte)value[6];
            txdata[7]   = (byte)value[7];
            txdata[8]   = (byte)value[8];
            txdata[9]   = (byte)value[9];
            txdata[10]  = (byte)value[10];
            txdata[11]  = (byte)value[11];
            txdata[12]  = (byte)value[12];
            txdata[13]  = (byte)value[13];
            txdata[14]  = (byte)value[14];
            txdata[15]  = (byte)value[15];
            txdata[16]  = (byte)value[16];

            if ((tacho == "2400") || (tacho == "2200") || (tacho == "1324"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_Vin, txdata, false);
                result = ResponseMessage.receivedData;
            }
            else
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_DTCO_Vin, txdata);
                result = ResponseMessage.receivedData;
            }
            state = false;
            if (ResponseMessage.status == true)
            {
                if (tacho == "1324")
                {
                    if (result[3] == response)
                    {
                        state = true;
                    }
                }
                else
                {
                    if (result[4] == response)
                    {
                        state = true;
                    }
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Left-pads with zeros to 18 characters; longer text is not trimmed, and only its first 18
        /// characters are read. The first ten digits are parsed as an int and sent big-endian in
        /// bytes 0 to 3. Only "SE5000_Connekt" and "1381_1C" send; any other tacho returns false at
        /// once, without a write or CheckForException.
        /// </summary>
        public bool FormatDsrcSerialNumber(IInterfaceComms boardComms, string value, string tacho, byte response)
        {
            if (value.Length < 18)
            {
                value = value.PadLeft(18, '0');
            }

            string conversiontosecs = value.Substring(0, 10);
            // int.Parse throws when these ten characters are not all digits or their value exceeds
            // 2147483647.
            int inputvalue = int.Parse(conversiontosecs);

            txdata = new byte[8];

            txdata[3] = (byte)((inputvalue & 0x000000ff) >> 0);
            txdata[2] = (byte)((inputvalue & 0x0000ff00) >> 8);
            txdata[1] = (byte)((inputvalue & 0x00ff0000) >> 16);
            txdata[0] = (byte)((inputvalue & 0xff000000L) >> 24);

            // In bytes 4 to 6 each pair of digits shares one byte, with the first digit in the
            // high nibble, e.g. "42" gives 0x42.
            txdata[4] = (byte)((value[10] - '0') << 4);
            txdata[4] += (byte)(value[11] - '0');
            txdata[5] = (byte)((value[12] - '0') << 4);
            txdata[5] += (byte)(value[13] - '0');
            txdata[6] = (byte)((value[14] - '0') << 4);
            txdata[6] += (byte)(value[15] - '0');
            txdata[7] = (byte)((value[16] - '7') << 4);
            txdata[7] += (byte)(value[17] - '0');

            if (tacho == "SE5000_Connekt")
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_SE5000_SerialConnekt, txdata);
                result = ResponseMessage.receivedData;
            }
            else
            {
                if (tacho == "1381_1C")
                {
                    ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_SE1381_SerialNumber, txdata);
                    result = ResponseMessage.receivedData;
                }
                else
                {
                    return false;
                }
            }
            state = false;
            if (ResponseMessage.status == true)
            {
                if (result[4] == response)
                {
                    state = true;
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }

        /// <summary>
        /// Sends value big-endian in two bytes. "2400" and "2200" use the tacho-keyed sensor pulse
        /// write. "1381" and "1381_1C" use KWP_SE1381_PulseFactor, and "SE5000" and
        /// "SE5000_Connekt" use KWP_SE5000_PulseFactor. Any other string, "1324" included, returns
        /// false without sending.
        /// </summary>
        public bool FormatPpr(IInterfaceComms boardComms, ushort value, string tacho, byte response)
        {
            txdata = new byte[2];

            txdata[0] = (byte)((value & 0xff00) >> 8);
            txdata[1] = (byte)((value & 0x00ff) >> 0);

            if ((tacho == "2400") || (tacho == "2200"))
            {
                ResponseMessage = KlineRoutine.WriteData(boardComms, tacho, KlineMessage.KlineRDITypes.KWP_CPS_SensorPulseFactor, txdata, true);
                result = ResponseMessage.receivedData;
            }
            else
            {
                if ((tacho == "1381") || (tacho == "1381_1C"))
                {
                    ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_SE1381_PulseFactor, txdata);
                    result = ResponseMessage.receivedData;
                }
                else
                if ((tacho == "SE5000") || (tacho == "SE5000_Connekt"))
                {
                    ResponseMessage = KlineRoutine.WriteData(boardComms, KlineMessage.KlineDigitalRDITypes.KWP_SE5000_PulseFactor, txdata);
                    result = ResponseMessage.receivedData;
                }
                else
                {
                    return false;
                }
            }

            state = false;
            if (ResponseMessage.status == true)
            {
                if (result[4] == response)
                {
                    state = true;
                }
            }
            KlineRoutine.CheckForException(ResponseMessage);
            return state;
        }
    }
}
