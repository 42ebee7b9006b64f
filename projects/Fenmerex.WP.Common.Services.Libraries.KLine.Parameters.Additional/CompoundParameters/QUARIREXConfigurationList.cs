/*
 * Parses a byte buffer into a list of four-byte entries, lets callers read and change one flag
 * stored as an entry whose first two bytes match a fixed prefix, and writes the list back as one
 * buffer. The constructor and Data are inverses: Data joins the entries in list order, so a buffer
 * parsed and written back without edits comes out unchanged. The flag setter edits entries in
 * place or swaps them, so Data must be called after setting to get the changed bytes.
 */
using System;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    public class QUARIREXConfigurationList
    {
        /// <summary>
        /// Only the first two bytes identify the entry; the last two are the value the getter needs
        /// to return true.
        /// </summary>
        private readonly byte[] CHID_ENABLED = new byte[] { 0xfd, 0x20, 0x01, 0x00 };
        public readonly byte[] CHID_ENABLE_MESSAGE = new byte[] { 0xfd, 0x20, 0x10 };
        public readonly byte[] CHID_DISABLE_MESSAGE = new byte[] { 0xfd, 0x20, 0xfc };

        /// <summary>
        /// Every entry holds exactly four bytes, which Data relies on when it sizes its buffer.
        /// </summary>
        public List<byte[]> RDIdef { get; } = new List<byte[]>();

        public QUARIREXConfigurationList(byte[] data)
        {
            // A length that is not a multiple of four makes the last Array.Copy throw; for
            // example, 10 bytes gives entries at 0 and 4, then fails at 8.
            int i = 0;
            while (i < data.Length)
            {
                byte[] _data = new byte[4];
                System.Array.Copy(data, i, _data, 0, 4);
                RDIdef.Add(_data);
                i += 4;
            }
        }

        public QUARIREXConfigurationList() { }

        public bool EnableChassisId
        {
            get
            {
                // The first entry with the matching prefix decides the result and later entries
                // are not checked; an empty list gives false.
                foreach (var value in RDIdef)
                {
                    if (value[0] == CHID_ENABLED[0] && value[1] == CHID_ENABLED[1])
                    {
                        if (value[2] == CHID_ENABLED[2] && value[3] == CHID_ENABLED[3])
                        {
                            return true;
                        }
                        else
                        {
                            return false;
                        }
                    }
                }
                return false;
            }
            set
            {
                // Enabling sets an existing entry's bytes 2 and 3 to 01 00, the value the getter
                // reads as enabled. If no entry exists, the first free slot is used. Disabling
                // drops the entry and appends a free slot, keeping the count the same. The method
                // returns straight after changing the list, so the loop is never resumed. Throws
                // when enabling and there is no matching entry and no free slot to use.
                foreach (var _value in RDIdef)
                {
                    if (_value[0] == CHID_ENABLED[0] && _value[1] == CHID_ENABLED[1])
                    {
                        if (value)
                        {
                            _value[2] = CHID_ENABLED[2];
                            _value[3] = CHID_ENABLED[3];

                        }
                        else
                        {
                            RDIdef.Remove(_value);
                            RDIdef.Add(new byte[] { 0xff, 0xff, 0xff, 0xff });
                        }
                        return;
                    }
                    else if (value && _value[0] == 0xff && _value[1] == 0xff)
                    {
                        _value[0] = CHID_ENABLED[0];
                        _value[1] = CHID_ENABLED[1];
                        _value[2] = CHID_ENABLED[2];
                        _value[3] = CHID_ENABLED[3];
                        return;
                    }
                }
                if (!value)
                    return;
                throw new ArgumentOutOfRangeException("Index out of array bounds!");
            }
        }

        /// <summary>
        /// Returns the field arrays themselves, so a caller that writes into the result changes
        /// what later calls return.
        /// </summary>
        public byte[] EnableChassisIdMessage
        {
            get
            {
                var enableChassisId = EnableChassisId;
                if (enableChassisId)
                    return CHID_ENABLE_MESSAGE;
                else
                    return CHID_DISABLE_MESSAGE;
            }
        }

        public byte[] Data()
        {
            byte[] data = new byte[RDIdef.Count * 4];
            int i = 0;
            foreach (var _value in RDIdef)
            {
                Array.Copy(_value, 0, data, i, _value.Length);
                i += _value.Length;
            }
            return data;
        }
    }
}
