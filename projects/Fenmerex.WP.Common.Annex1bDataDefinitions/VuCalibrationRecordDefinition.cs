/*
 * Holds every value one calibration record keeps: its purpose, the workshop's name, address, card
 * number and card expiry, the vehicle identification and registration,
 * WVehicleCharacteristicConstant, KConstantOfRecordingEquipment, LTyreCircumference and tyre size,
 * the authorised speed, the old and new odometer and time values, and the next calibration date.
 * Each value lives in its own wrapper object behind a plain read-write property with no checks.
 * The full constructor takes all seventeen parts in declaration order, and the parameterless one
 * gives each field its own new default instance.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class VuCalibrationRecordDefinition : IVuCalibrationRecordDefinition
    {
        private CalibrationPurposeDefinition calibrationPurpose;
        public CalibrationPurposeDefinition CalibrationPurpose
        {
            get { return calibrationPurpose; }
            set { calibrationPurpose = value; }
        }

        private NameDefinition workshopName;
        public NameDefinition WorkshopName
        {
            get { return workshopName; }
            set { workshopName = value; }
        }

        private AddressDefinition workshopAddress;
        public AddressDefinition WorkshopAddress
        {
            get { return workshopAddress; }
            set { workshopAddress = value; }
        }

        private FullCardNumberDefinition workshopCardNumber;
        public FullCardNumberDefinition WorkshopCardNumber
        {
            get { return workshopCardNumber; }
            set { workshopCardNumber = value; }
        }

        /// <summary>
        /// A TimeRealDefinition, so the expiry is held as the same unsigned 32-bit time value as
        /// the old, new and next calibration times.
        /// </summary>
        private TimeRealDefinition workshopCardExpiryDate;
        public TimeRealDefinition WorkshopCardExpiryDate
        {
            get { return workshopCardExpiryDate; }
            set { workshopCardExpiryDate = value; }
        }

        /// <summary>
        /// Defaults to the 17-byte array built by VehicleIdentificationNumberDefinition.
        /// </summary>
        private VehicleIdentificationNumberDefinition vehicleIdentificationNumber;
        public VehicleIdentificationNumberDefinition VehicleIdentificationNumber
        {
            get { return vehicleIdentificationNumber; }
            set { vehicleIdentificationNumber = value; }
        }

        /// <summary>
        /// Nested identity; its default carries a 14-byte registration number buffer whose first
        /// byte is the code page.
        /// </summary>
        private VehicleRegistrationIdentificationDefinition vehicleRegistrationIdentification;
        public VehicleRegistrationIdentificationDefinition VehicleRegistrationIdentification
        {
            get { return vehicleRegistrationIdentification; }
            set { vehicleRegistrationIdentification = value; }
        }

        private WVehicleCharacteristicConstantDefinition wVehicleCharacteristicConstant;
        public WVehicleCharacteristicConstantDefinition WVehicleCharacteristicConstant
        {
            get { return wVehicleCharacteristicConstant; }
            set { wVehicleCharacteristicConstant = value; }
        }

        private KConstantOfRecordingEquipmentDefinition kConstantOfRecordingEquipment;
        public KConstantOfRecordingEquipmentDefinition KConstantOfRecordingEquipment
        {
            get { return kConstantOfRecordingEquipment; }
            set { kConstantOfRecordingEquipment = value; }
        }

        private LTyreCircumferenceDefinition lTyreCircumference;
        public LTyreCircumferenceDefinition LTyreCircumference
        {
            get { return lTyreCircumference; }
            set { lTyreCircumference = value; }
        }

        /// <summary>
        /// Defaults to 15 new bytes; a caller-supplied TyreSizeDefinition may hold an array of any
        /// length.
        /// </summary>
        private TyreSizeDefinition tyreSize;
        public TyreSizeDefinition TyreSize
        {
            get { return tyreSize; }
            set { tyreSize = value; }
        }

        /// <summary>
        /// Wraps a SpeedDefinition, so the authorised speed ends in a single byte and cannot exceed
        /// 255.
        /// </summary>
        private SpeedAuthorisedDefinition authorisedSpeed;
        public SpeedAuthorisedDefinition AuthorisedSpeed
        {
            get { return authorisedSpeed; }
            set { authorisedSpeed = value; }
        }

        /// <summary>
        /// The old and new odometer values share a type, so only the names old and new tell the two
        /// readings apart.
        /// </summary>
        private OdometerShortDefinition oldOdometerValue;
        public OdometerShortDefinition OldOdometerValue
        {
            get { return oldOdometerValue; }
            set { oldOdometerValue = value; }
        }

        private OdometerShortDefinition newOdometerValue;
        public OdometerShortDefinition NewOdometerValue
        {
            get { return newOdometerValue; }
            set { newOdometerValue = value; }
        }

        /// <summary>
        /// The old time, new time and next calibration date are all TimeRealDefinition, so mixing
        /// them up compiles without any warning.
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

        private TimeRealDefinition nextCalibrationDate;
        public TimeRealDefinition NextCalibrationDate
        {
            get { return nextCalibrationDate; }
            set { nextCalibrationDate = value; }
        }

        /// <summary>
        /// Stores seventeen parameters in the order shown, several of the same type in a row (two
        /// odometer values, then three times), so an argument in the wrong slot is not caught. Each
        /// reference is kept as given, without copying, so one object passed for two slots is
        /// shared by both properties, and a change through either shows in the other.
        /// </summary>
        public VuCalibrationRecordDefinition(
            CalibrationPurposeDefinition calPurp,
            NameDefinition wsName,
            AddressDefinition wsAddr,
            FullCardNumberDefinition wsCardNum,
            TimeRealDefinition wsCardExp,
            VehicleIdentificationNumberDefinition vin,
            VehicleRegistrationIdentificationDefinition vRegId,
            WVehicleCharacteristicConstantDefinition wFact,
            KConstantOfRecordingEquipmentDefinition kFact,
            LTyreCircumferenceDefinition lFact,
            TyreSizeDefinition tSize,
            SpeedAuthorisedDefinition authSpeed,
            OdometerShortDefinition oldOdo,
            OdometerShortDefinition newOdo,
            TimeRealDefinition oldTime,
            TimeRealDefinition newTime,
            TimeRealDefinition nextCalibDate)
        {
            CalibrationPurpose = calPurp;
            WorkshopName = wsName;
            WorkshopAddress = wsAddr;
            WorkshopCardNumber = wsCardNum;
            WorkshopCardExpiryDate = wsCardExp;
            VehicleIdentificationNumber = vin;
            VehicleRegistrationIdentification = vRegId;
            WVehicleCharacteristicConstant = wFact;
            KConstantOfRecordingEquipment = kFact;
            LTyreCircumference = lFact;
            TyreSize = tSize;
            AuthorisedSpeed = authSpeed;
            OldOdometerValue = oldOdo;
            NewOdometerValue = newOdo; 
            OldTimeValue = oldTime; 
            NewTimeValue = newTime;
            NextCalibrationDate = nextCalibDate;
        }

        /// <summary>
        /// Every field gets a distinct instance, even the five TimeRealDefinition ones, so editing
        /// the old time object cannot alter the new time. Time values and the authorised speed
        /// start at 0.
        /// </summary>
        public VuCalibrationRecordDefinition()
        {
            calibrationPurpose = new CalibrationPurposeDefinition();
            workshopName = new NameDefinition();
            workshopAddress = new AddressDefinition();
            workshopCardNumber = new FullCardNumberDefinition();
            workshopCardExpiryDate = new TimeRealDefinition();
            vehicleIdentificationNumber = new VehicleIdentificationNumberDefinition();
            vehicleRegistrationIdentification = new VehicleRegistrationIdentificationDefinition();
            wVehicleCharacteristicConstant = new WVehicleCharacteristicConstantDefinition();
            kConstantOfRecordingEquipment = new KConstantOfRecordingEquipmentDefinition();
            lTyreCircumference = new LTyreCircumferenceDefinition();
            tyreSize = new TyreSizeDefinition();
            authorisedSpeed = new SpeedAuthorisedDefinition();
            oldOdometerValue = new OdometerShortDefinition();
            newOdometerValue = new OdometerShortDefinition();
            oldTimeValue = new TimeRealDefinition();
            newTimeValue = new TimeRealDefinition();
            nextCalibrationDate = new TimeRealDefinition();
        }
    }
}
