using Fenmerex.WP.Common.PowerManagement.Enum;

namespace Fenmerex.WP.Common.PowerManagement
{
    /// <summary>
    /// Value type: each copy is an independent snapshot, so setting a property on a copy never
    /// changes the original. Setters are internal, so code outside this assembly can only read, and
    /// default(BatteryStatus) reads as no battery, not charging, zero percent and zero seconds.
    /// </summary>
    public struct BatteryStatus
    {
        private bool batteryPresent;
        /// <summary>
        /// Gets a value indicating whether a battery is present.
        /// </summary>
        public bool BatteryPresent 
        {
            get { return batteryPresent; }
            internal set { batteryPresent = value; }
        }

        private bool charging;
        /// <summary>
        /// Gets a value indicating whether the battery is charging.
        /// </summary>
        public bool Charging
        {
            get { return charging; }
            internal set { charging = value; }
        }

        private BatteryFlag batteryFlag;
        /// <summary>
        /// Gets a BatteryFlag indicating the battery charge status.
        /// </summary>
        public BatteryFlag BatteryFlag
        {
            get { return batteryFlag; }
            internal set { batteryFlag = value; }
        }

        /// <summary>
        /// As a byte this can hold up to 255, so nothing in this type caps it at 100.
        /// </summary>
        private byte batteryLifePercent;
        /// <summary>
        /// Gets an integer that represents the percentage of full battery charge remaining.
        /// </summary>
        public byte BatteryLifePercent
        {
            get { return batteryLifePercent; }
            internal set { batteryLifePercent = value; }
        }

        /// <summary>
        /// Zero here, as in a default instance, means no seconds left, not unknown; only -1 marks
        /// unknown.
        /// </summary>
        private int batteryLifeTime;
        /// <summary>
        /// Gets an integer that represents the number of seconds of battery life remaining,
        /// or -1 if remaining seconds are unknown.
        /// </summary>
        public int BatteryLifeTime
        {
            get { return batteryLifeTime; }
            internal set { batteryLifeTime = value; }
        }

        private PowerSourceType lineStatus;
        /// <summary>
        /// Gets a PowerSourceType value indicating the power line status.
        /// </summary>
        public PowerSourceType LineStatus
        {
            get { return lineStatus; }
            internal set { lineStatus = value; }
        }

    }
}
