using Fenmerex.WP.Common.Annex1bDataDefinitions;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    /// <summary>
    /// Tacho Block used as abstraction storage of Annex1b data
    /// </summary>
    public class Annex1bTachoParameterBlock
    {

        #region Private Parameters

        /// <summary>
        /// Each definition is created in the constructor, so a new block never holds a null value
        /// until a setter assigns one.
        /// </summary>
        private WVehicleCharacteristicConstantDefinition wFactor;
        private KConstantOfRecordingEquipmentDefinition kFactor;
        private LTyreCircumferenceDefinition lfactor;
        private TyreSizeDefinition tyreSize;
        private VehicleIdentificationNumberDefinition vin;
        private VehicleRegistrationNumberDefinition vrn;
        private HighResOdometerDefinition odometer;

        private SpeedAuthorisedDefinition speedAuthorised;
        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the <see cref="Annex1bTachoParameterBlock"/> class.
        /// </summary>
        public Annex1bTachoParameterBlock()
        {
            // Every field gets a fresh empty definition so that callers can fill in values at once
            // without checking for null first.
            wFactor = new WVehicleCharacteristicConstantDefinition();
            kFactor = new KConstantOfRecordingEquipmentDefinition();
            lfactor = new LTyreCircumferenceDefinition();
            tyreSize = new TyreSizeDefinition();
            
            // The vehicle identity, registration and odometer definitions are also created here,
            // so the whole block can be read or written without any missing part.
            vin = new VehicleIdentificationNumberDefinition();
            vrn = new VehicleRegistrationNumberDefinition();
            odometer = new HighResOdometerDefinition();

            // The authorised speed definition is built along with the others, so every field of a
            // new block starts from the same initial state.
            speedAuthorised = new SpeedAuthorisedDefinition();
        }
        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets the w factor.
        /// </summary>
        /// <value>
        /// The w factor.
        /// </value>
        public WVehicleCharacteristicConstantDefinition WFactor
        {
            // The getter returns the stored instance itself, so any change made through it changes
            // this block.
            get { return this.wFactor; }
            // A setter can replace a definition with null, which ends the guarantee given by the
            // constructor.
            set { this.wFactor = value; }
        }

        /// <summary>
        /// Gets or sets the k factor.
        /// </summary>
        /// <value>
        /// The k factor.
        /// </value>
        public KConstantOfRecordingEquipmentDefinition KFactor
        {
            get { return this.kFactor; }
            set { this.kFactor = value; }
        }

        /// <summary>
        /// Gets or sets the l factor.
        /// </summary>
        /// <value>
        /// The l factor.
        /// </value>
        public LTyreCircumferenceDefinition LFactor
        {
            get { return this.lfactor; }
            set { this.lfactor = value; }
        }

        /// <summary>
        /// Gets or sets the size of the tyre.
        /// </summary>
        /// <value>
        /// The size of the tyre.
        /// </value>
        public TyreSizeDefinition TyreSize
        {
            get { return this.tyreSize; }
            set { this.tyreSize = value; }
        }

        public VehicleIdentificationNumberDefinition Vin
        {
            get { return vin; }
            set { vin = value; }
        }

        public VehicleRegistrationNumberDefinition Vrn
        {
            get { return vrn; }
            set { vrn = value; }
        }

        public HighResOdometerDefinition Odometer
        {
            get { return odometer; }
            set { odometer = value; }
        }

        public SpeedAuthorisedDefinition SpeedAuthorised
        {
            get { return speedAuthorised; }
            set { speedAuthorised = value; }
        }

        #endregion
    }
}
