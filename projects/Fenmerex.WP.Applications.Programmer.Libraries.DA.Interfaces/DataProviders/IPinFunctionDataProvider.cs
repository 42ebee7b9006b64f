/*
 * PIN verification with separate cancel and stop calls, and a card check that takes the required
 * TachoInsertedCardType and a tachograph id and returns a TachoInsertedCardType.
 * CheckCardInsertedInProgress is settable; Disposing is read-only.
 */
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public interface IPinFunctionDataProvider
    {
        bool VerifyPin(string pinNumber);

        void CancelComms();

        void StopVerifyPin();

        bool CheckCardInsertedInProgress { get; set; }

        bool Disposing { get; }

        TachoInsertedCardType CheckCardInserted(TachoInsertedCardType requiredCardType, string tachoNameId);
    }
}
