/*
 * Reads and writes a unit's stored calibration parameters over the interface board link and
 * presents each one as a ReadModify entry. GetAllReadModifyParameters requests the parameter
 * block, keeps the raw reply in _originalData and decodes each field from fixed byte offsets; most
 * fields are pairs of ASCII hex digits read by knzByte. SaveAllReadModifyParameters needs that
 * buffer to exist first. It patches the edited values back into the same buffer with byteKnz and
 * kcodeKnz, then asks the unit for its current block. It sends the first MAX_WRITE_BYTES bytes
 * only if the bytes from offset 240 onward still match.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.Services.Libraries.IFBoardComms;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.SyleliaExceptions;
using Fenmerex.WP.Resources.Properties;
using ValueListItem = Fenmerex.WP.Common.XCut.DTO.ReadModify.ValueListItem;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// Every exchange goes through the base class's InterfaceComms as a MsgFactoryreset message
    /// whose first payload byte picks the operation: 1 reads the block, 2 fetches it again for
    /// comparison, and 3 writes it.
    /// </summary>
    public class ReadModifyK1319DataProvider : ReadModifyBaseDataProvider
    {
        #region Constants

        /// <summary>
        /// Number of leading bytes of _originalData sent on a write. The send buffer is one byte
        /// longer to carry the operation byte 3, and bytes at this offset and beyond are never
        /// sent.
        /// </summary>
        private const int MAX_WRITE_BYTES = 188;

        #endregion

        #region Fields

        /// <summary>
        /// Raw reply from the last read. It stays null until GetAllReadModifyParameters succeeds,
        /// and saving edits it in place, so a later save starts from the bytes already patched.
        /// </summary>
        private byte[] _originalData;

        /// <summary>
        /// Byte 51 of the block holds ASCII '1' for miles per hour and '0' for km/h; these digits
        /// are the Value written back on save. getSpeedUnits hands this same list instance to every
        /// SpeedUnits entry it builds.
        /// </summary>
        private readonly List<ValueListItem> _speedUnitList = new List<ValueListItem>
                                                              {
                                                                  new ValueListItem(WPResources.Mph, true, (byte) '1'),
                                                                  new ValueListItem(
                                                                      string.Format(WPResources.KmPerH, ""), true, (byte) '0')
                                                              };

        /// <summary>
        /// Byte 47 holds ASCII '1' for the fast setting and '0' for normal, and is matched the same
        /// way as the speed units.
        /// </summary>
        private readonly List<ValueListItem> _clockSpeedList = new List<ValueListItem>
                                                               {
                                                                   new ValueListItem(WPResources.Normal, true, (byte) '0'),
                                                                   new ValueListItem(WPResources.WPFast, true, (byte) '1')
                                                               };

        #endregion

        #region Public Constructors

        public ReadModifyK1319DataProvider(ITachoType tachoType, IInterfaceComms interfaceComms)
            : base(interfaceComms, tachoType)
        {
            CommsState = new ReadModifyComms();
        }

        #endregion

        #region Private properties

        /// <summary>
        /// Taken from the current thread's culture at each use. The odometer text built on read and
        /// the text parsed on save use the same separator only if the culture stays the same
        /// between them.
        /// </summary>
        private string DecimalDelimiter
        {
            get { return Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator; }
        }

        #endregion

        #region Public methods

        /// <summary>
        /// Sends the read request, then decodes eight parameters in a fixed order, each from fixed
        /// offsets of the same buffer. On a timeout or a communication-error reply it throws
        /// SyleliaCommunicationException and leaves _originalData as it was.
        /// </summary>
        public override List<ReadModify> GetAllReadModifyParameters()
        {
            var output = new List<ReadModify>();

            // Request the data
            var sendData = new byte[1];
            sendData[0] = 1;
            // The received type is cleared before and after sending, so only a reply that arrives
            // after this request can satisfy WaitForResponse and the check below.
            InterfaceComms.ReceivedMessageType = MessageTypes.MsgUnspec;
            InterfaceComms.Wait(50);
            // Payload byte 1 asks the unit to return its parameter block.
            InterfaceComms.SendMessage(MessageTypes.MsgFactoryreset, 1, sendData);
            InterfaceComms.ReceivedMessageType = MessageTypes.MsgUnspec;
            InterfaceComms.WaitForResponse(MessageTypes.MsgFactoryreset, 8000, null);

            if (InterfaceComms.TimeoutState || InterfaceComms.ReceivedMessageType == MessageTypes.MsgComerror)
            {
                throw new SyleliaCommunicationException("K1319 Parameters not read",
                                                    EnumErrorCode.ErrorFghCommunicationError);
            }

            // The buffer is kept for saving, and every getter below indexes straight into it.
            _originalData = InterfaceComms.ReceivedData;

            ReadModify modifiableData;

            modifiableData = getKFactor(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            modifiableData = getOdometer(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            modifiableData = getOverspeed(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            modifiableData = getSpeedUnits(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            modifiableData = getCalibIdent(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            modifiableData = getCalibrationDate(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            modifiableData = getInstallDate(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            modifiableData = getClockSpeed(_originalData);

            if (modifiableData != null)
            {
                output.Add(modifiableData);
            }

            return output;
        }

        /// <summary>
        /// Nothing is held open by this provider, so the state passes through unchanged.
        /// </summary>
        public override IReadModifyComms StopCommsResources(IReadModifyComms commsState)
        {
            return commsState;
        }

        #endregion

        #region Parameter Save Methods
        /// <summary>
        /// With a null or empty list, or no earlier read, it returns false without any
        /// communication. For analogue units that aren't radio-style it patches every field into
        /// _originalData, re-reads the block and writes only if the tail still matches. Any other
        /// tacho type throws SyleliaException. A failed comparison leaves the result false, and
        /// communication faults throw.
        /// </summary>
        public override bool SaveAllReadModifyParameters(List<ReadModify> readModifyParams)
        {
            var success = false;
            if (readModifyParams != null && readModifyParams.Count > 0 && _originalData != null)
            {
                if (TachoType.IsAnalogue && !TachoType.IsRadioStyle)
                {
                    // Odometer
                    {
                        byte i;
                        var odometerString = ReadModify.Utility.ExtractParameterValueAsString(
                            readModifyParams, ReadModifyParameterType.Odometer);
                        // The odometer text carries one decimal place. Removing the separator
                        // turns it into a whole count of tenths, so "0012345.6" becomes 123456.
                        var decimalPos = odometerString.IndexOf(DecimalDelimiter);
                        var odometer = Convert.ToUInt32(odometerString.Remove(decimalPos, 1));
                        // Writes eight decimal digits as ASCII, least significant first, with
                        // neighbouring positions swapped: odd i goes to offset i and even i to
                        // offset i - 2. For 123456, digit 6 lands at offset 1, 5 at 0, 4 at 3 and
                        // 3 at 2. The same digits are mirrored into copies at +8, +16 and +74.
                        for (i = 1; i <= 8; i++)
                        {
                            var temp = (byte)((byte) (odometer%10u) + '0');
                            ushort startpos;
                            if ((i & 1) == 1)
                            {
                                startpos = i;
                            }
                            else
                            {
                                startpos = (ushort)(i - 2);
                            }

                            _originalData[startpos] = temp;
                            _originalData[startpos + 8] = temp;
                            _originalData[startpos + 16] = temp;
                            _originalData[startpos + 74] = temp;
                            odometer /= 10;
                        }
                    }

                    // Overspeed
                    byteKnz(
                        Convert.ToByte(ReadModify.Utility.ExtractParameterValueAsString(readModifyParams,
                                                                                        ReadModifyParameterType.Overspeed)),
                        24, _originalData);

                    // Overspeed is stored as two hex digits at 24-25 and duplicated at 26-27.
                    _originalData[26] = _originalData[24];

                    _originalData[27] = _originalData[25];

                    // Speed units
                    {
                        var speedUnitsList = ReadModify.Utility.ExtractParameter(
                            readModifyParams,
                            ReadModifyParameterType.SpeedUnits).ValueList;
                        // Writes the Value of the first entry whose Enabled flag is false. The
                        // list passed in must therefore hold such an entry for the lookup to yield
                        // an item.
                        _originalData[51] = (byte)speedUnitsList.Find(vli => !vli.Enabled).Value;
                        // Offset 50 receives ASCII '0' next to the unit code.
                        _originalData[50] = 0x30; // '0'
                    }

                    // K Factor
                    {
                        // The K factor is stored as three bytes, low to high, at 52, 54 and 56,
                        // each as two hex digits. 8000 (0x001F40) is written as "40", "1F" and
                        // "00". kcodeKnz derives a further code for 36-39 from the same value.
                        var kfactor = Convert.ToUInt32(ReadModify.Utility.ExtractParameterValueAsString(
                            readModifyParams, ReadModifyParameterType.WPKFactor));
                        byteKnz((byte)kfactor, 52, _originalData);
                        byteKnz((byte)(kfactor >> 8), 54, _originalData);
                        byteKnz((byte)(kfactor >> 16), 56, _originalData);
                        kcodeKnz(kfactor, 36, _originalData);
                    }

                    // Calibration ident
                    {
                        var keyPad = ReadModify.Utility.ExtractParameterValueAsString(readModifyParams,
                                                                                      ReadModifyParameterType.CalibIdent);
                        // Each of the eight ident characters is written as the two hex digits of
                        // its character code at 108, 110 and so on up to 122. keyPad must hold at
                        // least eight characters.
                        for (byte i = 0; i <= 7; i++)
                        {
                            byteKnz(Convert.ToByte(keyPad[i]), (ushort)(108 + (i << 1)), _originalData);
                        }
                    }

                    // Calibration Date
                    {
                        // Expects the dd.mm.yyyy layout that getCalibrationDate produces.
                        // Characters 0-1, 3-4 and 8-9 supply day, month and the last two year
                        // digits, stored as ASCII at 102-107.
                        var calibrationDateArray = ReadModify.Utility.ExtractParameterValueAsString(readModifyParams,
                                                                           ReadModifyParameterType.Calibration);
                        _originalData[102] = Convert.ToByte(calibrationDateArray[0]);
                        _originalData[103] = Convert.ToByte(calibrationDateArray[1]);
                        _originalData[104] = Convert.ToByte(calibrationDateArray[3]);
                        _originalData[105] = Convert.ToByte(calibrationDateArray[4]);
                        _originalData[106] = Convert.ToByte(calibrationDateArray[8]);
                        _originalData[107] = Convert.ToByte(calibrationDateArray[9]);
                        // When offsets 90 and 91 both hold ASCII '0', the six calibration-date
                        // bytes are also copied into 90-95. Otherwise those bytes are left as
                        // read.
                        if (_originalData[90] == 48 && _originalData[91] == 48)
                        {
                            for (byte i = 0; i <= 5; i++)
                            {
                                _originalData[90 + i] = _originalData[102 + i];
                            }
                        }
                    }

                    // Install Date
                    {
                        // Same layout as the calibration date, written to offsets 96-101.
                        var installDateArray = ReadModify.Utility.ExtractParameterValueAsString(readModifyParams,
                                                                                                ReadModifyParameterType.InstallDate);
                        _originalData[96] = Convert.ToByte(installDateArray[0]);
                        _originalData[97] = Convert.ToByte(installDateArray[1]);
                        _originalData[98] = Convert.ToByte(installDateArray[3]);
                        _originalData[99] = Convert.ToByte(installDateArray[4]);
                        _originalData[100] = Convert.ToByte(installDateArray[8]);
                        _originalData[101] = Convert.ToByte(installDateArray[9]);
                    }

                    // Clock Speed
                    {
                        var clockSpeedList = ReadModify.Utility.ExtractParameter(
                            readModifyParams,
                            ReadModifyParameterType.ClockSpeed).ValueList;
                        // Same selection rule as the speed units: the first entry with Enabled
                        // false supplies the byte for offset 47.
                        _originalData[47] = (byte)clockSpeedList.Find(vli => !vli.Enabled).Value;
                    }

                    // Request Reg for Writing
                    {
                        // Payload byte 2 asks the unit for its current block. The reply is placed
                        // at offset 240 of a buffer the size of _originalData, so its indices line
                        // up with the tail of the read buffer.
                        var sendData = new byte[1];
                        sendData[0] = 2;
                        var expectedData = new byte[_originalData.Length];
                        InterfaceComms.ReceivedMessageType = MessageTypes.MsgUnspec;
                        InterfaceComms.Wait(50);
                        InterfaceComms.SendMessage(MessageTypes.MsgFactoryreset, 1, sendData);
                        InterfaceComms.ReceivedMessageType = MessageTypes.MsgUnspec;
                        InterfaceComms.WaitForResponse(MessageTypes.MsgFactoryreset, 8000, null);

                        if (InterfaceComms.TimeoutState || InterfaceComms.ReceivedMessageType == MessageTypes.MsgComerror)
                        {
                            throw new SyleliaCommunicationException(
                                "Communications error whilst preparing to save data",
                                EnumErrorCode.FghFaultCommunication);
                        }
                        Array.Copy(InterfaceComms.ReceivedData, 0, expectedData, 240, InterfaceComms.ReceivedData.Length);

                        // Compares _originalData with the fresh reply from offset 240 to the end
                        // and stops at the first difference. Any difference leaves compare false,
                        // so nothing is written and the method returns false.
                        ushort i = 240;
                        bool compare = true;
                        do
                        {
                            if (_originalData[i] != expectedData[i])
                            {
                                compare = false;
                            }
                            i++;
                        } while (i < _originalData.Length ? compare : false);

                        if (compare)
                        {
                            // Send the data
                            sendData = new byte[MAX_WRITE_BYTES + 1];
                            // Operation byte 3 followed by the first 188 bytes of the patched
                            // buffer, 189 bytes in all.
                            sendData[0] = 3;
                            Array.Copy(_originalData, 0, sendData, 1, MAX_WRITE_BYTES);
                            InterfaceComms.ReceivedMessageType = MessageTypes.MsgUnspec;
                            InterfaceComms.Wait(50);
                            InterfaceComms.SendMessage(MessageTypes.MsgFactoryreset, sendData.Length, sendData);
                            InterfaceComms.ReceivedMessageType = MessageTypes.MsgUnspec;
                            // A MsgKl80speed reply confirms the write, rather than
                            // MsgFactoryreset, and the wait is longer at 10 seconds.
                            InterfaceComms.WaitForResponse(MessageTypes.MsgKl80speed, 10000, null);

                            if (InterfaceComms.TimeoutState || InterfaceComms.ReceivedMessageType == MessageTypes.MsgComerror)
                            {
                                throw
                                    new SyleliaCommunicationException(
                                        "Communications error whilst attempting to save data",
                                        EnumErrorCode.FghFaultCommunication);
                            }
                            success = true;
                        }
                    }
                }
                else
                    throw
                        new SyleliaException("Data must be read before being saved",
                                         EnumErrorCode.FghFaultInternal);
            }

            return success;
        }

        /// <summary>
        /// Returns Success without sending or changing anything. Values reach the unit only through
        /// the full save.
        /// </summary>
        public override EnumReadModifyDataProviderSaveSingleParameterResult SaveSingleReadModifyParameter(
            List<ReadModify> readModifyParams, ReadModifyParameterType type)
        {
            return EnumReadModifyDataProviderSaveSingleParameterResult.Success;
        }
        #endregion



        #region Parameters save methods

        /// <summary>
        /// Hands the list to the full save, so it has the same preconditions and results.
        /// </summary>
        public override bool SaveReadModifyParams(List<ReadModify> readModifyParams)
        {
            return SaveAllReadModifyParameters(readModifyParams);
        }


        #endregion

        #region Private methods

        /// <summary>
        /// Reads eight characters from the hex pairs at 108 to 122. Codes below 31 or above 127
        /// become spaces, so the result always has eight characters.
        /// </summary>
        private ReadModify getCalibIdent(byte[] receivedData)
        {
            byte startpos;
            string calibIdent = null;

            for (startpos = 108; startpos <= 122; startpos += 2)
            {
                var value = (char)knzByte(startpos, receivedData);
                if (value < 31 || value > 127)
                {
                    value = ' ';
                }
                calibIdent += Convert.ToString(value);
            }

            return new ReadModify(
                ReadModifyParameterType.CalibIdent,
                WPResources.CalibIdent,
                Convert.ToString(calibIdent),
                new ReadModifyParameterMetadata(
                    KeyboardDataType.TypeString,
                    8, 8, -1, -1, KeyboardInputType.CalibDateTime));
        }

        private ReadModify getCalibrationDate(byte[] receivedData)
        {
            // Each byte is an ASCII digit, and subtracting '0' gives its value. The two-digit year
            // is widened to four digits: values below 85 get 2000 added, and 85 and above get
            // 1900.
            var calibrationDate = Convert.ToString(receivedData[102] - '0') + Convert.ToString(receivedData[103] - '0') +
                                  '.';
            calibrationDate += Convert.ToString(receivedData[104] - '0') + Convert.ToString(receivedData[105] - '0') + '.';
            var yr = (ushort)((receivedData[106] - '0') * 10 + receivedData[107] - '0');
            calibrationDate += (yr < 85) ? yr + 2000 : yr + 1900;

            return new ReadModify(ReadModifyParameterType.Calibration,
                                        WPResources.Calibration,
                                        Convert.ToString(calibrationDate),
                                        new ReadModifyParameterMetadata
                                            (KeyboardDataType.TypeString,
                                             10, 10, -1, -1, KeyboardInputType.DayMonthYear));
        }

        private ReadModify getClockSpeed(byte[] receivedData)
        {
            // Byte 47 equal to ASCII '1' selects the fast entry. Any other value, including bytes
            // that aren't digits, shows as normal.
            var selectedIndex = receivedData[47] == '1'
                ? _clockSpeedList.Find(vli => vli.LabelText.Equals(WPResources.WPFast))
                : _clockSpeedList.Find(
                    vli => vli.LabelText.Equals(WPResources.Normal));

            return new ReadModify(
                ReadModifyParameterType.ClockSpeed,
                WPResources.ClockSpeed,
                selectedIndex.LabelText,
                _clockSpeedList,
                true);
        }

        /// <summary>
        /// Rebuilds a 24-bit value from the hex pairs at 56 (high), 54 and 52 (low), so "00", "1F"
        /// and "40" give 0x001F40 = 8000. The metadata bounds edits to 2400-99999.
        /// </summary>
        private ReadModify getKFactor(byte[] receivedData)
        {
            ulong ulTempVar = (ulong)(knzByte(56, receivedData) << 16);
            ulTempVar += (ulong)(knzByte(54, receivedData) << 8);
            ulTempVar += (ulong)knzByte(52, receivedData);

            return new ReadModify(ReadModifyParameterType.WPKFactor,
                                        WPResources.WPKFactor,
                                        Convert.ToString(ulTempVar),
                                        new ReadModifyParameterMetadata(
                                            KeyboardDataType.TypeInt,
                                            4, 5, 2400, 99999, KeyboardInputType.WholeNum));
        }

        private ReadModify getInstallDate(byte[] receivedData)
        {
            var installDate = Convert.ToString(receivedData[96] - '0') + Convert.ToString(receivedData[97] - '0') + '.';
            installDate += Convert.ToString(receivedData[98] - '0') + Convert.ToString(receivedData[99] - '0') + '.';
            var yr = (ushort)((receivedData[100] - '0') * 10 + receivedData[101] - '0');
            installDate += (yr < 85) ? yr + 2000 : yr + 1900;

            return new ReadModify(ReadModifyParameterType.InstallDate,
                       WPResources.InstallDate,
                       installDate,
                       new ReadModifyParameterMetadata(KeyboardDataType.TypeString,
                                                       10, 10, -1, -1, KeyboardInputType.DayMonthYear));

        }

        /// <summary>
        /// Walks initpos from 8 down to 1 through the same swapped positions used on save (8→6,
        /// 7→7, 6→4, 5→5, 4→2, 3→3, 2→0, 1→1), so digits come out most significant first. The
        /// separator goes in before the last digit, so the 123456 example reads back as
        /// "0012345.6". Only the first copy at 0-7 is read.
        /// </summary>
        private ReadModify getOdometer(byte[] receivedData)
        {
            ReadModify modifiableData = null;
            string odometer = null;
            for (byte initpos = 8; initpos > 0; initpos--)
            {
                ushort startpos;
                if ((initpos & 1) == 1)
                {
                    startpos = initpos;
                }
                else
                {
                    startpos = (ushort)(initpos - 2);
                }
                odometer += Convert.ToString(receivedData[startpos] - '0');

                if (initpos == 2)
                {
                    odometer += DecimalDelimiter;
                }
            }
            if (odometer != null)
            {
                modifiableData = new ReadModify(ReadModifyParameterType.Odometer,
                                                             WPResources.Odometer,
                                                             Convert.ToString(odometer),
                                                             new ReadModifyParameterMetadata(KeyboardDataType.TypeFloat,
                                                                                             1, 10, 0, 99999999, KeyboardInputType.WholeNum));
            }
            return modifiableData;
        }

        /// <summary>
        /// Overspeed is the single byte from the hex pair at 24-25, shown in decimal. The metadata
        /// bounds edits to 0-180.
        /// </summary>
        private ReadModify getOverspeed(byte[] receivedData)
        {
            return new ReadModify(ReadModifyParameterType.Overspeed,
                                        WPResources.Overspeed,
                                        Convert.ToString(knzByte(24, receivedData)),
                                        new ReadModifyParameterMetadata(
                                            KeyboardDataType.TypeInt,
                                            1, 3, 0, 180, KeyboardInputType.WholeNum));

        }

        /// <summary>
        /// ASCII '1' at offset 51 selects miles per hour, and anything else shows km/h. The km/h
        /// label is matched through the same string.Format used to build the list, so the texts
        /// compare equal.
        /// </summary>
        private ReadModify getSpeedUnits(byte[] receivedData)
        {
            var selectedIndex = receivedData[51] == '1'
                ? _speedUnitList.Find(vli => vli.LabelText.Equals(WPResources.Mph))
                : _speedUnitList.Find(vli => vli.LabelText.Equals(string.Format(WPResources.KmPerH, "")));

            return new ReadModify(ReadModifyParameterType.SpeedUnits,
                                        WPResources.SpeedUnits,
                                        selectedIndex.LabelText,
                                        _speedUnitList, true);
        }

        /// <summary>
        /// Writes data as two uppercase hex ASCII digits, high nibble first. Adding 0x30 maps 0-9
        /// to '0'-'9' and adding 0x37 maps 10-15 to 'A'-'F', so 0x3C becomes "3C" at startpos and
        /// startpos + 1.
        /// </summary>
        private void byteKnz(byte data, ushort startpos, byte[] receivedData)
        {
            byte tempvar = (byte)(data >> 4);
            if (tempvar < 0x0A)
            {
                tempvar += 0x30; // '0'
            }
            else
            {
                tempvar += 0x37; //'7';
            }
            receivedData[startpos] = tempvar;
            tempvar = (byte)(data & 0x0F);
            if (tempvar < 0x0A)
            {
                tempvar += 0x30;
            }
            else
            {
                tempvar += 0x37;
            }
            receivedData[startpos + 1] = tempvar;
        }

        /// <summary>
        /// Derives a two-byte code from 12000000 / kfactor and writes it as hex pairs at startpos
        /// and startpos + 2. The quotient is divided by 32, 8 or 2, rounded to nearest, and the
        /// second byte (0xC0, 0x40 or 0x80) records which divisor was used. For 8000 the quotient
        /// is 1500, which gives (1500 + 4) &gt;&gt; 3 = 188, written as "BC" then "40". For 2400
        /// the quotient is 5000, which gives 5016 &gt;&gt; 5 = 156, written as "9C" then "C0".
        /// </summary>
        private void kcodeKnz(uint kfactor, ushort startpos, byte[] _receivedData)
        {
            uint klowfreq = 12000000 / kfactor;
            if (klowfreq > 2043)
            {
                byteKnz((byte)((klowfreq + 16) >> 5), startpos, _receivedData);
                byteKnz(0xc0, (ushort)(startpos + 2), _receivedData);
            }
            else if (klowfreq > 0x01FE)
            {
                byteKnz((byte)((klowfreq + 4) >> 3), startpos, _receivedData);
                byteKnz(0x40, (ushort)(startpos + 2), _receivedData);
            }
            else
            {
                byteKnz((byte)((klowfreq + 1) >> 1), startpos, _receivedData);
                byteKnz(0x80, (ushort)(startpos + 2), _receivedData);
            }
        }

        /// <summary>
        /// Reverses byteKnz. A character above '9' is taken as 'A'-'F' and has 0x37 subtracted,
        /// otherwise 0x30 is subtracted, so "3C" reads as 0x3C = 60. Only uppercase hex letters
        /// decode to 10-15.
        /// </summary>
        private byte knzByte(ushort startpos, byte[] receivedData)
        {
            byte tmpvar;
            if (receivedData[startpos] > '9')
            {
                tmpvar = (byte)((receivedData[startpos] - 0x37) << 4);
            }
            else
            {
                tmpvar = (byte)((receivedData[startpos] - 0x30) << 4);
            }

            if (receivedData[startpos + 1] > '9')
            {
                tmpvar += (byte)(receivedData[startpos + 1] - 0x37);
            }
            else
            {
                tmpvar += (byte)(receivedData[startpos + 1] - 0x30);
            }
            return tmpvar;
        }

        #endregion
    }
}
