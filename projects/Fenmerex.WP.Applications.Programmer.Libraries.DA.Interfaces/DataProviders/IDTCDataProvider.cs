/*
 * DTC access: opening DTC mode with or without a programming session, reading the VIN and a
 * summary count, fetching detail for one DTC number, clearing all DTCs, cancelling and closing.
 * Most of these calls take the tachograph name as a string.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface IDTCDataProvider
    {
        int NoOfActiveDTCs { get; }

        DTCSummaryInfo StatusList { get; }

        bool OpenDTCMode();

        /// <param name="programmingSessionRequired"></param> set this value to true if tacho is K1324
        bool OpenDTCMode(bool programmingSessionRequired);

        string GetVinFromTacho(string tacho);

        bool CloseDTCMode(string tacho);

        void CancelComms();

        int GetDTCSummary(string tacho);

        DTCSummaryInfo GetDTCDetail(string tacho, int DTCnumber);

        bool ClearAllDTCs(string tacho);
    }
}
