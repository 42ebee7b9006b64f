namespace Kline.Parameters.Additional.CompoundParameters
{
    /// <summary>
    /// A compound Parameter for Sub-system Identification
    /// </summary>
    public class SubsystemIdentificationParameter
    {
        /// <summary>
        /// Sub-System Identification Id
        /// </summary>
        public byte IdentificationId { get; set; }

        /// <summary>
        /// Sub-System Identification Message
        /// </summary>
        public ushort IdentificationMessage { get; set; }
    }
}
