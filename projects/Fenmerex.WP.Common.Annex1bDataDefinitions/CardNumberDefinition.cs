/*
 * Keeps a card number as one sixteen-byte array that can be read in two overlapping ways. In the
 * driver form, bytes 0 to 13 are the identification. In the owner form, bytes 0 to 12 are the
 * identification and byte 13 is the consecutive index. In both forms, bytes 14 and 15 hold the
 * replacement and renewal indexes. Getters return copies or new wrapper objects, so changing those
 * does not touch the buffer; only the setters write to it.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardNumberDefinition : MimicType<byte[]>, ICardNumberDefinition
    {
        public byte[] DriverIdentification
        {
            get
            {
                byte[] driverIdent = new byte[14];

                for (byte i = 0; i < driverIdent.Length; i++)
                {
                    driverIdent[i] = Value[i];
                }

                return driverIdent;
            }
            set
            {
                // Writes value.Length bytes from index 0. An array longer than 14 runs into the
                // index bytes, and one longer than 16 throws.
                for (byte i = 0; i < value.Length; i++)
                {
                    Value[i] = value[i];
                }
            }
        }

        public byte[] OwnerIdentification
        {
            get
            {
                byte[] ownerIdent = new byte[13];

                for (byte i = 0; i < ownerIdent.Length; i++)
                {
                    ownerIdent[i] = Value[i];
                }

                return ownerIdent;
            }
            set
            {
                for (byte i = 0; i < value.Length; i++)
                {
                    Value[i] = value[i];
                }
            }
        }

        public CardConsecutiveIndexDefinition CardConsecutiveIndex
        {
            get
            {
                // Byte 13 is also the last identification byte in the driver form, so this reads
                // that byte whichever form was stored.
                return new CardConsecutiveIndexDefinition(Value[13]);
            }
            set 
            {
                Value[13] = value.Value;
            }
        }

        public CardReplacementIndexDefinition CardReplacementIndex
        {
            get
            {
                return new CardReplacementIndexDefinition(Value[14]);
            }
            set
            {
                Value[14] = value.Value;
            }
        }

        public CardRenewalIndexDefinition CardRenewalIndex
        {
            get
            {
                return new CardRenewalIndexDefinition(Value[15]);
            }
            set
            {
                Value[15] = value.Value;
            }
        }

        public CardNumberDefinition()
        {
            Value = new byte[16];
        }

        /// <summary>
        /// Leaves byte 13 to the identification, so no consecutive index is set.
        /// </summary>
        public CardNumberDefinition(byte[] driverIdent, CardReplacementIndexDefinition replacementIndx, CardRenewalIndexDefinition renewalIndx) : this()
        {
            DriverIdentification = driverIdent;
            CardReplacementIndex = replacementIndx;
            CardRenewalIndex = renewalIndx;
        }

        public CardNumberDefinition(byte[] ownerIdent, CardConsecutiveIndexDefinition consecIndx, CardReplacementIndexDefinition replacementIndx, CardRenewalIndexDefinition renewalIndx) : this()
        {
            OwnerIdentification = ownerIdent;
            CardConsecutiveIndex = consecIndx;
            CardReplacementIndex = replacementIndx;
            CardRenewalIndex = renewalIndx;
        }
    }
}
