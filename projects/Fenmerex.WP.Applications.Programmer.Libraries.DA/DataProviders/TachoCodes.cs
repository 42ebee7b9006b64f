namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    // Declared in no part; the values are the ones the other providers of part 134 test for the same thing.

    /// <summary>
    /// SE5000 software build types that keep the old format at version 7.6 (ReadModifyCanParametersDataProvider
    /// tests build types 1, 3 and 5 for the same rule).
    /// </summary>
    public enum EnumSoftawareBuildType : byte
    {
        eOEM = 1,
        eLCT_RMT = 3,
        eLCT_RMTandOEM = 5,
    }

    /// <summary>
    /// The customer types whose units answer in the old (BCD) date format: 4 and 71, as the calibration and
    /// settings providers and part 051 (0x04, 0x47) test them.
    /// </summary>
    public enum CustomerTypes
    {
        Solvefen = 4,
        Tellano = 71,
    }

    /// <summary>The card-support RDI (part 155's digital_RDI_CARDSUP, 0xFDB2).</summary>
    public enum CardSupportedRDIs : ushort
    {
        vuArchiveDownload = 0xFDB2,
    }
}
