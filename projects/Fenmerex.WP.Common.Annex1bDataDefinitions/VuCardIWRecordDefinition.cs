/*
 * Describes one card record: the card holder and card number, the card's expiry, the insertion
 * time and odometer, the slot, the withdrawal time and odometer, the previous vehicle, and a
 * manual input flag. Each part sits in its own wrapper behind a plain property. The full
 * constructor fills all ten in the order listed, and the parameterless one builds a separate
 * default for each.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuCardIWRecordDefinition : IVuCardIWRecordDefinition
    {
        private HolderNameDefinition cardHolderName;
        public HolderNameDefinition CardHolderName
        {
            get { return cardHolderName; }
            set { cardHolderName = value; }
        }

        private FullCardNumberDefinition fullCardNumber;
        public FullCardNumberDefinition FullCardNumber
        {
            get { return fullCardNumber; }
            set { fullCardNumber = value; }
        }

        /// <summary>
        /// Expiry, insertion and withdrawal times are all TimeRealDefinition: unsigned 32-bit
        /// values that start at 0 in a default record.
        /// </summary>
        private TimeRealDefinition cardExpiryDate;
        public TimeRealDefinition CardExpiryDate
        {
            get { return cardExpiryDate; }
            set { cardExpiryDate = value; }
        }

        private TimeRealDefinition cardInsertionTime;
        public TimeRealDefinition CardInsertionTime
        {
            get { return cardInsertionTime; }
            set { cardInsertionTime = value; }
        }

        /// <summary>
        /// The insertion and withdrawal odometer readings share one type, so only the property
        /// names keep them apart.
        /// </summary>
        private OdometerShortDefinition vehicleOdometerValueAtInsertion;
        public OdometerShortDefinition VehicleOdometerValueAtInsertion
        {
            get { return vehicleOdometerValueAtInsertion; }
            set { vehicleOdometerValueAtInsertion = value; }
        }

        private CardSlotStatusDefinition cardSlotNumber;
        public CardSlotStatusDefinition CardSlotNumber
        {
            get { return cardSlotNumber; }
            set { cardSlotNumber = value; }
        }

        private TimeRealDefinition cardWithdrawlTime;
        public TimeRealDefinition CardWithdrawlTime
        {
            get { return cardWithdrawlTime; }
            set { cardWithdrawlTime = value; }
        }

        private OdometerShortDefinition vehicleOdometerValueAtWithdrawl;
        public OdometerShortDefinition VehicleOdometerValueAtWithdrawl
        {
            get { return vehicleOdometerValueAtWithdrawl; }
            set { vehicleOdometerValueAtWithdrawl = value; }
        }

        private PreviousVehicleInfoDefinition previousVehicleInfo;
        public PreviousVehicleInfoDefinition PreviousVehicleInfo
        {
            get { return previousVehicleInfo; }
            set { previousVehicleInfo = value; }
        }

        private ManualInputFlagDefinition manualInputFlag;
        public ManualInputFlagDefinition ManualInputFlag
        {
            get { return manualInputFlag; }
            set { manualInputFlag = value; }
        }

        /// <summary>
        /// Arguments are stored in the order given, with no copy and no check. The three times and
        /// two odometer values sit among parameters of the same types, so a swapped pair compiles
        /// and only shows up as wrong data. Passing one object for two slots makes both properties
        /// share it.
        /// </summary>
        public VuCardIWRecordDefinition(
            HolderNameDefinition name,
            FullCardNumberDefinition cardNum,
            TimeRealDefinition expiry,
            TimeRealDefinition insertion,
            OdometerShortDefinition odoAtInsertion,
            CardSlotStatusDefinition slotNum,
            TimeRealDefinition withdrawlTime,
            OdometerShortDefinition odoAtWithdrawl, 
            PreviousVehicleInfoDefinition previousVeh,
            ManualInputFlagDefinition manInpFlg)
        {
            CardHolderName = name;
            FullCardNumber = cardNum;
            CardExpiryDate = expiry;
            CardInsertionTime = insertion;
            VehicleOdometerValueAtInsertion = odoAtInsertion;
            CardSlotNumber = slotNum;
            CardWithdrawlTime = withdrawlTime;
            VehicleOdometerValueAtWithdrawl = odoAtWithdrawl;
            PreviousVehicleInfo = previousVeh;
            ManualInputFlag = manInpFlg;
        }

        /// <summary>
        /// Each field gets its own new object, so the insertion and withdrawal entries never share
        /// an instance in a default record, and a change to one leaves the other untouched.
        /// </summary>
        public VuCardIWRecordDefinition()
        {
            cardHolderName = new HolderNameDefinition();
            fullCardNumber = new FullCardNumberDefinition();
            cardExpiryDate = new TimeRealDefinition();
            cardInsertionTime = new TimeRealDefinition();
            vehicleOdometerValueAtInsertion = new OdometerShortDefinition();
            cardSlotNumber = new CardSlotStatusDefinition();
            cardWithdrawlTime = new TimeRealDefinition();
            vehicleOdometerValueAtWithdrawl = new OdometerShortDefinition();
            previousVehicleInfo = new PreviousVehicleInfoDefinition();
            manualInputFlag = new ManualInputFlagDefinition();
        }
    }
}
