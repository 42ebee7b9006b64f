/*
 * Holds two font sizes as a mutable value type: one for a parameter's displayed value and one for
 * its RDI description. The Set methods store a value and also write it to the trace output, while
 * the property setters store it silently. Because this is a struct, changing a copy, such as one
 * read from a property, leaves the stored value unchanged until the copy is assigned back.
 */
using System;
using System.Diagnostics;

namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    public struct DisplayProperties
    {
        #region FIELDS

        private double displayFontSize;
        private double rdiDescriptionFontSize;

        #endregion

        #region CONSTRUCTORS

        public DisplayProperties(double displayFontSize, double rdiDescriptionFontSize)
        {
            this.displayFontSize = displayFontSize;
            this.rdiDescriptionFontSize = rdiDescriptionFontSize;
        }
        #endregion

        #region PUBLIC METHODS

        public void SetRdiDescriptionFontSize(double value)
        {
            this.rdiDescriptionFontSize = value;
            // Convert.ToString formats with the current culture, so 12.5 may be traced as 12,5.
            Trace.WriteLine("[DisplayProperties] SetRdiDescriptionFontSize to: " + Convert.ToString(value));
        }

        public void SetDisplayFontSize(double value)
        {
            this.displayFontSize = value;
            Trace.WriteLine("[DisplayProperties] SetDisplayFontSize to: " + Convert.ToString(value));
        }
        #endregion

        #region ACCESSORS

        /// <summary>
        /// Assigning through this property skips the trace line that SetDisplayFontSize writes.
        /// </summary>
        public double DisplayFontSize
        {
            get { return this.displayFontSize; }
            set { displayFontSize = value; }
        }

        public double RdiDescriptionFontSize
        {
            get { return this.rdiDescriptionFontSize; }
            set { rdiDescriptionFontSize = value; }
        }
        #endregion
    }
}
