/*
 * Keeps chip identification in one eight-byte array, with bytes 0 to 3 as the serial number and
 * bytes 4 to 7 as the manufacturing references. Getters return fresh four-byte copies, so editing
 * a returned array does not change the stored bytes.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardChipIdentificationDefinition : MimicType<byte[]>, ICardChipIdentificationDefinition
    {
        public byte[] IcSerialNumber
        {
            get
            {
                byte[] icSerial = new byte[4];

                for (byte i = 0; i < icSerial.Length; i++)
                {
                    icSerial[i] = Value[i];
                }

                return icSerial;
            }
            set
            {
                // Copies value.Length bytes from index 0, so an array longer than four runs on
                // into the manufacturing references.
                for (byte i = 0; i < value.Length; i++)
                {
                    Value[i] = value[i];
                }
            }
        }

        public byte[] IcManufacturingReferences
        {
            get
            {
                byte[] icMaunfRef = new byte[4];

                for (byte i = 0; i < icMaunfRef.Length; i++)
                {
                    icMaunfRef[i] = Value[(i + 4)];
                }

                return icMaunfRef;
            }
            set
            {
                for (byte i = 0; i < value.Length; i++)
                {
                    Value[(i + 4)] = value[i];
                }
            }
        }

        public CardChipIdentificationDefinition()
        {
            Value = new byte[8];
        }

        /// <summary>
        /// this() must run first so that both setters have the eight-byte buffer to write into.
        /// </summary>
        public CardChipIdentificationDefinition(byte[] icSerial, byte[] icMaunfRef) : this()
        {
            IcSerialNumber = icSerial;
            IcManufacturingReferences = icMaunfRef;
        }
    }
}
