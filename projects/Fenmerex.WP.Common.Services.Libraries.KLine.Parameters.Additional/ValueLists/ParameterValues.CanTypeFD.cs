namespace Kline.Parameters.Additional.ValueLists
{
    public partial class ParameterValues
    {
        /// <summary>
        /// The A-CAN type list of the QUARIREX_S2_DTCO_1X_REV5X (CAN FD), read by ManufacturerSelectionViewModel
        /// (part 177). No part holds its entries, so the table is empty and that model's CAN filter offers none.
        /// </summary>
        public Values[] aCanTypeFD = { };
    }
}
