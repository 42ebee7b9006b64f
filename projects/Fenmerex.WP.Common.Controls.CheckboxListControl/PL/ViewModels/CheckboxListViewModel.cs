/*
 * Presents a set of bit-flag options as checkboxes and turns the ticked ones back into a hex
 * string. Each constructor does three things. It fills Options with the input options whose value
 * matches one of the masks it steps through. It ticks those whose bit is set in the current value.
 * It records the value's width. SaveButton adds up the ticked values and lets IssueWarning stop a
 * save once per matching warning. Otherwise it passes the total to SavePressed.
 */
using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Common.Controls.CheckboxListControl.PL.ViewModels
{
    public class CheckboxListViewModel : Screen
    {
        /// <summary>
        /// Set to 1 or 2 by whichever constructor ran; SaveButton uses it to pick byte or ushort
        /// arithmetic and the X2 or X4 format.
        /// </summary>
        private byte numberOfBytes;

        public ObservableCollection<CheckboxData> Options
        {
            get
            {
                return options;
            }
            set
            {
                options = value;
                // Raises change notification so a bound view picks up a replaced collection.
                NotifyOfPropertyChange(()=> Options);
            }
        }
        private ObservableCollection<CheckboxData> options = new ObservableCollection<CheckboxData>();

        /// <summary>
        /// May be null, which IssueWarning treats as having no warnings.
        /// </summary>
        private readonly List<CheckboxWarning> warnings;

        public CheckboxListViewModel(List<CheckboxData> inputOptions, ushort currentValue, List<CheckboxWarning> warnings = null)
        {
            this.warnings = warnings;
            ushort valueToCheck = 1;// Default to initial value of 0x01

            numberOfBytes = 2;

            foreach (var option in inputOptions)
            {
                // Each option is compared against successive masks starting at 1 until the rotated
                // mask falls to 1 or below. An option matching no mask is left out of Options.
                do
                {
                    if (option.NumericValue == valueToCheck)
                    {
                        // Copies only the text and value. The option is ticked when currentValue
                        // has its bit set, so currentValue 0x05 ticks the options valued 0x01 and
                        // 0x04.
                        Options.Add(new CheckboxData
                                        {
                                            OptionText = option.OptionText, 
                                            NumericValue = option.NumericValue,
                                            OptionSelected = (currentValue & valueToCheck) == valueToCheck
                                        });
                    }

                    valueToCheck = BitShifting.RotateLeft(valueToCheck, 1);
                } while (valueToCheck > 1);
            }
        }

        public CheckboxListViewModel(List<CheckboxData> inputOptions, byte currentValue, List<CheckboxWarning> warnings = null)
        {
            this.warnings = warnings;
            byte valueToCheck = 1;// Default to initial value of 0x01

            // Only the mask width differs from the ushort constructor.
            numberOfBytes = 1;

            foreach (var option in inputOptions)
            {
                do
                {
                    if (option.NumericValue == valueToCheck)
                    {
                        Options.Add(new CheckboxData
                        {
                            OptionText = option.OptionText,
                            NumericValue = option.NumericValue,
                            OptionSelected = (currentValue & valueToCheck) == valueToCheck
                        });
                    }

                    valueToCheck = BitShifting.RotateLeft(valueToCheck, 1);
                } while (valueToCheck > 1);
            }
        }

        /// <summary>
        /// Called with the saved value as hex text.
        /// </summary>
        public Action<string> SavePressed;

        /// <summary>
        /// Raised with the warning's text instead of saving when the ticked value matches a warning not shown yet.
        /// </summary>
        public Action<string> WarningIssued;

        /// <summary>
        /// Shows the first matching warning that has not been shown; pressing save again then saves.
        /// </summary>
        private bool IssueWarning(ushort value)
        {
            var warning = warnings?.FirstOrDefault(w => !w.Displayed && w.Trigger(value));
            if (warning == null)
                return false;

            // Marking it shown lets the next press pass this warning, so that press either saves
            // or shows the next matching warning.
            warning.Displayed = true;
            WarningIssued?.Invoke(warning.WarningText);
            return true;
        }

        public void SaveButton()
        {
            if (numberOfBytes == 1)
            {
                byte retval = 0;
                // Sums the ticked values; with 0x01 and 0x04 ticked, the total is 5.
                foreach (var option in Options)
                {
                    if (option.OptionSelected)
                        retval += (byte)option.NumericValue;
                }

                if (IssueWarning(retval))
                    return;

                // Uses two digits, so 5 is sent as "05".
                SavePressed(retval.ToString("X2"));
            }
            else
            {
                ushort retval = 0;
                foreach (var option in Options)
                {
                    if (option.OptionSelected)
                        retval += option.NumericValue;
                }

                if (IssueWarning(retval))
                    return;

                // Uses four digits, so 5 is sent as "0005".
                SavePressed(retval.ToString("X4"));
            }
        }
    }
}
