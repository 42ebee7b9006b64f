/*
 * Holds one set of calibration values as a plain data object behind ICalibrationSetting. It has
 * twelve properties, and each reads and writes its own private field with no checks or conversion.
 * Eight are integers, two are booleans, one is a double and one is a decimal.
 */
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels
{
    public class CalibrationSetting : ICalibrationSetting
    {
        /// <summary>
        /// Defaults to 0 until Id is set, as does every other int field here; the booleans default
        /// to false and the decimal to 0m.
        /// </summary>
        private int myId;
        private int myKFactor;
        private int myMaxLFactor;
        private int myNumberLMeasurements;
        private int myMaximumDiscard;
        private int myLFactAutoCorrThresh;
        /// <summary>
        /// The only double field; IxladexLinearFactor below is decimal, so the two factors keep
        /// different precision and rounding.
        /// </summary>
        private double myAutoCorrFact;
        private int myMultiplicationFactor;
        private int myIxladexGlobalFactor;
        private decimal myIxladexLinearFactor;
        private bool myIxladexRegisterSpeed;
        private bool myIxladexEnableCorrectionFactor;

        /// <summary>
        /// Setters store whatever they are given, so zero, negative or very large values pass
        /// through unchanged; no range is enforced anywhere in this class.
        /// </summary>
        public int Id { get { return myId; } set { myId = value; } }
        public int KFactor { get { return myKFactor; } set { myKFactor = value; } }
        public int MaxLFactor { get { return myMaxLFactor; } set { myMaxLFactor = value; } }
        public int NumberLMeasurements { get { return myNumberLMeasurements; } set { myNumberLMeasurements = value; } }
        public int MaximumDiscard { get { return myMaximumDiscard; } set { myMaximumDiscard = value; } }
        public int LFactAutoCorrThresh { get { return myLFactAutoCorrThresh; } set { myLFactAutoCorrThresh = value; } }
        public double AutoCorrFact { get { return myAutoCorrFact; } set { myAutoCorrFact = value; } }
        public int MultiplicationFactor { get { return myMultiplicationFactor; } set { myMultiplicationFactor = value; } }
        public int IxladexGlobalFactor { get { return myIxladexGlobalFactor; } set { myIxladexGlobalFactor = value; } }
        public decimal IxladexLinearFactor { get { return myIxladexLinearFactor; } set { myIxladexLinearFactor = value; } }
        public bool IxladexRegisterSpeed { get { return myIxladexRegisterSpeed; } set { myIxladexRegisterSpeed = value; } }
        public bool IxladexEnableCorrectionFactor { get { return myIxladexEnableCorrectionFactor; } set { myIxladexEnableCorrectionFactor = value; } }

    }
}
