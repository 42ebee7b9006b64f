namespace Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces
{
    /// <summary>
    /// Status bytes for the driver and co-driver slots.
    /// </summary>
    interface ICardSlotStatusDefinition
    {
        /// <summary>
        /// detailed status of co-driver
        /// </summary>
        byte CoDriverSlot { get; set; }
        /// <summary>
        /// detailed status of driver
        /// </summary>
        byte DriverSlot { get; set; }
    }
}
