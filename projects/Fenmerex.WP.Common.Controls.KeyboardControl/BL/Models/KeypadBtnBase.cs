/*
 * An abstract keypad button that adds string dependency properties to a standard Button: the text
 * shown now, four alternative texts for different states, and the active language. It also carries
 * an Action in an ordinary field. Because the texts are dependency properties, bindings, styles
 * and templates can target them. Action cannot be a binding target and raises no change
 * notification. Nothing in this class copies a state text into CurrentContent.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
{
    public abstract class KeypadBtnBase : Button
    {
        #region fields
        /// <summary>
        /// Held in a plain field, so only code that calls the Action setter can change it.
        /// </summary>
        private BtnAction action;

        /// <summary>
        /// Registered without metadata, so the default value is null and no change callback runs
        /// when it changes.
        /// </summary>
        public static DependencyProperty CurrentContentProperty = DependencyProperty.Register("CurrentContent",
            typeof(string), typeof(Letter));

        /// <summary>
        /// The four state texts are independent slots, and this class does not track which one is
        /// active.
        /// </summary>
        public static DependencyProperty State1ContentProperty = DependencyProperty.Register("State1Content",
            typeof(string), typeof(Letter));

        public static DependencyProperty State2ContentProperty = DependencyProperty.Register("State2Content",
            typeof(string), typeof(Letter));

        public static DependencyProperty State3ContentProperty = DependencyProperty.Register("State3Content",
            typeof(string), typeof(Letter));

        public static DependencyProperty State4ContentProperty = DependencyProperty.Register("State4Content",
            typeof(string), typeof(Letter));

        /// <summary>
        /// Stored as an unvalidated string; nothing here parses it or checks its value.
        /// </summary>
        public static DependencyProperty CurrentLanguageProperty = DependencyProperty.Register("CurrentLanguage",
            typeof(string), typeof(Letter));
        #endregion

        #region properties
        /// <summary>
        /// Like the other wrappers, this only calls GetValue and SetValue. WPF bindings and styles
        /// set the dependency property directly and skip the setter, so logic added here would not
        /// run for them.
        /// </summary>
        public string CurrentContent
        {
            get { return (string)GetValue(CurrentContentProperty); }
            set { SetValue(CurrentContentProperty, value); }
        }


        public string State1Content
        {
            get { return (string)GetValue(State1ContentProperty); }
            set { SetValue(State1ContentProperty, value); }
        }


        public string State2Content
        {
            get { return (string)GetValue(State2ContentProperty); }
            set { SetValue(State2ContentProperty, value); }
        }

        public string State3Content
        {
            get { return (string)GetValue(State3ContentProperty); }
            set { SetValue(State3ContentProperty, value); }
        }

        public string State4Content
        {
            get { return (string)GetValue(State4ContentProperty); }
            set { SetValue(State4ContentProperty, value); }
        }

        public string CurrentLanguage
        {
            get { return (string)GetValue(CurrentLanguageProperty); }
            set { SetValue(CurrentLanguageProperty, value); }
        }

        public BtnAction Action
        {
            get { return action; }
            set { action = value; }
        }
        #endregion
    }
}
