/*
 * Keeps a vehicle registration number in one 14-byte array: byte 0 is the code page and bytes 1 to
 * 13 hold the number.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VehicleRegistrationNumberDefinition : MimicType<byte[]>, IVehicleRegistrationNumberDefinition
    {
        public byte CodePage
        {
            get { return Value[0]; }
            set { Value[0] = value; }
        }

        public byte[] VehicleRegNumber
        {
            get
            {
                // Returns a new 13-byte copy of bytes 1 to 13, so changing the result does not
                // change Value.
                byte[] returnValue = new byte[13];
                for (byte i = 0; i < returnValue.Length; i++)
                {
                    returnValue[i] = Value[i + 1];
                }

                return returnValue;
            }
            set
            {
                // Shifts each input byte up one slot. A 5-byte input fills positions 1 to 5 and
                // leaves 6 to 13 as they were; more than 13 bytes runs past index 13 and throws
                // IndexOutOfRangeException.
                for (byte i = 0; i < value.Length; i++)
                {
                    Value[i + 1] = value[i];
                }
            }
        }

        public VehicleRegistrationNumberDefinition()
        {
            Value = new byte[14];
        }

        /// <summary>
        /// this() runs first so the 14-byte array exists before the code page and number are
        /// written into it.
        /// </summary>
        public VehicleRegistrationNumberDefinition(byte codePg, byte[] reg) : this()
        {
            CodePage = codePg;
            VehicleRegNumber = reg;
        }
    }
}
