/*
 * Represents one company activity entry: an activity type byte, the time it happened, a full card
 * number, a vehicle registration and a download period given by begin and end times. Every part is
 * a private field behind a read-write property, and the type is offered through
 * ICompanyActivityRecordDefinition. One constructor takes all six parts, and the other creates
 * empty ones.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    //ICompanyActivityRecord
    public class CompanyActivityRecordDefinition : ICompanyActivityRecordDefinition
    {
        private CompanyActivityTypeDefinition companyActivityType;
        public CompanyActivityTypeDefinition CompanyActivityType
        {
            get { return companyActivityType; }
            set { companyActivityType = value; }
        }

        private TimeRealDefinition companyActivityTime;
        public TimeRealDefinition CompanyActivityTime
        {
            get { return companyActivityTime; }
            set { companyActivityTime = value; }
        }

        /// <summary>
        /// The card-number field is declared before the registration field while its property comes
        /// after. Both constructors set each field by name, so this order does not affect any
        /// value.
        /// </summary>
        private FullCardNumberDefinition cardNumberInformation;
        private VehicleRegistrationIdentificationDefinition vehicleRegistrationInformation;
        public VehicleRegistrationIdentificationDefinition VehicleRegistrationInformation
        {
            get { return vehicleRegistrationInformation; }
            set { vehicleRegistrationInformation = value; }
        }
        public FullCardNumberDefinition CardNumberInformation
        {
            get { return cardNumberInformation; }
            set { cardNumberInformation = value; }
        }
        /// <summary>
        /// Begin and end are separate values; nothing here checks that begin is not later than end.
        /// </summary>
        private TimeRealDefinition downloadPeriodBegin;
        public TimeRealDefinition DownloadPeriodBegin
        {
            get { return downloadPeriodBegin; }
            set { downloadPeriodBegin = value; }
        }
        private TimeRealDefinition downloadPeriodEnd;
        public TimeRealDefinition DownloadPeriodEnd
        {
            get { return downloadPeriodEnd; }
            set { downloadPeriodEnd = value; }
        }

        /// <summary>
        /// Each argument is assigned directly to its field, shared with the caller and not checked
        /// for null.
        /// </summary>
        public CompanyActivityRecordDefinition(CompanyActivityTypeDefinition actType, TimeRealDefinition actTime,
            FullCardNumberDefinition cardNumInf, VehicleRegistrationIdentificationDefinition vehicleRegInfo,
            TimeRealDefinition dlPeriodBegin, TimeRealDefinition dlPeriodEnd)
        {
            this.companyActivityType = actType;
            this.companyActivityTime = actTime;
            this.cardNumberInformation = cardNumInf;
            this.vehicleRegistrationInformation = vehicleRegInfo;
            this.downloadPeriodBegin = dlPeriodBegin;
            this.downloadPeriodEnd = dlPeriodEnd;
        }

        /// <summary>
        /// The two download-period times are separate new TimeRealDefinition objects, so setting
        /// one never alters the other.
        /// </summary>
        public CompanyActivityRecordDefinition()
        {
            this.companyActivityType = new CompanyActivityTypeDefinition();
            this.companyActivityTime = new TimeRealDefinition();
            this.cardNumberInformation = new FullCardNumberDefinition();
            this.vehicleRegistrationInformation = new VehicleRegistrationIdentificationDefinition();
            this.downloadPeriodBegin = new TimeRealDefinition();
            this.downloadPeriodEnd = new TimeRealDefinition();
        }
    }
}
