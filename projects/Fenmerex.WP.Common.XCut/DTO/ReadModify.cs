/*
 * Holds one editable parameter as text, keeps that text inside the limits its metadata sets, and
 * tracks edits for saving. A write through Value normalises the decimal separator, marks the
 * matching value-list entry, records the previous text and the dirty flag, and then runs Validate.
 * Validate clamps to the maximum and minimum and snaps to steps, in hex or decimal by keyboard
 * type, then cuts to the maximum length; all of this needs Metadata set. The metadata's change
 * events feed back into Value, so a rule change re-checks the current text. ErrorOnSave and
 * SetParsedValue/ClearParsedValue write the field directly, and Utility finds parameters by type.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Threading;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Common.XCut.EventArgs;
using Fenmerex.WP.Common.XCut.Interfaces;

namespace Fenmerex.WP.Common.XCut.DTO
{
    public class ReadModify:IReadModify
    {
        #region Constants
        /// <summary>
        /// Height turns compact at five or more entries, while Scroller shows a bar only above
        /// five. Exactly five entries therefore give the compact height with no scrollbar, four
        /// give 43 and six give 27 with a bar.
        /// </summary>
        private const int SCROLLER_REQUIRED = 5;
        #endregion

        /// <summary>
        /// Text saved by SetParsedValue so that ClearParsedValue can put it back; null while
        /// nothing is saved.
        /// </summary>
        private string _preParsedValue;
        private string _value;
        /// <summary>
        /// Text held before the last change made through Value, which ErrorOnSave copies back; null
        /// until the first such change.
        /// </summary>
        private string _oldValue;
        private ReadModifyParameterType _type;
        private bool _isDirty;
        private bool _errorOnSave;
        private ReadModifyParameterMetadata _metadata;
        private List<ValueListItem> _valueList;
        private bool _enableValueListReselection = false;

        public string Name { get; set; }

        /// <summary>
        /// Metadata must not be null, because its setter subscribes to the metadata's events at
        /// once. Validate here runs before any metadata is set and returns Value as given, so the
        /// real check happens when Metadata is assigned.
        /// </summary>
        public ReadModify(ReadModifyParameterType Type, string Name, string Value, ReadModifyParameterMetadata readModifyParameterMetadata)
        {
            _type = Type;
            _value = Validate(Value);
            this.Name = Name;
            this.Metadata = readModifyParameterMetadata;
        }

        /// <summary>
        /// Throws ArgumentException for a null or empty list. The list entry is marked before
        /// Metadata is set, so it is matched against the text as passed in.
        /// </summary>
        public ReadModify(ReadModifyParameterType Type, string Name, string Value, List<ValueListItem> ValueList,ReadModifyParameterMetadata readModifyParameterMetadata)
        {
            if (ValueList == null || ValueList.Count<=0) throw new ArgumentException("ValueList cannot be empty or null");

            _type = Type;
            _valueList = ValueList;
            _value = Validate(Value);
            enableActiveValueListItem(_value);
            this.Name = Name;
            this.Metadata = readModifyParameterMetadata;

        }

        /// <summary>
        /// Leaves Metadata null, so no range, step or length rule applies until one is assigned.
        /// </summary>
        public ReadModify(ReadModifyParameterType Type, string Name, string Value)
        {
            _type = Type;
            _value = Validate(Value);
            this.Name = Name;
        }

        /// <summary>
        /// Uses the same list check as above; with enableActive false, each item keeps the Enabled
        /// flag it was created with.
        /// </summary>
        public ReadModify(ReadModifyParameterType Type, string Name, string Value, List<ValueListItem> ValueList, bool enableActive = true)
        {

            if (ValueList == null || ValueList.Count <= 0) throw new ArgumentException("ValueList cannot be empty or null");

            _type = Type;
            _valueList = ValueList;
            _value = Validate(Value);

            if (enableActive)
                enableActiveValueListItem(_value);

            this.Name = Name;
            
        }

        #region Propreties
        public List<ValueListItem> ValueList
        {
            get { return _valueList; }
            set { _valueList = value; }
        }

        /// <summary>
        /// The property form CommonSE5000ParametersDataProvider.AdditionalTachoParameters.cs builds its entries in: type, name,
        /// value, list and metadata set one by one, the list's active item marked when IsValueListMode
        /// is set (as the value-list constructor does).
        /// </summary>
        public ReadModify() { }
        public ReadModifyParameterType ReadModifyParameterType { get { return _type; } set { _type = value; } }
        public string DisplayName { get { return Name; } set { Name = value; } }
        public string StSE5000Value { get { return Value; } set { Value = value; } }
        /// <summary>
        /// Reads true whenever a list is attached. Assigning false does nothing, and assigning true
        /// marks the item for the current text, so in an object initializer it must come after
        /// ValueList and Value or it finds nothing to mark.
        /// </summary>
        public bool IsValueListMode { get { return _valueList != null; } set { if (value) enableActiveValueListItem(_value); } }

        public string FColor { get; set; }
        public string FFontWeight { get; set; } 

        public int Height
        {
            get
            {
                if (_valueList != null)
                {
                    return (_valueList.Count >= SCROLLER_REQUIRED ? 27 : 43);
                }
                else return 43;
            }
        }

        public ScrollBarVisibility Scroller
        {
            get
            {
                if (_valueList != null)
                {
                    return ((_valueList.Count > SCROLLER_REQUIRED) ? ScrollBarVisibility.Visible : ScrollBarVisibility.Disabled);
                }
                else return ScrollBarVisibility.Disabled;
            }
        }

        /// <summary>
        /// When true, no list item is disabled, and assigning the same text again still counts as a
        /// change (IsDirty set, previous text saved), provided a value is already held.
        /// </summary>
        public bool EnableValueListReselection
        {
            get
            {
                return _enableValueListReselection;
            }
            set
            {
                _enableValueListReselection = value;
            }
        }

        public ReadModifyParameterMetadata Metadata
        {
            get
            {
                return _metadata;
            }
            set
            {
                // Null metadata throws NullReferenceException here. The handlers feed limit,
                // length, precision and step changes back through Value. The last line
                // re-validates straight into the field, so it neither sets IsDirty nor saves the
                // previous text.
                _metadata = value;
                _metadata.MinValueValidationChanged += new EventHandler<ReadModifyMetadataValidationValueChangedEventArgs>(Metadata_MinValueValidationChanged);
                _metadata.MaxValueValidationChanged += new EventHandler<ReadModifyMetadataValidationValueChangedEventArgs>(Metadata_MaxValueValidationChanged);
                _metadata.MaxLengthValidationChanged += new EventHandler<ReadModifyMetadataValidationValueChangedEventArgs>(Metadata_MaxLengthValidationChanged);
                _metadata.PrecisionChanged += new EventHandler<ReadModifyMetadataPrecisionChangedEventArgs>(Metadata_PrecisionChanged);
                _metadata.StepsChanged += new EventHandler<ReadModifyMetadataStepsChangedEventArgs>(Metadata_StepsChanged);
                _value = Validate(_value);
            }
        }

        public bool ErrorOnSave
        {
            get
            {
                return _errorOnSave;
            }
            set
            {
                // Setting true rolls back to the text before the last change and re-marks its list
                // item, but IsDirty is left unchanged. If no change has been made yet, only the
                // flag is stored.
                if (value==true && _oldValue!=null)
                {
                    _value = _oldValue;
                    if(ValueList !=null) enableActiveValueListItem(_value);
                }
                _errorOnSave = value;
            }
        }

        /// <summary>
        /// Set to true by the Value setter; nothing in this class sets it back to false.
        /// </summary>
        public bool IsDirty
        {
            get
            {
                return _isDirty;
            }
            set
            {
                _isDirty = value;

            }
        }

        public string Value
        {
            get
            {
                return _value;
            }
            set
            {
                // Numeric text is rewritten to the current culture's decimal separator before the
                // comparison, so "1.5" becomes "1,5" under a comma culture. A null value throws
                // here when the metadata is numeric.
                if (Metadata != null && Metadata.DataType == KeyboardDataType.Numeric)
                {
                    if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == ".")
                        value = value.Replace(',', '.');

                    else if (Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator == ",")
                        value = value.Replace('.', ',');
                }


                // && binds tighter than ||, so the branch runs only when a value is already held
                // and either it differs from the new text or reselection is on. The comparison
                // uses the text before Validate: with Precision 2, setting "5" over "5.00" marks
                // the parameter dirty even though "5.00" is stored again. The first assignment
                // onto a null value records neither.
                if (_value != null && !_value.Equals(value) || (this.EnableValueListReselection && _value !=null))
                {
                    enableActiveValueListItem(value);
                    _oldValue = _value;
                    _isDirty = true;
                }
                // Validation runs on every assignment, whether or not the text changed.
                _value = Validate(value);
            }
        }

        public ReadModifyParameterType Type
        {
            get
            {
                return _type;
            }
        }

        #endregion

        /// <summary>
        /// Skips validation and change tracking. A second call before ClearParsedValue overwrites
        /// the saved text with the first parsed value.
        /// </summary>
        public void SetParsedValue(string ParsedValue)
        {
            _preParsedValue = _value;
            _value = ParsedValue;
        }

        public void ClearParsedValue()
        {
            // Does nothing when no text is saved, so a second call leaves the value as the first
            // call set it.
            if (_preParsedValue != null) _value = _preParsedValue;
            _preParsedValue = null;
        }

        public string Validate(string value)
        {
            // Returns the input untouched when it is null or no metadata is set. Alphanumeric data
            // skips the range and step rules and gets only the length cut. Hex input casts
            // MinValue and MaxValue to int, dropping any fraction.
            if (value != null && Metadata!=null)
            {
                if (Metadata.DataType != KeyboardDataType.Alfanumeric)
                {
                    if (Metadata.KeyboardKeyboardInputType == KeyboardInputType.HexKeyboard)
                    {
                        value = validateAgainstHexMaxValue(value, (int)Metadata.MaxValue);
                        value = validateAgainstHexMinValue(value, (int)Metadata.MinValue);
                        value = validateAgainstHexSteps(value, Metadata.Steps);
                    }
                    else
                    {
                        // The order is upper bound, lower bound, then steps. With max 100, min 0,
                        // Precision 0 and Steps 5, "123" becomes "100" and is kept, while "23"
                        // ends as "20". With Precision above 0 the formatted text holds a
                        // separator, int.TryParse fails and steps do nothing.
                        value = validateAgainstMaxValue(value, Metadata.MaxValue);
                        value = validateAgainstMinValue(value, Metadata.MinValue);
                        value = validateAgainstSteps(value, Metadata.Steps);
                    }
                }
                value = validateAgainstMaxLength(value, Metadata.MaxParameterLength);
            }
            return value;
        }

        private void enableActiveValueListItem(string value)
        {
            // Matching on LabelText is exact and case-sensitive, and a null LabelText throws. If
            // no label matches, every Enabled flag is left as it was.
            var item = _valueList != null ? _valueList.FirstOrDefault(vl => vl.LabelText.Equals(value)) : null;
            if (item == null) return;
            if (_valueList != null)
                foreach (var valueItem in _valueList)
                {
                    // Without reselection, every item carrying the matching label is disabled and
                    // every other item is enabled, so labels A, B, C with value B give true,
                    // false, true.
                    if (EnableValueListReselection)
                        valueItem.Enabled = true;

                    else
                        valueItem.Enabled = !valueItem.LabelText.Equals(item.LabelText);

                }
        }

        private string validateAgainstMaxLength(string value, int maxLength)
        {
            // A negative maxLength turns the check off, and 0 empties the text. The cut keeps the
            // leftmost characters, so "12345" with length 4 becomes "1234".
            if (maxLength >= 0 && value.Length > maxLength)
                value = value.Substring(0, maxLength);
            return value;
        }

        private string validateAgainstMaxValue(string value, double maxValue)
        {
            double doubleValue;
            // AllowDecimalPoint with AllowLeadingSign does not accept group separators, so "1,000"
            // fails to parse and passes through without clamping. When parsing succeeds, the output is
            // reformatted to Precision places even if the value was inside the limit.
            if (double.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, Thread.CurrentThread.CurrentCulture, out doubleValue))
            {
                // With max 100 and Precision 2, "120" gives "100.00" and "50" gives "50.00", using
                // the current culture's separator.
                if (doubleValue > maxValue)
                    doubleValue = maxValue;
                value = toString(doubleValue, Metadata != null ? Metadata.Precision : default(int));
            }
            return value;
        }

        private string validateAgainstMinValue(string value, double minValue)
        {
            double doubleValue;
            if (double.TryParse(value, NumberStyles.AllowDecimalPoint | NumberStyles.AllowLeadingSign, Thread.CurrentThread.CurrentCulture, out doubleValue))
            {
                // With Precision 0 the "f0" format also rounds: with min 10, "3.7" gives "10" and
                // "12.6" gives "13".
                if (doubleValue < minValue)
                    doubleValue = minValue;
                value = toString(doubleValue, Metadata != null ? Metadata.Precision : default(int));
            }
            return value;
        }

        private string validateAgainstSteps(string value, int steps)
        {
            int intValue;
            // Steps of zero or less turn this off, and the text must be a plain integer in the
            // current culture.
            if (steps > 0 && int.TryParse(value, out intValue))
            {
                var test = intValue % steps;
                if (test != 0)
                {
                    // Subtracting the remainder moves toward zero: with steps 5, 23 becomes 20,
                    // and -7 becomes -5 because -7 % 5 is -2. The bounds are then applied again,
                    // and a clamp can leave a value that is not a multiple; for example, min 3
                    // turns a snapped 0 back into 3.
                    intValue -= test;
                    value = intValue.ToString(CultureInfo.InvariantCulture);
                    value = validateAgainstMinValue(value, Metadata.MinValue);
                    value = validateAgainstMaxValue(value, Metadata.MaxValue);
                }
            }
            return value;
        }

        private string validateAgainstHexMaxValue(string value, int maxValue)
        {
            int intValue;
            // AllowHexSpecifier accepts bare hex digits only, with no 0x prefix. With max 0xFF and
            // MaxParameterLength 4, "1A0" is 416, so it is clamped to 255 and written "00FF".
            if (int.TryParse(value, NumberStyles.AllowHexSpecifier, Thread.CurrentThread.CurrentCulture, out intValue))
            {
                if (intValue > maxValue)
                    intValue = maxValue;
                value = toHexString(intValue, Metadata.MaxParameterLength);

            }
            return value;
        }

        private string validateAgainstHexMinValue(string value, int minValue)
        {
            int intValue;
            // Whenever the text parses, the result is re-padded, so "5" with length 2 becomes "05"
            // even when it is inside the range.
            if (int.TryParse(value, NumberStyles.AllowHexSpecifier, Thread.CurrentThread.CurrentCulture, out intValue))
            {
                if (intValue < minValue)
                    intValue = minValue;
                value = toHexString(intValue, Metadata.MaxParameterLength);

            }
            return value;
        }

        private string validateAgainstHexSteps(string value, int steps)
        {
            int intValue;
            // The value is parsed here as hex. The snapped result is written in hex and then
            // parsed as hex again by the min and max checks.
            if (steps > 0 && int.TryParse(value, NumberStyles.AllowHexSpecifier, Thread.CurrentThread.CurrentCulture, out intValue))
            {
                // With steps 4 and length 2, "0F" is 15 and 15 % 4 is 3, so it becomes 12 and is
                // written "0C".
                var test = intValue % steps;
                if (test != 0)
                {
                    intValue -= test;
                    value = toHexString(intValue, Metadata.MaxParameterLength);
                    value = validateAgainstHexMinValue(value, (int)Metadata.MinValue);
                    value = validateAgainstHexMaxValue(value, (int)Metadata.MaxValue);
                }
            }
            return value;
        }

        private string toString(double number, int precision)
        {
            // Fixed-point format with the given number of decimals, so 2.5 with precision 2 gives
            // "2.50" or "2,50" depending on the culture.
            return number.ToString("f" + precision.ToString(CultureInfo.InvariantCulture), Thread.CurrentThread.CurrentCulture);
        }

        private string toHexString(int number, int precision)
        {
            // The precision argument is a minimum digit count, so 10 with 4 gives "000A". Wider
            // numbers are not cut here, only by the length rule when Validate runs.
            return number.ToString("X" + precision.ToString(CultureInfo.InvariantCulture), Thread.CurrentThread.CurrentCulture);
        }

        void Metadata_MaxLengthValidationChanged(object sender, ReadModifyMetadataValidationValueChangedEventArgs e)
        {
            // Each handler assigns through Value, so a change caused by a new rule counts as an
            // edit: IsDirty is set, the previous text is kept for ErrorOnSave, and Validate then
            // runs with the metadata's current rules.
            Value = validateAgainstMaxLength(_value, (int)e.ValidationValue);
        }

        void Metadata_MaxValueValidationChanged(object sender, ReadModifyMetadataValidationValueChangedEventArgs e)
        {
            if (Metadata.DataType == KeyboardDataType.Alfanumeric) return;
            // Takes the limit from the event, not from Metadata.MaxValue; the keyboard input type
            // chooses hex or decimal.
            Value = Metadata.KeyboardKeyboardInputType == KeyboardInputType.HexKeyboard
                ? validateAgainstHexMaxValue(_value, (int)e.ValidationValue)
                : validateAgainstMaxValue(_value, e.ValidationValue);
        }

        void Metadata_MinValueValidationChanged(object sender, ReadModifyMetadataValidationValueChangedEventArgs e)
        {
            if (Metadata.DataType == KeyboardDataType.Alfanumeric) return;
            // Works like the maximum handler, but for the lower bound.
            Value = Metadata.KeyboardKeyboardInputType == KeyboardInputType.HexKeyboard
                ? validateAgainstHexMinValue(_value, (int)e.ValidationValue)
                : validateAgainstMinValue(_value, e.ValidationValue);
        }

        void Metadata_PrecisionChanged(object sender, ReadModifyMetadataPrecisionChangedEventArgs e)
        {
            double doubleValue;
            // This handler acts only on Numeric data, and its parse allows no sign, so negative
            // text is not reformatted. For example, "2.5" with precision 3 becomes "2.500".
            if (Metadata.DataType == KeyboardDataType.Numeric &&
                double.TryParse(_value, NumberStyles.AllowDecimalPoint, Thread.CurrentThread.CurrentCulture, out doubleValue))
                Value = toString(doubleValue, e.PrecisionValue);
        }

        void Metadata_StepsChanged(object sender, ReadModifyMetadataStepsChangedEventArgs e)
        {
            // Applies the decimal step rule with the event's steps, whatever the keyboard type is.
            Value = validateAgainstSteps(_value, e.StepsValue);
        }

        /// <summary>
        /// One choice in a value list: the parameter's text is matched against LabelText, Enabled
        /// is rewritten by that matching, and Value is carried for callers but not read in this
        /// class.
        /// </summary>
        public class ValueListItem
        {
            #region Properties
            public string LabelText { get; set; }
            public bool Enabled { get; set; }
            public object Value { get; set; }
            #endregion

            public ValueListItem(string labelText, bool enabled, object value)
            {
                this.LabelText = labelText;
                this.Enabled = enabled;
                this.Value = value;
            }
        }

        /// <summary>
        /// Class containing several utility methods for lists of ReadModify parameters
        /// </summary>
        public static class Utility
        {

            /// <summary>
            /// Extracts a parameter from a list with a certain type
            /// </summary>
            /// <param name="readModifyParams">list to be searched</param>
            /// <param name="type">type by which the param is to be search</param>
            /// <returns>ReadModify parameter which corresponds to the type (returns null if it is not found)</returns>
            public static ReadModify ExtractParameter(List<ReadModify> readModifyParams, ReadModifyParameterType type)
            {
                // Returns the first parameter of that type, or null.
                return readModifyParams.Find(param => param.Type.Equals(type));
            }

            /// <summary>
            /// Extracts a parameter index from a list with a certain type
            /// </summary>
            /// <param name="readModifyParams">IEnumerable list to be searched</param>
            /// <param name="type">type by which the param index is to be search</param>
            /// <returns>int index which corresponds to the type (returns -1 if it is not found)</returns>
            public static int ExtractParameterIndex(IEnumerable<ReadModify> readModifyParams, ReadModifyParameterType type)
            {
                // Counts positions while walking the sequence and stops at the first match.
                var index = 0;
                foreach (var param in readModifyParams)
                {
                    if (param.Type.Equals(type))
                        return index;
                    index++;
                }
                return -1;
            }

            /// <summary>
            /// Extracts a parameter value by a certain type
            /// </summary>
            /// <param name="readModifyParams">List list to be searched</param>
            /// <param name="type">type by which the value is to be search</param>
            /// <returns>string value represented by the type (returns an empty string if it is not found)</returns>
            public static string ExtractParameterValueAsString(List<ReadModify> readModifyParams, ReadModifyParameterType type)
            {
                var param = ExtractParameter(readModifyParams, type);
                // A found parameter whose Value is null yields null, not an empty string.
                return param == null ? string.Empty : param.Value;
            }
        }
    }
}
