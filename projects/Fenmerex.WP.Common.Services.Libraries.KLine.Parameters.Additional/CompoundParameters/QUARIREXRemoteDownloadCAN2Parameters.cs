namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using SysConvert = System.Convert;

    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// QUARIREX Remote Download can2 Parameters.
    /// </summary>
    public class QUARIREXRemoteDownloadCAN2Parameters
    {
        /// <summary>
        /// A 16-bit flag word. Only bit 0 and bit 6 have accessors, and all other bits are kept
        /// unchanged when either flag is set.
        /// </summary>
        private ushort quarirexRemoteDownloadCAN2;

        /// <summary>
        /// Gets or sets the quarirexRemoteDownloadCAN2 parameters.
        /// </summary>
        public ushort QUARIREXRemoteDownloadCAN2
        {
            get { return this.quarirexRemoteDownloadCAN2; }
            set { this.quarirexRemoteDownloadCAN2 = value; }
        }

        /// <summary>
        /// Gets or sets the CAN 2 TC01 On Off.
        /// </summary>
        public bool CAN2TC01OnOff
        {
            get 
            {
                // Any nonzero masked value is true. For example, 0x0041 reads as true here.
                return SysConvert.ToBoolean(this.quarirexRemoteDownloadCAN2 & 0x01);
            }

            set 
            {
                // Clears bit 0 with 0xFFFE, then ORs in 0 or 1. For example, setting true on
                // 0x0040 gives 0x0041.
                this.quarirexRemoteDownloadCAN2 = (ushort)((this.quarirexRemoteDownloadCAN2 & 0xFFFE) | SysConvert.ToUInt16(value));
            }
        }

        /// <summary>
        /// Gets or sets the CAN 2 wake up on D3.
        /// </summary>
        public bool CAN2WakeUpOnD3
        {
            get 
            {
                // Bit 6 is the mask 0x40.
                return SysConvert.ToBoolean(this.quarirexRemoteDownloadCAN2 & 0x40);
            }

            set 
            {
                // Clears bit 6 with 0xFFBF, then ORs in the bool shifted left by 6. For example,
                // setting true on 0x0001 gives 0x0041.
                this.quarirexRemoteDownloadCAN2 = (ushort)((this.quarirexRemoteDownloadCAN2 & 0xFFBF | (SysConvert.ToUInt16(value) << 6)));
            }
        }
    }
}
