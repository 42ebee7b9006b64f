/*
 * Holds one tachograph parameter of value type T together with its identifiers (Id, RDI, data type
 * ids), access and display state. Assigning Value is the central step: the setter stores the value
 * and computes DisplayValue right away, either by looking the value up in ParamValueListMap or by
 * formatting it through the data type's ReadDataFormatProviderBase. Setting DisplayValue or
 * RDIDescription may in turn shrink the matching font size. The data type object passed to the
 * constructor supplies the read and write format providers for display and database conversion,
 * and TachoParameterDataTypeId writes its Id through to that object.
 */
using System;
using System.Diagnostics;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Additional;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels
{
    public class TachoParameter<T> : ITachoParameterBaseSet<T>
    {
        private LookUpTachoParameterDataTypeId tachoParameterDataTypeId;
        private T value;
        private DisplayProperties displayTextProperties;
        private string displayValue;
        private string rdiDescription;

        /// <summary>
        /// The data type is fixed here and has no public setter, and every later formatting call
        /// and the TachoParameterDataTypeId setter rely on it. NetDataType records typeof(T), for
        /// example typeof(ushort) for a TachoParameter&lt;ushort&gt;. Both font sizes start at
        /// scaled size 17.
        /// </summary>
        public TachoParameter(ITachoParameterDataTypeBase<T> tachoParameterDataType)
        {
            TachoParameterDataType = tachoParameterDataType;
            NetDataType = typeof (T);

            DisplayFontSize = ScreenSize.ScaleFontSize(17);
            RdiDescriptionDisplayFontSize = ScreenSize.ScaleFontSize(17);
        }

        #region Classification Group:Flags. Common properties used to define parameter information

        /// <summary>
        /// Indicates whether a value should not be used
        /// </summary>
        public bool TreatValueAsNull { get; set; }

        /// <summary>
        /// Indicates whether a parameter is to be sent for write to EEPROM
        /// </summary>
        public bool IsParamForWrite { get; set; }

        #endregion

        #region Classification Group:Parameters properties
        /// <summary>
        /// It contains value-name pairs associated with a Profile or with 
        /// List of Events or also called Parameter list of value-name pairs
        /// </summary>
        public IParameterValueListMap ParamValueListMap { get; set; }
        public ushort Id { get; set; }
        public bool TS { get; set; }
        #endregion

        public ITachoParameterDataTypeBase<T> TachoParameterDataType { get; private set; }
        public LookUpTachoParameterTypeId TachoParameterTypeId { get; set; }

        /// <summary>
        /// The id is kept in two places: the local field read by the getter and the Id of the data
        /// type object. After a set, both hold the same value.
        /// </summary>
        public LookUpTachoParameterDataTypeId TachoParameterDataTypeId
        {
            set
            {
                tachoParameterDataTypeId = value;
                TachoParameterDataType.Id = value;
            }
            get { return tachoParameterDataTypeId; }
        }

        public LookUpTachoParameterDataTypeFormatVariationId TachoParameterDataTypeFormatVariationId { get; set; }
        public ushort Size { get; set; }
        public bool IsShortRdiCode { get; set; }
        public uint RDI { get; set; }

        public string RDIDescription
        {
            get { return rdiDescription; }
            set
            {
                rdiDescription = value;

                // Only descriptions longer than 42 characters change the font, to scaled size 14.
                // A shorter, null or empty description leaves RdiDescriptionDisplayFontSize at
                // whatever it already was, such as 17 from the constructor.
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Length > 42)
                    {
                        Trace.WriteLine("[DisplayValue Setter: String length of " + Convert.ToString(value.Length));
                        Trace.WriteLine("Setting DisplayFontSize to 14.");
                        RdiDescriptionDisplayFontSize = ScreenSize.ScaleFontSize(14);
                    }
                }
            }
        }

        public double RdiDescriptionDisplayFontSize { get; set; }

        public string Security { get; set; }
        public TachoParameterAccess Access { get; set; }

        public string TextDisplayed { get; set; }
        public string Comment { get; set; }
        
        /// <summary>
        /// The setter reads Id, RDI, IsParamForWrite and, for parameters not for write,
        /// ParamValueListMap to choose how DisplayValue is built. Those must therefore be set
        /// before Value is assigned. The getter only returns the stored value.
        /// </summary>
        public T Value
        {
            set
            {
                this.value = value;
                // Parameters for write skip the value-name lookup and always show the provider's
                // formatted text.
                if (!IsParamForWrite)
                {
                    if (ParamValueListMap.HasValues)
                    {
                        // For RDIs outside these six codes, the raw value is converted to ushort
                        // and used as the key into the value-name map. For Ids 0x0070 and 0x0071,
                        // the value first passes through GetDisplayFormat and the formatted result
                        // is converted instead.
                        if (RDI != 0xFE17 &&
                            RDI != 0xFE15 &&
                            RDI != 0x92 &&
                            RDI != 0xFD19 &&
                            RDI != 0xFD8A &&
                            RDI != 0xFD8B)
                        {
                            if(Id == 0x0070 || Id == 0x0071)
                                DisplayValue =
                                    ParamValueListMap.GetValueName(Convert.ToUInt16(
                                        TachoParameterDataType.ReadDataFormatProviderBase.GetDisplayFormat(value)));
                            else
                                DisplayValue = ParamValueListMap.GetValueName(Convert.ToUInt16(value));
                        }
                        else
                        {
                            // Among the six listed RDIs, only Id 0x00E6, Id 0xFC or RDI 0xFD19 use
                            // the map, keyed on the formatted value. The others show the formatted
                            // text directly.
                            if (Id == 0x00E6 || RDI == 0xFD19 || Id == 0xFC)
                                DisplayValue = ParamValueListMap.GetValueName(Convert.ToUInt16(
                                    TachoParameterDataType.ReadDataFormatProviderBase.GetDisplayFormat(value)));
                            else
                                DisplayValue = TachoParameterDataType.ReadDataFormatProviderBase.GetDisplayFormat(value);
                        }
                    }
                    else
                    {
                        // With no value-name pairs, the formatted value becomes the display text.
                        Trace.WriteLine("[TachoParameter.Value assigned, getting DisplayValue from ReadDataFormatProviderBase.GetDisplayFormat() for value=" + Convert.ToString(value));
                        DisplayValue=TachoParameterDataType.ReadDataFormatProviderBase.GetDisplayFormat(value);
                    }
                }
                else
                    DisplayValue = TachoParameterDataType.ReadDataFormatProviderBase.GetDisplayFormat(value);
            }

            get { return value; }
        }

        /// <summary>
        /// Converts the current value, boxed through ObjectValue, to its database form with the
        /// read provider. The result is traced alongside the RDI and description and returned
        /// unchanged.
        /// </summary>
        public object GetDbFormattedValue()
        {
            object dbValue = TachoParameterDataType.ReadDataFormatProviderBase.GetDbFormattedValue(ObjectValue);
            Trace.WriteLine("-----------------------------------------------------------------------");
            Trace.WriteLine("[TachoParameter]-GetDbFormattedValue() called for parameter rdi=" + RDI + " / " + RDIDescription + "/nValue=" + Convert.ToString(ObjectValue) + " formatted to value=" + Convert.ToString(dbValue));
            Trace.WriteLine("-----------------------------------------------------------------------");
            return dbValue;
        }

        /// <summary>
        /// Converts a database value back through the write provider and returns it without
        /// assigning Value, so the stored value and DisplayValue stay as they were. The trace
        /// prints the current value next to the converted one.
        /// </summary>
        public object GetDbReverseFormattedValue(object dbValue)
        {
            object value = TachoParameterDataType.WriteDataFormatProviderBase.GetDbReverseFormattedValue(dbValue);

            Trace.WriteLine("-----------------------------------------------------------------------");
            Trace.WriteLine("[TachoParameter]-GetDbReverseFormattedValue(object dbValue) called for parameter rdi=" + RDI + " / " + RDIDescription + "/nValue=" + Convert.ToString(ObjectValue) + " formatted to value=" + Convert.ToString(value));
            Trace.WriteLine("-----------------------------------------------------------------------");
            return value;
        }

        /// <summary>
        /// Getter only, returns the parameter value as an object.
        /// </summary>
        public object ObjectValue
        {
            get { return Value; }
        }

        public string DisplayValue
        {
            set
            {
                displayValue = value;

                // Both branches pick scaled size 14, so any text over 42 characters, for example
                // 60 or 150, gets the smaller font. Text of 42 characters or fewer, or null or
                // empty text, leaves DisplayFontSize unchanged.
                if (!string.IsNullOrEmpty(value))
                {
                    if (value.Length > 42 && value.Length <= 100)
                    {
                        DisplayFontSize = ScreenSize.ScaleFontSize(14);
                    }
                    else if (value.Length > 100)
                    {
                        DisplayFontSize = ScreenSize.ScaleFontSize(14);
                    }
                }
            }
            get { return displayValue; }
        }

        public double DisplayFontSize { get; set; }

        /// <summary>
        /// Displays in order of enumeration the different parts that form the parameter value. Eg. Date parameter displayed as Month-Day-Year
        /// </summary>
        public DisplayProperties DisplayTextProperties
        {
            set
            {
                displayTextProperties = value;
            }
            get { return displayTextProperties; }
        }

        public Type NetDataType { get; private set; }
    }
}
