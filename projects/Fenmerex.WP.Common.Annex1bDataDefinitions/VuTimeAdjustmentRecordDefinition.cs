/*
 * Describes one clock adjustment: the time before and after it, plus the name, address and card
 * number of the workshop that made it. Each property has a plain backing field with an unchecked
 * setter. The parameterless constructor gives each of the five fields a new default instance. The
 * other constructor stores its arguments in this order: old time, new time, name, address, card
 * number.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuTimeAdjustmentRecordDefinition : IVuTimeAdjustmentRecordDefinition
    {
        /// <summary>
        /// Holds the clock value before the adjustment; NewTimeValue holds the value after it.
        /// </summary>
        private TimeRealDefinition oldTimeValue;
        public TimeRealDefinition OldTimeValue
        {
            get { return oldTimeValue; }
            set { oldTimeValue = value; }
        }

        private TimeRealDefinition newTimeValue;
        public TimeRealDefinition NewTimeValue
        {
            get { return newTimeValue; }
            set { newTimeValue = value; }
        }

        private NameDefinition workshopName;
        public NameDefinition WorkshopName
        {
            get { return workshopName; }
            set { workshopName = value; }
        }

        private AddressDefinition workshopAddress;
        public  AddressDefinition WorkshopAddress
        {
            get { return workshopAddress; }
            set { workshopAddress = value; }
        }

        private FullCardNumberDefinition workshopCardNumber;
        public  FullCardNumberDefinition WorkshopCardNumber
        {
            get { return workshopCardNumber; }
            set { workshopCardNumber = value; }
        }

        /// <summary>
        /// Both time parameters share the TimeRealDefinition type, so swapping oldTime and newTime
        /// still compiles but records the adjustment backwards.
        /// </summary>
        public VuTimeAdjustmentRecordDefinition(TimeRealDefinition oldTime, TimeRealDefinition newTime, NameDefinition name, AddressDefinition address, FullCardNumberDefinition cardNum)
        {
            this.oldTimeValue = oldTime;
            this.newTimeValue = newTime;
            this.workshopName = name;
            this.workshopAddress = address;
            this.workshopCardNumber = cardNum;
        }

        public VuTimeAdjustmentRecordDefinition()
        {
            this.oldTimeValue = new TimeRealDefinition();
            this.newTimeValue = new TimeRealDefinition();
            this.workshopName = new NameDefinition();
            this.workshopAddress = new AddressDefinition();
            this.workshopCardNumber = new FullCardNumberDefinition();
        }
    }
}
