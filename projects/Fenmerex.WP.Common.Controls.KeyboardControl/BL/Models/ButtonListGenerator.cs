/*
 * Builds the button sets for an on-screen keypad, chosen by a KeyPadType value. Two methods return
 * the left and right action buttons, four each, with image backgrounds looked up from the themes
 * assembly, and then disable the ones a given keypad type should not offer. A third returns the
 * character keys for each type as Letter objects in a fixed order. Each call creates new objects
 * and a new ObservableCollection, so no state is shared between calls and the methods may be
 * called in any order.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Fenmerex.WP.Themes;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
{
    /// <summary>
    /// Static and internal, so it is reachable only from this assembly and holds no state of its
    /// own; every result is built fresh from the constants below and the requested type.
    /// </summary>
    internal static class ButtonListGenerator
    {
        #region generators

        private const string T10 = "T10";
        /// <summary>
        /// Resource folder passed, with each key name and the themes assembly name, to
        /// SharedResources.TryFindResource; every background in this class comes from it, so moving
        /// the images means changing only this value.
        /// </summary>
        private const string T10KeypadLandscape = "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape";

        /// <summary>
        /// Returns Esc, Tab, Caps and Shift. All four start enabled and the switch below turns some
        /// off by type. Each lookup result is cast to Image and its Source is read, so each named
        /// resource has to resolve to an Image: a resource of another type fails the cast, and a
        /// null result fails when Source is read.
        /// </summary>
        public static ObservableCollection<KeypadBtnBase> GetLeftActionButtons(KeyPadType type)
        {
            ObservableCollection<KeypadBtnBase> KeypadButtons = new ObservableCollection<KeypadBtnBase>();

            // ActiveBackground and CurrentBackground both get the up image, so the key first shows
            // as not pressed, while PressedBackground gets the down image. State1Content is the
            // visible label and Content a longer name; every action button in this class follows
            // the same pattern.
            ActionButton Esc = new ActionButton()
            {
                State1Content = "Esc",
                Content = "Escape",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_esc_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_esc_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_esc_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.Escape,
                IsEnabled = true
            };
            ActionButton Tab = new ActionButton()
            {
                State1Content = "Tab",
                Content = "Tab",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_tab_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_tab_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_tab_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.Tab,
                IsEnabled = true
            };
            ActionButton CapsLock = new ActionButton()
            {
                State1Content = "Caps",
                Content = "Caps",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_caps_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_caps_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_caps_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.CapsLock,
                IsEnabled = true
            };
            ActionButton Shift = new ActionButton()
            {
                State1Content = "Shift",
                Content = "Shift",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_shift_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_shift_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_shift_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.Shift,
                IsEnabled = true
            };
       
            // A type not listed in this switch, such as NumericInt, matches no case and keeps all
            // four buttons enabled.
            switch (type)
            {
                // Every type in this group leaves only Esc enabled on this side.
                case KeyPadType.Numeric:
                case KeyPadType.Pin:
                case KeyPadType.Hex:
                case KeyPadType.Time:
                case KeyPadType.CF:
                case KeyPadType.TimeOffSet:
                case KeyPadType.DsrcSerial:
                    CapsLock.IsEnabled = false;
                    Shift.IsEnabled = false;
                    Tab.IsEnabled = false;
                    break;
                // Date differs from the group above only in keeping Tab enabled, so both Esc and
                // Tab stay usable.
                case KeyPadType.Date:
                    CapsLock.IsEnabled = false;
                    Shift.IsEnabled = false;
                    break;
                // The full keyboard leaves all four buttons enabled; this case only makes that
                // explicit.
                case KeyPadType.Keyboard:
                    break;
            }

            // The order of these Add calls sets the order consumers see in the collection: Esc,
            // Tab, Caps, Shift.
            KeypadButtons.Add(Esc);
            KeypadButtons.Add(Tab);
            KeypadButtons.Add(CapsLock);
            KeypadButtons.Add(Shift);

            return KeypadButtons;
        }
        /// <summary>
        /// Right-side counterpart, built the same way as the left: Delete, Toggle, Space and Enter.
        /// The switch never disables Delete or Enter, so every type can still erase and confirm.
        /// </summary>
        public static ObservableCollection<KeypadBtnBase> GetRightActionButtons(KeyPadType type)
        {
            ObservableCollection<KeypadBtnBase> KeypadButtons = new ObservableCollection<KeypadBtnBase>();

            // The visible label reads BkSpace while Content says Delete; both belong to the same
            // button, whose action is BtnAction.Delete.
            ActionButton Delete = new ActionButton()
            {
                State1Content = "BkSpace",
                Content = "Delete",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_del_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_del_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_del_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.Delete,
                IsEnabled = true
            };
            ActionButton Toggle = new ActionButton()
            {
                State1Content = "Toggle",
                Content = "Toggle",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_toggle_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_toggle_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_toggle_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.Toggle,
                IsEnabled = true
            };
            ActionButton Space = new ActionButton()
            {
                State1Content = "Space",
                Content = "Space",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_space_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_space_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_space_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.Space,
                IsEnabled = true
            };
            ActionButton Enter = new ActionButton()
            {
                State1Content = "Enter",
                Content = "Enter",
                ActiveBackground = ((Image)SharedResources.TryFindResource("svg_enter_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                PressedBackground = ((Image)SharedResources.TryFindResource("svg_enter_btn_down_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                CurrentBackground = ((Image)SharedResources.TryFindResource("svg_enter_btn_up_l", T10KeypadLandscape, "Fenmerex.WP.Themes")).Source,
                Action = BtnAction.Enter,
                IsEnabled = true
            };

            // Unlike the left side, Date is grouped with the other digit types here, so it also
            // loses Toggle and Space. NumericInt again matches no case and keeps all four buttons
            // enabled.
            switch (type)
            {
                case KeyPadType.Numeric:
                case KeyPadType.Date:
                case KeyPadType.Pin:
                case KeyPadType.Hex:
                case KeyPadType.Time:
                case KeyPadType.CF:
                case KeyPadType.TimeOffSet:             
                case KeyPadType.DsrcSerial:
                    Toggle.IsEnabled = false;
                    Space.IsEnabled = false;
                    break;
                // The full keyboard keeps all four right-side buttons enabled.
                case KeyPadType.Keyboard:
                    break;
            }

            // Added in the fixed order Delete, Toggle, Space, Enter.
            KeypadButtons.Add(Delete);
            KeypadButtons.Add(Toggle);
            KeypadButtons.Add(Space);
            KeypadButtons.Add(Enter);

            return KeypadButtons;
        }

        /// <summary>
        /// Returns the character keys for a keypad type. Most types give twelve entries: digits 1
        /// to 9, then a slot, 0, and a last slot. A slot the type does not use is filled with an
        /// empty, disabled Letter, so 0 and the other keys keep the same positions across types.
        /// Hex gives sixteen entries, and Keyboard or a type matching no case gives none.
        /// </summary>
        public static ObservableCollection<KeypadBtnBase> GetLetters(KeyPadType type)
        {
            ObservableCollection<KeypadBtnBase> Letters = new ObservableCollection<KeypadBtnBase>();

            switch (type)
            {
                // Numeric puts the current culture's decimal separator in the tenth slot and
                // leaves the twelfth blank.
                case KeyPadType.Numeric:
                    Letters.Add(new Letter() { State1Content = "1", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", IsEnabled = true });
                    // Read from the current thread's culture at call time, so it is "." under
                    // en-US and "," under de-DE; keys built before a culture change keep the old
                    // separator.
                    Letters.Add(new Letter() { State1Content = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "0", IsEnabled = true });
                    // An empty, disabled key keeps the count at twelve without offering any input.
                    Letters.Add(new Letter() { State1Content = "", IsEnabled = false });
                    break;
                // Same as Numeric, but the separator slot is blank and disabled, so only whole
                // numbers can be typed.
                case KeyPadType.NumericInt:
                    Letters.Add(new Letter() { State1Content = "1", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "", IsEnabled = false });
                    Letters.Add(new Letter() { State1Content = "0", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "", IsEnabled = false });
                    break;
                // CF matches Numeric but fills the last slot with a minus sign, so signed decimal
                // values can be entered.
                case KeyPadType.CF:
                    Letters.Add(new Letter() { State1Content = "1", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "0", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "-", IsEnabled = true });
                    break;
                // Each key carries a digit or symbol as State1Content and an upper-case letter as
                // State2Content, so a single twelve-key layout offers two character sets; which
                // state is shown is not decided here.
                case KeyPadType.DsrcSerial:
                    Letters.Add(new Letter() { State1Content = "1", State2Content = "A", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", State2Content = "B", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", State2Content = "C", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", State2Content = "D", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", State2Content = "E", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", State2Content = "F", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", State2Content = "G", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", State2Content = "H", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", State2Content = "J", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator, State2Content = "K", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "0", State2Content = "L", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "-", State2Content = "M", IsEnabled = true });
                    break;
                // Date and Pin share one layout: digits only, with both side slots blank and
                // disabled.
                case KeyPadType.Date:
                case KeyPadType.Pin:
                    Letters.Add(new Letter() { State1Content = "1", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "", IsEnabled = false });
                    Letters.Add(new Letter() { State1Content = "0", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "", IsEnabled = false });
                    break;
                // Hex has no blank slots: 1 to 9, then 0, then A to F, sixteen entries in all,
                // with upper-case letters only.
                case KeyPadType.Hex:
                    Letters.Add(new Letter() { State1Content = "1", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "0", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "A", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "B", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "C", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "D", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "E", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "F", IsEnabled = true });
                    break;
                // No entries are added here for the full keyboard, so the caller gets an empty
                // collection.
                case KeyPadType.Keyboard:
                    break;
                // Time uses the same digit-only layout as Date and Pin, with no separator key in
                // either side slot.
                case KeyPadType.Time:
                    Letters.Add(new Letter() { State1Content = "1", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "", IsEnabled = false });
                    Letters.Add(new Letter() { State1Content = "0", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "", IsEnabled = false });
                    break;
                // Signs replace the blanks: plus in the tenth slot and minus in the twelfth, so an
                // offset can be entered in either direction.
                case KeyPadType.TimeOffSet:
                    Letters.Add(new Letter() { State1Content = "1", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "2", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "3", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "4", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "5", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "6", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "7", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "8", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "9", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "+", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "0", IsEnabled = true });
                    Letters.Add(new Letter() { State1Content = "-", IsEnabled = true });
                    break;
            }

            // A new collection on each call; for Keyboard, or for a type no case matches, it is
            // empty.
            return Letters;
        }
        #endregion
    }
}
