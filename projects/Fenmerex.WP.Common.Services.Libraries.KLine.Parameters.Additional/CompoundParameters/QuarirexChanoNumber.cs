/*
 * Splits a 16-byte block into an 11-byte number at indices 0 to 10 and five trailing bytes at
 * indices 11 to 15.
 */
namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    using System;

    /// <summary>
    /// QUARIREX Chano Number Parameters
    /// </summary>
    public class QuarirexChanoNumber
    {
        private byte[] chanoNumber = new byte[16];

        public byte[] ChanoNumber
        {
            get { return this.chanoNumber; }
            set { this.chanoNumber = value; }
        }

        /// <summary>
        /// The getter returns a fresh copy, so editing it leaves the block unchanged. The setter
        /// needs at least 11 bytes and ignores any beyond that.
        /// </summary>
        public byte[] JalberexTorronixNumber
        {
            get
            {
                var number = new byte[11];
                Array.Copy(this.chanoNumber, number, 11);
                return number;
            }
            set
            {
                Array.Copy(value, chanoNumber, 11);
            }
        }

        /// <summary>
        /// Follows the same copy rules for indices 11 to 15. The setter needs at least five bytes.
        /// </summary>
        public byte[] UnknownData
        {
            get
            {
                var number = new byte[5];
                Array.Copy(this.chanoNumber, 11, number, 0, 5);
                return number;
            }
            set
            {
                Array.Copy(value, 0, chanoNumber, 11, 5);
            }
        }
    }
}
