/*
 * Holds one place record: the entry time, the entry type of the daily work period, the country,
 * the region and the vehicle odometer value. The parameterless constructor builds a default object
 * for every part, so a fresh record has no null properties and a zero odometer. The five-argument
 * constructor stores the given references without copying. If two records share one
 * TimeRealDefinition or OdometerShortDefinition, a change made through one record shows in the
 * other.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
	public class PlaceRecordDefinition : IPlaceRecordDefinition
	{
		TimeRealDefinition entryTime;
		EntryTypeDailyWorkPeriodDefinition entryTypeDailyWorkPeriod;
        NationNumericDefinition dailyWorkPeriodCountry;
        RegionNumericDefinition dailyWorkPeriodRegion;
		OdometerShortDefinition vehicleOdometerValue;

		public TimeRealDefinition EntryTime
		{
			get { return entryTime; }
			set { entryTime = value; }
		}
		public EntryTypeDailyWorkPeriodDefinition EntryTypeDailyWorkPeriod
		{
			get { return entryTypeDailyWorkPeriod; }
			set { entryTypeDailyWorkPeriod = value; }
		}
        public NationNumericDefinition DailyWorkPeriodCountry
		{
            get { return dailyWorkPeriodCountry; }
            set { dailyWorkPeriodCountry = value; }
		}
        public RegionNumericDefinition DailyWorkPeriodRegion
		{
            get { return dailyWorkPeriodRegion; }
            set { dailyWorkPeriodRegion = value; }
		}
		public OdometerShortDefinition VehicleOdometerValue
		{
			get { return vehicleOdometerValue; }
			set { vehicleOdometerValue = value; }
		}

		public PlaceRecordDefinition(TimeRealDefinition time, EntryTypeDailyWorkPeriodDefinition period, 
			NationNumericDefinition country, RegionNumericDefinition region, OdometerShortDefinition value) 
		{
			this.entryTime = time;
			this.entryTypeDailyWorkPeriod = period;
            this.dailyWorkPeriodCountry = country;
            this.dailyWorkPeriodRegion = region;
			// OdometerShortDefinition keeps only 24 bits when read, so a larger value passed in
			// loses its top byte.
			this.vehicleOdometerValue = value;
		}
		public PlaceRecordDefinition() 
		{
			this.entryTime = new TimeRealDefinition();
			this.entryTypeDailyWorkPeriod = new EntryTypeDailyWorkPeriodDefinition();
            this.dailyWorkPeriodCountry = new NationNumericDefinition();
            this.dailyWorkPeriodRegion = new RegionNumericDefinition();
			this.vehicleOdometerValue = new OdometerShortDefinition();
		}
	}
}
