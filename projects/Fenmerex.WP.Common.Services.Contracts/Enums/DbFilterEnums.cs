namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.Enums
{
    /// <summary>
    /// Static holder for enums used to filter database queries.
    /// </summary>
    public static class DbFilterEnums
    {
        public enum TachoTypeFilter
        {
            /// <summary>
            /// AllTachoTypes is the default filter of GetAllTachosFromDB.
            /// </summary>
            AllTachoTypes,
            /// <summary>
            /// Limits results to the tacho types offered for swap operations.
            /// </summary>
            AllTachoTypesForSwap,
            // The names the callers use: the provider's FilterRequired (the swap procedure) is what TachographSwap's
            // tacho select asks for (Fenmerex); ALL and NoFilter list every type.
            ALL = AllTachoTypes,
            FilterRequired = AllTachoTypesForSwap,
            NoFilter = AllTachoTypes,
            Fenmerex = AllTachoTypesForSwap,
        }
    }
}
