namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Address bytes plus the code page used to read them.
    /// </summary>
    interface IAddressDefinition
    {
        /// <summary>
        /// byte array of address
        /// </summary>
        byte[] Address { get; set; }
        /// <summary>
        /// contains coded character set information
        /// </summary>
        byte CodePage { get; set; }
    }
}
