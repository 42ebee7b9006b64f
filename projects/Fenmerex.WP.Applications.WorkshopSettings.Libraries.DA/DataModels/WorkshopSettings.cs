/*
 * Bundles the workshop's settings into one object: two nullable dates, with every other property a
 * string, and no validation or conversion. Numeric settings such as WarningCalibrationDue,
 * TyreCorrectionFactor and TotalMaintenance are kept as text here, the same form as the string
 * FieldValue of their single-setting models.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using System;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class WorkshopSettings : IWorkshopSettings
    { 
        public string StationNumber { get; set; }
     
        /// <summary>
        /// DateOfAproval and NextCalibrationDueDate only read and write the backing fields declared
        /// below, with no range check and no check on the order of the two dates.
        /// </summary>
        public DateTime? DateOfAproval
        {
            get
            {
                return myDateOfAproval;
            }
            set
            {
                myDateOfAproval = value;
            }
        }

        /// <summary>
        /// Both date fields start as null, which means no date is held; the string auto-properties
        /// also default to null, not to empty text.
        /// </summary>
        private DateTime? myDateCalibrationDue = null;
        private DateTime? myDateOfAproval = null;

        public string StationSealNumber { get; set; }

        public string WarningCalibrationDue { get; set; }
       
        public DateTime? NextCalibrationDueDate
        {
            get
            {
                return myDateCalibrationDue;
            }
            set
            {
                myDateCalibrationDue = value;
            }
        }

       public string TyreCorrectionFactor { get; set; }
        

        public string DigitalBenchTestType { get; set; }

        public string RollingRoadType { get; set; }
       
        public string RollingRoadTestSpeed { get; set; }
       
        public string FixedDistanceLength { get; set; }
        
        public string FixedDistanceRunTolerance { get; set; }
      
         public string FixedDistance1NumberOfRuns { get; set; }
       
        public string FixedDistance2NumberOfRuns { get; set; }
       
        public string AnalogueBenchTestType { get; set; }
    
        public string ConfigureAnalogueBenchTest { get; set; }
      
        public string CurrentMaintenance { get; set; }
        
        public string TotalMaintenance { get; set; }

    }
}
