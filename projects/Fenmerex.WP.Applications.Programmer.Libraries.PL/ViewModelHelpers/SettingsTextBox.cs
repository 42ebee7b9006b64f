/*
 * Declares two types. SettingsTextBox is a TextBox that also carries a settings key, two
 * update-type enums and a byte value. TachoAgnosticSerialDataComparer decides, by reflecting over
 * every public property, whether an existing and a new TachoAgnosticSerialData match, so
 * properties added later are compared automatically.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;

namespace Fenmerex.WP.Applications.Programmer.Libraries.PL.ViewModelHelpers
{
    public class SettingsTextBox : TextBox
    {
        #region Properties
        public string Key { get; set; }

        public EnumSettingsUpdateTypes SettingUpdateType { get; set; }

        public EnumSecondSourceOfMotionUpdate DigitalSettingUpdateType { get; set; }

        public byte SettingValue { get; set; }
        #endregion
    }

    public class TachoAgnosticSerialDataComparer
    {
        private readonly TachoAgnosticSerialData _tachoAgnosticSerialDataExisting;
        private readonly TachoAgnosticSerialData _tachoAgnosticSerialDataNew;

        public TachoAgnosticSerialDataComparer(TachoAgnosticSerialData tachoAgnosticSerialDataExisting, TachoAgnosticSerialData tachoAgnosticSerialDataNew)
        {
            _tachoAgnosticSerialDataExisting = tachoAgnosticSerialDataExisting;
            _tachoAgnosticSerialDataNew = tachoAgnosticSerialDataNew;
        }


        /// <summary>
        /// Returns true only if no property differs, stopping at the first difference, and returns
        /// true when there are no properties at all. Both instances must be non-null, because
        /// GetValue on a null target throws for instance properties.
        /// </summary>
        public bool CompareSerialData()
        {
            bool theyAreTheSame = true;

            Type tachoAgnosticSerialDataType = typeof(TachoAgnosticSerialData);
            var properties = tachoAgnosticSerialDataType.GetProperties();
            // A property whose existing value is null or not IComparable is compared with
            // Equals instead.
            foreach (var prop in properties)
            {
                var rawExistingValue = prop.GetValue(_tachoAgnosticSerialDataExisting, null);
                var existingValue = rawExistingValue as IComparable;

                if (existingValue == null)
                {
                    // For a reference type that does not override Equals, two separate instances
                    // with equal contents count as different here.
                    if (!Equals(rawExistingValue, prop.GetValue(_tachoAgnosticSerialDataNew, null)))
                    {
                        theyAreTheSame = false;
                        break;
                    }
                    continue;
                }

                var newValue = prop.GetValue(_tachoAgnosticSerialDataNew, null);
                // Any nonzero CompareTo result means different, e.g. existing "A" against new "B".
                // Built-in comparables such as int and string also return nonzero when the new
                // value is null.
                if (existingValue.CompareTo(newValue) != 0)
                {
                    theyAreTheSame = false;
                    break;
                }

            }
            return theyAreTheSame;
        }
    }           
}
