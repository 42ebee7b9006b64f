/*
 * Stands in for a tachograph parameter so display layouts can be previewed, implementing
 * ITachoParameter with only the display-related members working. DisplayValue, RDIDescription, the
 * two font sizes, RowMargin and DisplayTextProperties store values; every other member and both
 * methods throw NotImplementedException, so a binding or caller that touches them fails. The
 * constructor sets both font sizes to the scaled size 17 first. When DisplayValue or
 * RDIDescription is later set to text longer than 26 characters, its setter lowers the matching
 * font size to the scaled size 14. An object initializer runs after the constructor, so a long
 * value given there keeps the smaller font.
 */
using System;
using System.Windows;
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Enums;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Applications.TachographSwap.Libraries.UI.DesignData
{
    public class MockTachoParameter :ITachoParameter
    {
        private string displayValue;
        private string rdiDescription;
        /// <summary>
        /// Only stored here; nothing in this class sets or reads it beyond the property.
        /// </summary>
        private Thickness rowMargin;
        private double displayFontSize;
        private double rdiDescriptionDisplayFontSize;
        /// <summary>
        /// Backing field for DisplayTextProperties, which the constructor fills with
        /// DisplayProperties(17, 17).
        /// </summary>
        private DisplayProperties displayTextPropertiesField;

        public Thickness RowMargin
        {
            get { return this.rowMargin; }
            set { this.rowMargin = value; }
        }

        public string DisplayValue
        {
            get
            {
                return this.displayValue;

            }
            set
            {
                this.displayValue = value;
                // Reading Length means a null value throws NullReferenceException, after the field
                // has already been set to null. Text of 26 characters or fewer leaves
                // DisplayFontSize at whatever it held before, so setting a short value after a
                // long one keeps the 14-point size.
                if (value.Length > 26)
                {
                    this.DisplayFontSize = ScreenSize.ScaleFontSize(14);
                }
            }
        }

        public double DisplayFontSize
        {
            get { return this.displayFontSize; }
            set { this.displayFontSize = value; }
        }

        public double RdiDescriptionDisplayFontSize
        {
            get { return this.rdiDescriptionDisplayFontSize; }
            set { this.rdiDescriptionDisplayFontSize = value; }
        }

        /// <summary>
        /// Sets the default sizes of 17 before any initializer values arrive; the DisplayValue and
        /// RDIDescription setters can only lower them afterwards.
        /// </summary>
        public MockTachoParameter()
        {
            this.DisplayTextProperties = new DisplayProperties(17, 17);
            this.DisplayFontSize = ScreenSize.ScaleFontSize(17);
            this.RdiDescriptionDisplayFontSize = ScreenSize.ScaleFontSize(17);
        }

        #region Implementation of ITachoParameter

        /// <summary>
        /// From here on, members that do not serve the display throw NotImplementedException on
        /// both get and set.
        /// </summary>
        public ushort Id
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool TS
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public LookUpTachoParameterTypeId TachoParameterTypeId
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public LookUpTachoParameterDataTypeId TachoParameterDataTypeId
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public LookUpTachoParameterDataTypeFormatVariationId TachoParameterDataTypeFormatVariationId
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public ushort Size
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public uint RDI
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string RDIDescription
        {
            get { return this.rdiDescription; }
            set
            {
                this.rdiDescription = value;
                // Same 26-character rule as DisplayValue, applied to the description's font. For
                // example "LabelTest1" is 10 characters and keeps the scaled 17, and a null value
                // throws here.
                if (value.Length > 26)
                {
                    this.RdiDescriptionDisplayFontSize = ScreenSize.ScaleFontSize(14);
                }
            }
        }

        public string Security
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public TachoParameterAccess Access
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string TextDisplayed
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public string Comment
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public Type NetDataType
        {
            get { throw new NotImplementedException(); }
        }

        public object ObjectValue
        {
            get { throw new NotImplementedException(); }
        }

        public bool IsShortRdiCode
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public Common.Services.Contracts.KLine.Parameters.Additional.IParameterValueListMap ParamValueListMap
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public object GetDbFormattedValue()
        {
            throw new NotImplementedException();
        }

        public object GetDbReverseFormattedValue(object dbValue)
        {
            throw new NotImplementedException();
        }

        public bool IsParamForWrite
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        public bool TreatValueAsNull
        {
            get { throw new NotImplementedException(); }
            set { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Unlike its neighbours in this region, this member works; it is needed for layout.
        /// </summary>
        public DisplayProperties DisplayTextProperties
        {
            get { return this.displayTextPropertiesField; }
            set { this.displayTextPropertiesField = value; }
        }

        #endregion
    }
}
