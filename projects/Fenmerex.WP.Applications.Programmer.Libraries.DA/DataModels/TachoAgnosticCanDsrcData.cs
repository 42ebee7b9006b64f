/*
 * Decodes raw bytes read from a DSRC unit into display strings held in properties with private
 * setters, each starting as the WPNA resource text until a setter overwrites it. The setters use
 * four decodings: plain decimal bytes, packed BCD bytes through BcdToInt, bytes split into two
 * uppercase hex characters, and bytes copied one by one as characters. SetDsrcSerialNumber fills
 * two properties, DsrcSerialNumber and SerialNumber. Setters that read fixed indexes throw
 * IndexOutOfRangeException on a shorter array, and no calendar or range checks are made.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    using System;
    using Resources.Properties;

    /// <summary>
    /// A data model to hold DSRC Data
    /// </summary>
    public class TachoAgnosticCanDsrcData
    {
        #region Properties
        public string SystemSupplier { get; private set; }

        public string ManufacturingDate { get; private set; }

        public string SerialNumber { get; private set; }

        public string DsrcSerialNumber { get; private set; }

        public string VMHardwareNumber { get; private set; }

        public string VMSparePartNum { get; private set; }

        public string HardwareNumber { get; private set; }

        public string HardwareVersion { get; private set; }

        public string DsrcTypeApprovalNumber { get; private set; }

        public string InstallDate { get; private set; }

        public string WPDSRCCANAddress { get; private set; }

        public string WPDSRCParameterGroupNumber { get; private set; }

        public string WPDSRCCANSelection { get; private set; }

        /// <summary>
        /// A plain public flag that the constructor does not touch, so it starts false.
        /// </summary>
        public bool DcCanMessages { get; set; }
        #endregion

        public TachoAgnosticCanDsrcData()
        {
            this.SystemSupplier = WPResources.WPNA;
            this.ManufacturingDate = WPResources.WPNA;
            this.SerialNumber = WPResources.WPNA;
            this.DsrcSerialNumber = WPResources.WPNA;
            this.VMHardwareNumber = WPResources.WPNA;
            this.VMSparePartNum = WPResources.WPNA;
            this.HardwareNumber = WPResources.WPNA;
            this.HardwareVersion = WPResources.WPNA;
            this.DsrcTypeApprovalNumber = WPResources.WPNA;
            this.InstallDate = WPResources.WPNA;
            this.WPDSRCCANAddress = WPResources.WPNA;
            this.WPDSRCParameterGroupNumber = WPResources.WPNA;
            this.WPDSRCCANSelection = WPResources.WPNA;
        }

        #region Set Function

        /// <summary>
        /// Sets the install date.
        /// </summary>
        /// <param name="date">The raw data.</param>
        public void SetInstallDate(byte[] date)
        {
            // Unlike SetManufacturingDate these bytes are plain binary, not BCD, and they arrive
            // as century, year, month, day: {20, 24, 3, 15} gives "15.03.2024".
            var day = Convert.ToString(date[3]);
            day = day.PadLeft(2, '0');

            var month = Convert.ToString(date[2]);
            month = month.PadLeft(2, '0');

            var century = Convert.ToString(date[0]);
            century = century.PadLeft(2, '0');

            var year = Convert.ToString(date[1]);
            year = year.PadLeft(2, '0');

            this.InstallDate = day + '.' + month + '.' + century + year;
        }

        /// <summary>
        /// Joins a 10-digit decimal number from bytes 0 to 3, two BCD bytes as two digits each,
        /// byte 6 as at least two decimal digits, and byte 7 as two hex characters. Example: {0, 0,
        /// 1, 0, 0x12, 0x05, 7, 0xAB} gives "0000000256" + "12" + "05" + "07" + "AB".
        /// </summary>
        public void SetDsrcSerialNumber(byte[] data)
        {
            // Bytes 0 to 3 form one big endian number; the first byte is shifted as unsigned so the
            // value stays positive before it is converted to double.
            var data14To17 = Convert.ToDouble((((uint)data[0] << 24) + ((uint)data[1] << 16) + ((uint)data[2] << 8) + (uint)data[3]));
            var data14To17Str = Convert.ToString(data14To17);
            data14To17Str = data14To17Str.PadLeft(10, '0');

            // Bytes 4 and 5 go through BcdToInt, so a nibble above 9 in either one throws
            // FormatException.
            var data18 = Convert.ToString(BcdToInt(data[4]));
            data18 = data18.PadLeft(2, '0');

            var data19 = Convert.ToString(BcdToInt(data[5]));
            data19 = data19.PadLeft(2, '0');

            var data20 = Convert.ToString(data[6]);
            data20 = data20.PadLeft(2, '0');

            // A nibble plus 48 gives '0' to '9' for 0 to 9; for 10 to 15 it lands on 58 to 63,
            // above 0x39, and adding 7 moves it to 'A' to 'F'. So 0xAB gives "A" and then "B".
            var data21 = ((data[7] & 0xF0) >> 4) + 48;
            if (data21 > 0x39)
            {
                data21 += 7;
            }

            var newAsciichar1 = Convert.ToChar(data21).ToString();

            // The low nibble uses the same mapping.
            data21 = (data[7] & 0x0F) + 48;
            if (data21 > 0x39)
            {
                data21 += 7;
            }

            var newAscchar = Convert.ToChar(data21).ToString();

            this.DsrcSerialNumber = data14To17Str + data18 + data19 + data20 + newAsciichar1 + newAscchar;
            // SerialNumber keeps only the padded leading number, so it is the first ten characters
            // of DsrcSerialNumber.
            this.SerialNumber = data14To17Str;
        }

        public void SetSystemSupplier(byte data)
        {
            // Any byte other than 0xA2 leaves the text empty rather than WPNA.
            this.SystemSupplier = string.Empty;

            if (data == 0xA2)
            {
                this.SystemSupplier = WPResources.WPFenmerex;
            }
        }

        public void SetManufacturingDate(byte[] bcddate)
        {
            // Both bytes are packed BCD, so 0x19 and 0x07 give "19/07"; a nibble above 9 makes
            // BcdToInt throw.
            var year = Convert.ToString(BcdToInt(bcddate[0]));
            year = year.PadLeft(2, '0');

            var month = Convert.ToString(BcdToInt(bcddate[1]));
            month = month.PadLeft(2, '0');

            this.ManufacturingDate = year + '/' + month;
        }

        public void SetDSRCCANSelection(byte value)
        {
            // Values other than 0 and 1 leave the previous text in place, which on a fresh object
            // is WPNA.
            if (value == 0)
            {
                this.WPDSRCCANSelection = WPResources.STANDARD;
            }
            else if (value == 1)
            {
                this.WPDSRCCANSelection = WPResources.FastExtended;
            }
        }

        public void SetDSRCCANSourceAddress(byte value)
        {
            // Splits the byte into two uppercase hex characters with the same nibble mapping as
            // SetDsrcSerialNumber, so 0x3C gives "3C".
            var newAsciichar1 = ((value & 0xF0) >> 4) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray1 = Convert.ToChar(newAsciichar1).ToString();

            newAsciichar1 = (value & 0x0F) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray2 = Convert.ToChar(newAsciichar1).ToString();

            this.WPDSRCCANAddress = byteArray1 + byteArray2;
        }

        public void SetDSRCParameterGroupNumberAddress(byte[] data)
        {
            // The same nibble mapping is applied to bytes 0 to 2 in order, high nibble first,
            // giving six characters: {0x00, 0xFE, 0xF1} gives "00FEF1".
            var newAsciichar1 = ((data[0] & 0xF0) >> 4) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray1 = Convert.ToChar(newAsciichar1).ToString();

            newAsciichar1 = (data[0] & 0x0F) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray2 = Convert.ToChar(newAsciichar1).ToString();

            newAsciichar1 = ((data[1] & 0xF0) >> 4) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray3 = Convert.ToChar(newAsciichar1).ToString();

            newAsciichar1 = (data[1] & 0x0F) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray4 = Convert.ToChar(newAsciichar1).ToString();

            newAsciichar1 = ((data[2] & 0xF0) >> 4) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray5 = Convert.ToChar(newAsciichar1).ToString();

            newAsciichar1 = (data[2] & 0x0F) + 48;
            if (newAsciichar1 > 0x39)
            {
                newAsciichar1 += 7;
            }

            var byteArray6 = Convert.ToChar(newAsciichar1).ToString();

            this.WPDSRCParameterGroupNumber = byteArray1 + byteArray2 + byteArray3 + byteArray4 + byteArray5 + byteArray6;
        }

        public void SetHardwareNumber(byte[] data)
        {
            var hardwareVersion = string.Empty;

            // Every byte becomes the char with that code, zero bytes included, so trailing zero
            // padding stays in the text; an empty array gives an empty string.
            for (var i = 0; i < data.Length; i++)
            {
                var result = Convert.ToChar(data[i]);
                hardwareVersion += result;
            }

            this.HardwareNumber = hardwareVersion;
        }

        public void SetVMSparePartNum(byte[] data)
        {
            var vMHardwareNumber = string.Empty;

            for (var i = 0; i < data.Length; i++)
            {
                var result = Convert.ToChar(data[i]);

                // The first zero byte ends the text: setting i to the last index makes the loop's
                // increment exit, so {0x41, 0x42, 0, 0x43} gives "AB".
                if (result != 0x00)
                {
                    vMHardwareNumber += result;
                }
                else
                {
                    i = data.Length - 1;
                }
            }
                
            this.VMSparePartNum = vMHardwareNumber;
        }

        public void SetVMHardwareNumber(byte[] data)
        {
            var vMHardwareNumber = string.Empty;

            for (var i = 0; i < data.Length; i++)
            {
                var result = Convert.ToChar(data[i]);

                // Same zero-terminated copy as SetVMSparePartNum.
                if (result != 0x00)
                {
                    vMHardwareNumber += result;
                }
                else
                {
                    i = data.Length - 1;
                }
            }

            this.VMHardwareNumber = vMHardwareNumber;
        }

        public void SetHardwareVersion(byte[] data)
        {
            var hardwareVersion = string.Empty;

            // Same byte-per-char copy as SetHardwareNumber, with no stop at zero bytes.
            for (var i = 0; i < data.Length; i++)
            {
                var result = Convert.ToChar(data[i]);
                hardwareVersion += result;
            }

            this.HardwareVersion = hardwareVersion;
        }

        public void SetDsrcTypeApprovalNumber(byte[] data)
        {
            var dsrcTypeApprovalNumber = string.Empty;

            // Same byte-per-char copy as SetHardwareNumber, so zero bytes stay in the text.
            for (var i = 0; i < data.Length; i++)
            {
                var result = Convert.ToChar(data[i]);
                dsrcTypeApprovalNumber += result;
            }

            this.DsrcTypeApprovalNumber = dsrcTypeApprovalNumber;
        }
        #endregion

        /// <summary>
        /// Converts the BCD to int.
        /// </summary>
        /// <param name="input">The input value.</param>
        /// <returns>An converted int value.</returns>
        private static int BcdToInt(int input)
        {
            // Prints the value in hex and reads those digits back as decimal, so 0x25 becomes "25"
            // and then 25; a nibble above 9, such as 0x2A, gives "2a" and int.Parse throws
            // FormatException.
            var result = Convert.ToString(input, 16);
            return int.Parse(result);
        }
    }
}
