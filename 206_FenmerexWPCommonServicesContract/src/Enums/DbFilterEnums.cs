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
            ALL = 2,
            FilterRequired = 3,
            NoFilter = 4,
            Fenmerex,
        }
    }
}
