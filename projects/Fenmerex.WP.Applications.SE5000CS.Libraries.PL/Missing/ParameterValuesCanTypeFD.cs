namespace Kline.Parameters.Additional.ValueLists
{
    /// <summary>
    /// ManufacturerSelectionViewModel (part 177) reads ParameterValues.aCanTypeFD, the CAN FD filter list of the
    /// QUARIREX_S2_DTCO_1X_REV5X, but ParameterValues (part 023) declares no such list and no part holds its values.
    /// Until the list is added to ParameterValues, the filter offers no entries.
    /// </summary>
    public static class ParameterValuesCanTypeFD
    {
        extension(ParameterValues values)
        {
            public ParameterValues.Values[] aCanTypeFD => new ParameterValues.Values[0];
        }
    }
}
