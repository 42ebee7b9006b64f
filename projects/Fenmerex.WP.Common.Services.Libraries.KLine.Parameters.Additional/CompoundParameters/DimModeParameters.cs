namespace Fenmerex.WP.Common.Services.Libraries.KLine.Parameters.Additional.CompoundParameters
{
    using ValueTuple = System.ValueTuple;

    /// <summary>
    /// Dim Mode Parameters.
    /// </summary>
    public class DimModeParameters
    {
        /// <summary>
        /// Two bytes. The preset is at offset 0 and the mode at offset 1, in the reverse of the
        /// order the properties are declared.
        /// </summary>
        private byte[] dimParameters = new byte[2];

        /// <summary>
        /// Gets or sets the dim parameters
        /// </summary>
        public byte[] DimParameters
        {
            get { return this.dimParameters; }
            set { this.dimParameters = value; }
        }

        /// <summary>
        /// Gets or sets the dim mode
        /// </summary>
        public byte DimMode
        {
            // Offset 1, not 0. Swapping the two offsets would exchange mode and preset on the
            // wire.
            get { return this.dimParameters[1]; }
            set { this.dimParameters[1] = value; }
        }

        /// <summary>
        /// Gets or sets the dim mode preset
        /// </summary>
        public byte DimModePreset
        {
            get { return this.dimParameters[0]; }
            set { this.dimParameters[0] = value; }
        }
    }
}
