/*
 * Pairs a tacho name with an ECU serial number. Both fields are readonly and set only by the
 * constructor, and a default instance leaves both null.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.Structs
{
    public struct TachoIdentity
    {
        #region PROPERTIES

        public readonly string TachoName;
        public readonly string EcuSerialNumber;

        #endregion

        #region CONSTRUCTOR

        public TachoIdentity(
            string tachoName,
            string ecuSerialNumber)
        {
            TachoName = tachoName;
            EcuSerialNumber = ecuSerialNumber;
        }

        #endregion
    }
}
