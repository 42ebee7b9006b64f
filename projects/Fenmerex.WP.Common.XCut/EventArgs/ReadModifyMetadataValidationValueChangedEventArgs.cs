/*
 * Three event-argument types used by ReadModifyParameterMetadata: one with a double for min and
 * max value changes, one with an int for precision and one with an int for steps. Each value sits
 * in a readonly public field set once.
 */
using System;

namespace Fenmerex.WP.Common.XCut.EventArgs
{
    public class ReadModifyMetadataValidationValueChangedEventArgs : System.EventArgs
    {
        public readonly double ValidationValue;
        public ReadModifyMetadataValidationValueChangedEventArgs(double newValue)
        {
            ValidationValue = newValue;
        }
    }

    public class ReadModifyMetadataPrecisionChangedEventArgs : System.EventArgs
    {
        public readonly int PrecisionValue;
        public ReadModifyMetadataPrecisionChangedEventArgs(int newValue)
        {
            PrecisionValue = newValue;
        }
    }

    public class ReadModifyMetadataStepsChangedEventArgs : System.EventArgs
    {
        public readonly int StepsValue;
        public ReadModifyMetadataStepsChangedEventArgs(int newValue)
        {
            StepsValue = newValue;
        }
    }
}
