/*
 * Holds how one read/modify parameter may be entered: keyboard data type and input mode, text
 * length bounds, numeric range, precision and step, or a list of checkbox options when the
 * parameter is a bit field. The range, precision and step setters raise events so listeners can
 * react to new limits. The constructors write backing fields directly and raise nothing. Precision
 * depends on DataType, so DataType must be set first. The alias properties near the end forward to
 * the main properties and so raise the same events.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.XCut.EventArgs;

namespace Fenmerex.WP.Common.XCut.DTO
{
    public class ReadModifyParameterMetadata
    {
        /// <summary>
        /// Precision given to decimal parameters by the first constructor; other data types start
        /// at 0.
        /// </summary>
        private const int DEFAULT_PRECISION = 1;

        public KeyboardDataType DataType { get; set; }
        public KeyboardInputType KeyboardKeyboardInputType { get; set; }

        /// <summary>
        /// Set only by the bit-field constructor; when true, BitFieldParameterData and
        /// BitFieldParameterWarnings describe the input in place of the numeric limits.
        /// </summary>
        public bool ParameterIsBitField { get; set; }
        public List<CheckboxData> BitFieldParameterData { get; set; }
        public List<CheckboxWarning> BitFieldParameterWarnings { get; set; }

        private double _maxValue;
        public double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                // The event is raised before the field is written, so a handler that reads
                // MaxValue still sees the old limit and must take the new one from the event's
                // ValidationValue.
                OnMaxValueValidationChanged(new ReadModifyMetadataValidationValueChangedEventArgs(value));
                _maxValue = value;
            }
        }
        public int MaxParameterLength { get; set; }
        
        public int MinParameterLength { get; set; }
        private double _minValue;
        
        public double MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                // Same order as MaxValue: handlers see the new minimum only in the event args.
                OnMinValueValidationChanged(new ReadModifyMetadataValidationValueChangedEventArgs(value));
                _minValue = value;
            }
        }

        private int _precision;
        public int Precision
        {
            get
            {
                return _precision;
            }
            set
            {
                // Non-decimal types always store 0, so setting Precision before DataType becomes
                // Decimal loses the value; for example, Precision = 2 followed by DataType =
                // Decimal leaves 0. The event below carries the value passed in, not the stored
                // one.
                if (DataType != KeyboardDataType.Decimal)
                    _precision = 0;
                else
                    _precision = value;

                OnPrecisionChanged(new ReadModifyMetadataPrecisionChangedEventArgs(value));
            }
        }

        private int _steps;
        public int Steps
        {
            get
            {
                return _steps;
            }
            set
            {
                // Here the field is stored before StepsChanged fires, so handlers that read Steps
                // see the new value.
                _steps = value;
                OnStepsChanged(new ReadModifyMetadataStepsChangedEventArgs(value));
            }
        }

        #region Constructor

        /// <summary>
        /// The defaults of -1 for maxParameterLength, minValue and maxValue are stored as given,
        /// and nothing checks that min is below max. Fields are written directly, so no events
        /// fire.
        /// </summary>
        public ReadModifyParameterMetadata(KeyboardDataType dataType = default(KeyboardDataType), int minParameterLength = 0, int maxParameterLength = -1, double minValue = -1, double maxValue = -1, KeyboardInputType keyboardKeyboardInputType = default(KeyboardInputType))
        {
            DataType =  dataType;
            if (dataType == KeyboardDataType.Decimal)
                _precision = DEFAULT_PRECISION;
           
            MinParameterLength = minParameterLength;
            MaxParameterLength = maxParameterLength;
            
            _minValue = minValue;
            _maxValue = maxValue;

            KeyboardKeyboardInputType = keyboardKeyboardInputType;
        }

        /// <summary>
        /// Builds bit-field metadata. DataType keeps its default, Precision and the numeric limits
        /// stay 0, and BitFieldParameterWarnings is null when no warnings are passed.
        /// </summary>
        public ReadModifyParameterMetadata(List<CheckboxData> inputOptions, ushort value, int maxParameterLength, List<CheckboxWarning> warnings = null)
        {
            BitFieldParameterWarnings = warnings;
            ParameterIsBitField = true;
            MaxParameterLength = maxParameterLength;
            BitFieldParameterData = inputOptions;
        }

        /// <summary>
        /// The property form CommonSE5000ParametersDataProvider.AdditionalTachoParameters.cs sets the limits in.
        /// </summary>
        public KeyboardDataType Format { get { return DataType; } set { DataType = value; } }
        /// <summary>
        /// These aliases hold no state of their own. LowerLimit and UpperLimit go through MinValue
        /// and MaxValue and so raise the value-changed events.
        /// </summary>
        public int NumberOfCharsForValue { get { return MinParameterLength; } set { MinParameterLength = value; } }
        public int StCharacterLimit { get { return MaxParameterLength; } set { MaxParameterLength = value; } }
        public double LowerLimit { get { return MinValue; } set { MinValue = value; } }
        public double UpperLimit { get { return MaxValue; } set { MaxValue = value; } }
        public KeyboardInputType KeyboardInputType { get { return KeyboardKeyboardInputType; } set { KeyboardKeyboardInputType = value; } }
        #endregion Constructor

        #region Events

        /// <summary>
        /// Each event passes this instance as sender and the new value in its args.
        /// </summary>
        public event EventHandler<ReadModifyMetadataPrecisionChangedEventArgs> PrecisionChanged;
        public event EventHandler<ReadModifyMetadataStepsChangedEventArgs> StepsChanged;
        public event EventHandler<ReadModifyMetadataValidationValueChangedEventArgs> MinLengthValidationChanged;
        public event EventHandler<ReadModifyMetadataValidationValueChangedEventArgs> MaxLengthValidationChanged;
        public event EventHandler<ReadModifyMetadataValidationValueChangedEventArgs> MinValueValidationChanged;
        public event EventHandler<ReadModifyMetadataValidationValueChangedEventArgs> MaxValueValidationChanged;

        /// <summary>
        /// Each raiser checks for subscribers first, since invoking a null delegate would throw.
        /// Being protected virtual, they let subclasses intercept a change.
        /// </summary>
        protected virtual void OnStepsChanged(ReadModifyMetadataStepsChangedEventArgs e)
        {
            if (StepsChanged != null) StepsChanged(this, e);
        }

        protected virtual void OnPrecisionChanged(ReadModifyMetadataPrecisionChangedEventArgs e)
        {
            if (PrecisionChanged != null) PrecisionChanged(this, e);
        }

        protected virtual void OnMinValueValidationChanged(ReadModifyMetadataValidationValueChangedEventArgs e)
        {
            if (MinValueValidationChanged != null) MinValueValidationChanged(this, e);
        }

        protected virtual void OnMaxValueValidationChanged(ReadModifyMetadataValidationValueChangedEventArgs e)
        {
            if (MaxValueValidationChanged != null) MaxValueValidationChanged(this, e);
        }

        protected virtual void OnMinLengthChanged(ReadModifyMetadataValidationValueChangedEventArgs e)
        {
            if (MinLengthValidationChanged != null) MinLengthValidationChanged(this, e);
        }

        protected virtual void OnMaxLengthChanged(ReadModifyMetadataValidationValueChangedEventArgs e)
        {
            if (MaxLengthValidationChanged != null) MaxLengthValidationChanged(this, e);
        }

        #endregion Events

    }
}
