/*
 * Holds a driving licence's issuing authority name, issuing nation and licence number.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.BaseClasses;
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class CardDrivingLicenceInformationDefinition : ICardDrivingLicenceInformationDefinition
    {
        NameDefinition drivingLicenceIssuingAuthority;
        public NameDefinition DrivingLicenceIssuingAuthority
        {
            get { return drivingLicenceIssuingAuthority; }
            set { drivingLicenceIssuingAuthority = value; }
        }

        NationNumericDefinition drivingLicenceIssuingNation;
        public NationNumericDefinition DrivingLicenceIssuingNation
        {
            get { return drivingLicenceIssuingNation; }
            set { drivingLicenceIssuingNation = value; }
        }

        /// <summary>
        /// Unlike the other parts, the number is a bare byte array rather than a wrapper type. The
        /// property hands out and accepts the array itself, so callers who edit it edit this
        /// record.
        /// </summary>
        byte[] drivingLicenceNumber;
        public byte[] DrivingLicenceNumber
        {
            get { return drivingLicenceNumber; }
            set { drivingLicenceNumber = value; }
        }

        public CardDrivingLicenceInformationDefinition(NameDefinition authority,
            NationNumericDefinition nation,
            byte[] number)
        {
            drivingLicenceIssuingAuthority = authority;
            drivingLicenceIssuingNation = nation;
            drivingLicenceNumber = number;
        }

        /// <summary>
        /// Defaults to a new name, a new nation and sixteen zero bytes for the number; the other
        /// constructor keeps the given array at whatever length it has.
        /// </summary>
        public CardDrivingLicenceInformationDefinition()
        {
            drivingLicenceIssuingAuthority = new NameDefinition();
            drivingLicenceIssuingNation = new NationNumericDefinition();
            drivingLicenceNumber = new byte[16];
        }

    }
}
