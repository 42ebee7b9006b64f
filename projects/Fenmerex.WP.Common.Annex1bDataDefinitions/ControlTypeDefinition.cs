/*
 * Wraps one byte whose top four bits, from bit 7 down to bit 4, act as flags. Each property reads
 * or sets only its own bit, and no property here touches the lower four bits.
 */
using System;
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class ControlTypeDefinition : MimicType<byte>, IControlTypeDefinition
    {
        public Boolean CardDownloading
        {
            // Masking with 0x80 gives 128 or 0 as an int, and Convert.ToBoolean turns any non-zero
            // int into true.
            get { return Convert.ToBoolean(this.Value & 0x80);; }
            // Clears bit 7 with 0x7f, then ORs in 1 or 0 shifted left by 7. For example, Value
            // 0x25 with true becomes 0xA5. The other setters work the same way with their own bit
            // and mask.
            set { this.Value = (byte)((this.Value & 0x7f) | (Convert.ToByte(value) << 7)); }
        }

        public Boolean VuDownloading
        {
            get { return Convert.ToBoolean(this.Value & 0x40); ; }
            set { this.Value = (byte)((this.Value & 0xbf) | (Convert.ToByte(value) << 6)); }
        }

        public Boolean Printing
        {
            get { return Convert.ToBoolean(this.Value & 0x20); ; }
            set { this.Value = (byte)((this.Value & 0xdf) | (Convert.ToByte(value) << 5)); }
        }

        public Boolean Display
        {
            get { return Convert.ToBoolean(this.Value & 0x10); ; }
            set { this.Value = (byte)((this.Value & 0xef) | (Convert.ToByte(value) << 4)); }
        }

        public ControlTypeDefinition() 
        {
            this.Value = 0;
        }

        public ControlTypeDefinition(byte initVal)
        {
            this.Value = initVal;
        }
    }
}
