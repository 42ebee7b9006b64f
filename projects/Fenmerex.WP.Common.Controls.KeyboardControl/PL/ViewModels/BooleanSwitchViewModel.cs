/*
 * A Caliburn.Micro screen for a two-choice switch. The constructor stores both option labels in
 * upper case. SwitchValue holds the chosen position as an int, and SwitchPosition reads that int
 * as a bool.
 */
using System;
using System.Collections.ObjectModel;
using Caliburn.Micro;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
{
    public class BooleanSwitchViewModel : Screen
    {
        #region fields

        private String relatedParameter = String.Empty;
        private int switchValue = 0;
        private ObservableCollection<String> options = new ObservableCollection<String>();

        #endregion

        /// <summary>
        /// The tuple and both of its items must be non-null, because ToUpper is called on each
        /// item. For example, ("on", "off") becomes Options ["ON", "OFF"].
        /// </summary>
        public BooleanSwitchViewModel(Tuple<String, string> inputOptions)
        {
            options.Add(inputOptions.Item1.ToUpper());
            options.Add(inputOptions.Item2.ToUpper());
        }
        #region properties
        public String RelatedParameter
        {
            get { return relatedParameter; }
            set
            {
                relatedParameter = value;
                NotifyOfPropertyChange(() => RelatedParameter);
            }
        }

        public int SwitchValue
        {
            get { return switchValue; }
            set
            {
                switchValue = value;
                NotifyOfPropertyChange(() => SwitchValue);
            }
        }

        /// <summary>
        /// Convert.ToBoolean turns any nonzero int into true, so SwitchValue 0 gives true, while 1
        /// and -1 both give false. Setting SwitchValue does not raise a notification for this
        /// property.
        /// </summary>
        public bool SwitchPosition
        {
            get { return !Convert.ToBoolean(switchValue); }
        }

        public ObservableCollection<String> Options
        {
            get { return options; }
            // Replacing the collection raises no notification, so bound views keep showing the old
            // one.
            set { options = value; }
        } 
        #endregion
    }
}
