/*
 * Records one calibration done with a workshop card. It holds the calibration purpose and the
 * vehicle's identification number and registration. It also holds the W, K and L constants, tyre
 * size, authorised speed, and the odometer and clock values before and after. Finally it holds the
 * next calibration date and the unit's part and serial numbers plus the sensor serial number. Each
 * of the sixteen values sits in a backing field behind a getter and setter that do no checking.
 * The parameterless constructor gives every field a fresh default instance, and the
 * sixteen-argument constructor stores its arguments as given.
 */
using Fenmerex.WP.Common.Annex1bDataDefinitions.Interfaces;

namespace Fenmerex.WP.Common.Annex1bDataDefinitions
{
    public class WorkshopCardCalibrationRecordDefinition : IWorkshopCardCalibrationRecordDefinition
    {
        private CalibrationPurposeDefinition calibrationPurpose;
        public CalibrationPurposeDefinition CalibrationPurpose
        {
            get { return calibrationPurpose; }
            set { calibrationPurpose = value; }
        }

        /// <summary>
        /// The vehicle is identified twice: by this identification number and by
        /// VehicleRegistration below.
        /// </summary>
        private VehicleIdentificationNumberDefinition vehicleIdentificationNumber;
        public VehicleIdentificationNumberDefinition VehicleIdentificationNumber
        {
            get { return vehicleIdentificationNumber; }
            set { vehicleIdentificationNumber = value; }
        }

        /// <summary>
        /// Uses the same registration type that the card event, fault and vehicle records use.
        /// </summary>
        private VehicleRegistrationIdentificationDefinition vehicleRegistration;
        public VehicleRegistrationIdentificationDefinition VehicleRegistration
        {
            get { return vehicleRegistration; }
            set { vehicleRegistration = value; }
        }

        /// <summary>
        /// Holds the W constant; its default instance holds 0, as set by the parameterless
        /// constructor of WVehicleCharacteristicConstantDefinition.
        /// </summary>
        private WVehicleCharacteristicConstantDefinition wVehicleCharacteristicConstant;
        public  WVehicleCharacteristicConstantDefinition WVehicleCharacteristicConstant
        {
            get { return wVehicleCharacteristicConstant; }
            set { wVehicleCharacteristicConstant = value; }
        }

        /// <summary>
        /// The K constant has its own wrapper type, distinct from the W and L wrappers.
        /// </summary>
        private KConstantOfRecordingEquipmentDefinition kConstantOfRecordingEquipment;
        public  KConstantOfRecordingEquipmentDefinition KConstantOfRecordingEquipment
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
        /// The tyre size is kept alongside LTyreCircumference as a separate TyreSizeDefinition.
        /// </summary>
        private TyreSizeDefinition tyreSize;
        public TyreSizeDefinition TyreSize
        {
            get { return tyreSize; }
            set { tyreSize = value; }
        }

        private SpeedAuthorisedDefinition authorisedSpeed;
        public SpeedAuthorisedDefinition AuthorisedSpeed
        {
            get { return authorisedSpeed; }
            set { authorisedSpeed = value; }
        }

        /// <summary>
        /// Holds the odometer reading before calibration; NewOdometerValue holds the reading after
        /// it. Both are OdometerShortDefinition, the type ICardVehicleRecordDefinition uses for its
        /// begin and end odometer values.
        /// </summary>
        private OdometerShortDefinition oldOdometerValue;
        public OdometerShortDefinition OldOdometerValue
        {
            get { return oldOdometerValue; }
            set { oldOdometerValue = value; }
        }

        private OdometerShortDefinition newOdometerValue;
        public  OdometerShortDefinition NewOdometerValue
        {
            get { return newOdometerValue; }
            set { newOdometerValue = value; }
        }

        /// <summary>
        /// Holds the clock before calibration and, in NewTimeValue, after it, both as
        /// TimeRealDefinition like the old and new values in VuTimeAdjustmentRecordDefinition.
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

        /// <summary>
        /// Holds the due date for the next calibration, also a TimeRealDefinition.
        /// </summary>
        private TimeRealDefinition nextCalibrationDate;
        public  TimeRealDefinition NextCalibrationDate
        {
            get { return nextCalibrationDate; }
            set { nextCalibrationDate = value; }
        }

