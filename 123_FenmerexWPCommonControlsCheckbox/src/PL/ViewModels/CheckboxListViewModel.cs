using System;
using System.Collections.ObjectModel;
using System.Collections.Generic;
using Caliburn.Micro;
using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Utils;

namespace Fenmerex.WP.Common.Controls.CheckboxListControl.PL.ViewModels
{
    public class CheckboxListViewModel : Screen
    {
        /// <summary>
        /// Set by the constructor: 1 selects the byte sum and "X2" output, 2 selects the ushort sum
        /// and "X4".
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
                NotifyOfPropertyChange(()=> Options);
            }
        }
        private ObservableCollection<CheckboxData> options = new ObservableCollection<CheckboxData>();

        public CheckboxListViewModel(List<CheckboxData> inputOptions, ushort currentValue)
        {
            ushort valueToCheck = 1;// Default to initial value of 0x01

            numberOfBytes = 2;

            // Only options whose NumericValue is a single bit in the 16-bit range are kept. Any
            // other value never matches and is dropped.
            foreach (var option in inputOptions)
            {
                // The loop steps through the single-bit values starting from 1 and stops once the
                // value is back at 1 or lower. It is therefore ready to start from 1 again for the
                // next option.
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

        public CheckboxListViewModel(List<CheckboxData> inputOptions, byte currentValue)
        {
            byte valueToCheck = 1;// Default to initial value of 0x01

            numberOfBytes = 1;

            // This does the same as the ushort constructor, but only the eight byte bits can
            // match.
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

        public Action<string> SavePressed;
        /// <summary>
        /// Adds up the ticked flags. With 0x01 and 0x04 ticked, one byte gives "05" and two bytes
        /// give "0005".
        /// </summary>
        public void SaveButton()
        {
            if (numberOfBytes == 1)
            {
                byte retval = 0;
                foreach (var option in Options)
                {
                    if (option.OptionSelected)
                        retval += (byte)option.NumericValue;
                }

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

                SavePressed(retval.ToString("X4"));
            }
        }
    }
}
