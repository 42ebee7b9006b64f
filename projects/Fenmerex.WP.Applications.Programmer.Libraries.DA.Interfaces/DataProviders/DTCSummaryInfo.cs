/*
 * Mutable struct for a DTC summary: a byte count and status, byte time fields with an int year,
 * and an array of group and status pairs, one per DTC.
 */
namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders
{
    public struct DTCSummaryInfo
    {
        public byte numberOfDTC;
        public byte DTCstatus;
        public byte count;
        public byte seconds;
        public byte minutes;
        public byte hours;
        public byte months;
        public byte days;
        public int years;
        public DTCCodeStatus[] ListOfDTCAndStatus;

        public struct DTCCodeStatus
        {
            public int groupOfDTC;
            public byte statusOfDTC;
        };

        /// <summary>
        /// Only this constructor allocates ListOfDTCAndStatus; default(DTCSummaryInfo) leaves it
        /// null. For example, msglength 4 gives four zeroed pairs, and a negative length throws.
        /// Copies of the struct share the same array.
        /// </summary>
        public DTCSummaryInfo(int msglength)
        {
            numberOfDTC = 0;
            this.numberOfDTC = 0;
            this.DTCstatus = 0;
            this.count = 0;
            this.seconds = 0;
            this.minutes = 0;
            this.hours = 0;
            this.months = 0;
            this.days = 0;
            this.years = 0;
            ListOfDTCAndStatus = new DTCCodeStatus[msglength];
        }
    }
}