        /// <summary>
        /// Holds the unit's part number, paired with VuSerialNumber below; SensorSerialNumber
        /// identifies the sensor.
        /// </summary>
        private VuPartNumberDefinition vuPartNumber;
        public VuPartNumberDefinition VuPartNumber
        {
            get { return vuPartNumber; }
            set { vuPartNumber = value; }
        }

        /// <summary>
        /// A VuSerialNumberDefinition built without arguments creates a fresh
        /// ExtendedSerialNumberDefinition, so this field's default Value is not null.
        /// </summary>
        private VuSerialNumberDefinition vuSerialNumber;
        public VuSerialNumberDefinition VuSerialNumber
        {
            get { return vuSerialNumber; }
            set { vuSerialNumber = value; }
        }

        private SensorSerialNumberDefinition sensorSerialNumber;
        public  SensorSerialNumberDefinition SensorSerialNumber
        {
            get { return sensorSerialNumber; }
            set { sensorSerialNumber = value; }
        }

        /// <summary>
        /// The argument order mirrors the field order. oldOdo and newOdo share a type, as do the
        /// three TimeRealDefinition arguments oldTime, newTime and nextCalib, so swapping any of
        /// them still compiles but stores the values in the wrong fields.
        /// </summary>
        public WorkshopCardCalibrationRecordDefinition(CalibrationPurposeDefinition purpose, VehicleIdentificationNumberDefinition vin,
            VehicleRegistrationIdentificationDefinition reg, WVehicleCharacteristicConstantDefinition wfact, 
            KConstantOfRecordingEquipmentDefinition kfact, LTyreCircumferenceDefinition lfact, TyreSizeDefinition tSize, 
            SpeedAuthorisedDefinition authSpeed, OdometerShortDefinition oldOdo, OdometerShortDefinition newOdo, 
            TimeRealDefinition oldTime, TimeRealDefinition newTime, TimeRealDefinition nextCalib, VuPartNumberDefinition vuPrtNum, 
            VuSerialNumberDefinition vuSerNum, SensorSerialNumberDefinition sensSerNum)
        {
            this.calibrationPurpose = purpose;
            this.vehicleIdentificationNumber = vin;
            this.vehicleRegistration = reg;
            this.wVehicleCharacteristicConstant = wfact;
            this.kConstantOfRecordingEquipment = kfact;
            this.lTyreCircumference = lfact;
            this.tyreSize = tSize;
            this.authorisedSpeed = authSpeed;
            this.oldOdometerValue = oldOdo;
            this.newOdometerValue = newOdo;
            this.oldTimeValue = oldTime;
            this.newTimeValue = newTime;
            this.nextCalibrationDate = nextCalib;
            this.vuPartNumber = vuPrtNum;
            this.vuSerialNumber = vuSerNum;
            this.sensorSerialNumber = sensSerNum;
        }

        /// <summary>
        /// Each of the sixteen fields gets its own new instance, so records built this way share no
        /// sub-objects.
        /// </summary>
        public WorkshopCardCalibrationRecordDefinition()
        {
            this.calibrationPurpose = new CalibrationPurposeDefinition();
            this.vehicleIdentificationNumber = new VehicleIdentificationNumberDefinition();
            this.vehicleRegistration = new VehicleRegistrationIdentificationDefinition();
            this.wVehicleCharacteristicConstant = new WVehicleCharacteristicConstantDefinition();
            this.kConstantOfRecordingEquipment = new KConstantOfRecordingEquipmentDefinition();
            this.lTyreCircumference = new LTyreCircumferenceDefinition();
            this.tyreSize = new TyreSizeDefinition();
            this.authorisedSpeed = new SpeedAuthorisedDefinition();
            this.oldOdometerValue = new OdometerShortDefinition();
            this.newOdometerValue = new OdometerShortDefinition();
            this.oldTimeValue = new TimeRealDefinition();
            this.newTimeValue = new TimeRealDefinition();
            this.nextCalibrationDate = new TimeRealDefinition();
            this.vuPartNumber = new VuPartNumberDefinition();
            this.vuSerialNumber = new VuSerialNumberDefinition();
            this.sensorSerialNumber = new SensorSerialNumberDefinition();
        }
    }
}
