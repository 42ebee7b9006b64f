/*
 * Keeps a code page byte and a 35-byte address together in one 36-byte array, and Address reads
 * return a fresh copy of bytes 1 to 35.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;


namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class AddressDefinition : MimicType<byte[]>, IAddressDefinition
    {
        public byte CodePage
        {
            get
            {
                return Value[0];
            }
            set
            {
                Value[0] = value;
            }
        }

        public byte[] Address
        {
            get
            {
                var addr = new byte[35];

                for (byte i = 0; i < addr.Length; i++)
                {
                    addr[i] = Value[(i + 1)];
                }

                return addr;
            }
            set
            {
                // Copies value.Length bytes starting at index 1. A shorter array leaves the
                // remaining bytes as they were, and one longer than 35 throws
                // IndexOutOfRangeException.
                for (byte i = 0; i < value.Length; i++)
                {
                    Value[(i + 1)] = value[i];
                }
            }
        }

        public AddressDefinition()
        {
            Value = new byte[36];
        }

        public AddressDefinition(byte codePg, byte[] addr) : this()
        {
            CodePage = codePg;
            Address = addr;
        }
    }
}
