/*
 * Builds the button sets a keypad shows for a given KeyPadType: two groups of four action buttons
 * and a set of character keys. Each method builds a new ObservableCollection and new button
 * instances on every call, so callers never share buttons. Action buttons take their three
 * background images from theme resources and start enabled; a switch on the type then turns off
 * the ones that type does not use. Character keys are plain Letter buttons whose text is fixed
 * here, apart from the decimal separator, which comes from the current culture. The order of the
 * Add calls sets each button's index in the result.
 */
using System.Collections.ObjectModel;
using System.Windows.Controls;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;

/// <summary>
/// Holds no state of its own. Its only fields are constants, so the methods can be called in any
/// order and as often as needed, and each call gives the same result for the same type (apart from
/// culture-dependent separators).
/// </summary>
internal static class ButtonListGenerator
{
    private const string T10 = "T10";
    /// <summary>
    /// Resource location passed with every image key to SharedResources.TryFindResource. All eight
    /// action buttons in both sets look up their up and down images under it.
    /// </summary>
    private const string T10KeypadLandscape = "/Images/T10/Keypad_Landscape/T10_Keypad_Landscape";
    /// <summary>
    /// Assembly name passed as the third argument of every image lookup in this class.
    /// </summary>
    private const string ThemesAssembly = "Fenmerex.WP.ThemesNet6";

    /// <summary>
    /// Returns Escape, Tab, Caps and Shift at indices 0 to 3. The type argument only decides which
    /// of them are enabled; the four buttons and their order are the same for every type.
    /// </summary>
    public static ObservableCollection<KeypadBtnBase> GetLeftActionButtons(KeyPadType type)
    {
        // A new collection is made per call, so disabling or restyling a button in one result
        // never affects a list handed to another caller.
        var generatedButtonList = new ObservableCollection<KeypadBtnBase>();

        // State1Content holds the short label and Content the long one; Escape is one of the
        // buttons where they differ ("Esc" and "Escape"). ActiveBackground and CurrentBackground
        // both use the up image, and PressedBackground uses the down image. Each lookup result is
        // cast to Image before Source is read, so every key must resolve to an Image; otherwise
        // the cast or the Source access throws and no list is returned.
        var escButton = new ActionButton
        {
            State1Content = "Esc",
            Content = "Escape",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_esc_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_esc_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_esc_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.Escape,
            IsEnabled = true
        };

        // Same pattern as Escape, with the tab images and BtnAction.Tab. This is the only
        // left-side button whose state differs between Date and the other restricted types.
        var tabButton = new ActionButton
        {
            State1Content = "Tab",
            Content = "Tab",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_tab_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_tab_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_tab_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.Tab,
            IsEnabled = true
        };

        // Caps uses BtnAction.CapsLock, not a Caps value. It is disabled for every type named in
        // the switch except Keyboard.
        var capsButton = new ActionButton
        {
            State1Content = "Caps",
            Content = "Caps",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_caps_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_caps_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_caps_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.CapsLock,
            IsEnabled = true
        };

        // Shift is enabled and disabled for exactly the same types as Caps.
        var shiftButton = new ActionButton
        {
            State1Content = "Shift",
            Content = "Shift",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_shift_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_shift_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_shift_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.Shift,
            IsEnabled = true
        };

        // All four buttons start enabled, and this switch only ever turns them off. A type not
        // named in any case, NumericInt among them, falls through with all four still enabled.
        switch (type)
        {
            // These seven types disable Caps, Shift and Tab, leaving Escape as the only usable
            // button in this set.
            case KeyPadType.Numeric:
            case KeyPadType.Pin:
            case KeyPadType.Hex:
            case KeyPadType.Time:
            case KeyPadType.CF:
            case KeyPadType.TimeOffSet:
            case KeyPadType.DsrcSerial:
                capsButton.IsEnabled = false;
                shiftButton.IsEnabled = false;
                tabButton.IsEnabled = false;
                break;
            // Date keeps Tab enabled while still disabling Caps and Shift. So for Date the result
            // is Esc and Tab enabled, Caps and Shift disabled.
            case KeyPadType.Date:
                capsButton.IsEnabled = false;
                shiftButton.IsEnabled = false;
                break;
            // Keyboard is the only named type that leaves every button enabled.
            case KeyPadType.Keyboard:
                break;
        }

        // The add order fixes the index: Escape 0, Tab 1, Caps 2, Shift 3. Code that reaches
        // buttons by position depends on this order.
        generatedButtonList.Add(escButton);
        generatedButtonList.Add(tabButton);
        generatedButtonList.Add(capsButton);
        generatedButtonList.Add(shiftButton);
        return generatedButtonList;
    }

    /// <summary>
    /// Returns Delete, Toggle, Space and Enter at indices 0 to 3. Delete and Enter are never
    /// disabled here, so they stay usable for every type.
    /// </summary>
    public static ObservableCollection<KeypadBtnBase> GetRightActionButtons(KeyPadType type)
    {
        // A new collection and new buttons are created on each call, as in the left set.
        var generatedButtonList = new ObservableCollection<KeypadBtnBase>();

        // State1Content reads "BkSpace" while Content reads "Delete"; the action is
        // BtnAction.Delete. The images come from the same resource location as all the other
        // action buttons.
        var deleteButton = new ActionButton
        {
            State1Content = "BkSpace",
            Content = "Delete",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_del_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_del_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_del_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.Delete,
            IsEnabled = true
        };

        // Toggle is disabled for every restricted type and enabled only for Keyboard and for types
        // the switch does not name.
        var toggleButton = new ActionButton
        {
            State1Content = "Toggle",
            Content = "Toggle",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_toggle_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_toggle_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_toggle_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.Toggle,
            IsEnabled = true
        };

        // Space follows the same enable rule as Toggle.
        var spaceButton = new ActionButton
        {
            State1Content = "Space",
            Content = "Space",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_space_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_space_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_space_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.Space,
            IsEnabled = true
        };
        // Enter is built like the others and is never disabled.
        var enterButton = new ActionButton
        {
            State1Content = "Enter",
            Content = "Enter",
            ActiveBackground = ((Image) SharedResources.TryFindResource("svg_enter_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            PressedBackground = ((Image) SharedResources.TryFindResource("svg_enter_btn_down_l", T10KeypadLandscape, ThemesAssembly)).Source,
            CurrentBackground = ((Image) SharedResources.TryFindResource("svg_enter_btn_up_l", T10KeypadLandscape, ThemesAssembly)).Source,
            Action = BtnAction.Enter,
            IsEnabled = true
        };

        // Here Date is grouped with the other restricted types, unlike the left set, where Date
        // keeps Tab enabled.
        switch (type)
        {
            // These eight types disable Toggle and Space, leaving Delete and Enter enabled. Types
            // not named, such as NumericInt, keep all four enabled.
            case KeyPadType.Numeric:
            case KeyPadType.Date:
            case KeyPadType.Pin:
            case KeyPadType.Hex:
            case KeyPadType.Time:
            case KeyPadType.CF:
            case KeyPadType.TimeOffSet:
            case KeyPadType.DsrcSerial:
                toggleButton.IsEnabled = false;
                spaceButton.IsEnabled = false;
                break;
            // Keyboard keeps every right-side button enabled.
            case KeyPadType.Keyboard:
                break;
        }

        // The add order fixes the index: Delete 0, Toggle 1, Space 2, Enter 3.
        generatedButtonList.Add(deleteButton);
        generatedButtonList.Add(toggleButton);
        generatedButtonList.Add(spaceButton);
        generatedButtonList.Add(enterButton);
        return generatedButtonList;
    }

    /// <summary>
    /// Returns the character keys for a type. There are 12 keys for every digit pad, 16 for Hex,
    /// and none for Keyboard or for any type without a case. In the 12-key pads, digits 1 to 9 fill
    /// indices 0 to 8, 0 sits at index 10, and the type decides what goes at indices 9 and 11.
    /// </summary>
    public static ObservableCollection<KeypadBtnBase> GetLetters(KeyPadType type)
    {
        // Stays empty when no case adds to it. That happens for Keyboard and for any type not
        // listed in the switch.
        var generatedButtonList = new ObservableCollection<KeypadBtnBase>();

        switch (type)
        {
            // Numeric: 1 to 9, then the decimal separator, then 0, then a disabled blank key, for
            // 12 keys in total.
            case KeyPadType.Numeric:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        IsEnabled = true
                    }
                );

                // The separator is read from the current thread's culture at the moment the list
                // is built, for example "." under en-US and "," under de-DE. A later culture
                // change does not update keys that already exist.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        IsEnabled = true
                    }
                );

                // This disabled key has empty text, so it cannot be pressed. It keeps the count at
                // 12, with 0 staying at index 10 as in the other digit pads.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "",
                        IsEnabled = false
                    }
                );

                break;

            // NumericInt has the same layout as Numeric, except that index 9 is a disabled blank
            // instead of the separator, so there is no key for a decimal point.
            case KeyPadType.NumericInt:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        IsEnabled = true
                    }
                );
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        IsEnabled = true
                    }
                );
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        IsEnabled = true
                    }
                );
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        IsEnabled = true
                    }
                );
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        IsEnabled = true
                    }
                );
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        IsEnabled = true
                    }
                );
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        IsEnabled = true
                    }
                );

                // This blank takes the separator's slot at index 9, which keeps 0 at index 10.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "",
                        IsEnabled = false
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        IsEnabled = true
                    }
                );

                // A second blank at index 11 fills out the 12 keys.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "",
                        IsEnabled = false
                    }
                );
                break;
            // CF puts the separator at index 9, like Numeric, but index 11 holds an enabled "-"
            // instead of a blank.
            case KeyPadType.CF:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        IsEnabled = true
                    }
                );

                // Culture-dependent separator, read when the list is built, as in Numeric.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        IsEnabled = true
                    }
                );

                // Minus key at index 11. It is enabled, unlike the blank that Numeric has in this
                // slot.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "-",
                        IsEnabled = true
                    }
                );
                break;

            // DsrcSerial has the CF layout in State1Content, and each key also carries a letter in
            // State2Content. The same 12 keys therefore offer a second character set.
            case KeyPadType.DsrcSerial:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        State2Content = "A",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        State2Content = "B",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        State2Content = "C",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        State2Content = "D",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        State2Content = "E",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        State2Content = "F",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        State2Content = "G",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        State2Content = "H",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        State2Content = "J",
                        IsEnabled = true
                    }
                );

                // Index 9 takes the culture's decimal separator as its first state and K as its
                // second.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = System.Threading.Thread.CurrentThread.CurrentCulture.NumberFormat.NumberDecimalSeparator,
                        State2Content = "K",

                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        State2Content = "L",
                        IsEnabled = true
                    }
                );

                // Index 11 holds "-" in the first state and M in the second.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "-",
                        State2Content = "M",
                        IsEnabled = true
                    }
                );
                break;

            // Date and Pin share one layout, the same as NumericInt: digits, with disabled blanks
            // at indices 9 and 11 around 0.
            case KeyPadType.Date:
            case KeyPadType.Pin:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        IsEnabled = true
                    }
                );

                // Blank at index 9, so these types offer no separator key.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "",
                        IsEnabled = false
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        IsEnabled = true
                    }
                );

                // Blank at index 11, which completes the 12 keys.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "",
                        IsEnabled = false
                    }
                );
                break;

            // Hex has 16 keys and no blanks. Digits 1 to 9 and then 0 fill indices 0 to 9, and A
            // to F fill indices 10 to 15. Unlike the other pads, 0 comes straight after 9 here.
            case KeyPadType.Hex:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        IsEnabled = true
                    }
                );

                // The letters start at index 10, so A sits where 0 sits in the 12-key pads.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "A",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "B",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "C",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "D",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "E",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "F",
                        IsEnabled = true
                    }
                );
                break;

            // Keyboard gets an empty collection; no character keys are built for it in this
            // method.
            case KeyPadType.Keyboard:
                break;

            // Time uses the same layout as Date and Pin, with disabled blanks at indices 9 and 11.
            case KeyPadType.Time:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        IsEnabled = true
                    }
                );

                // Blank at index 9; Time has no separator key.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "",
                        IsEnabled = false
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        IsEnabled = true
                    }
                );

                // Blank at index 11, which completes the 12 keys.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "",
                        IsEnabled = false
                    }
                );

                break;
            // TimeOffSet fills both slots around 0 with sign keys: "+" at index 9 and "-" at index
            // 11, both enabled.
            case KeyPadType.TimeOffSet:
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "1",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "2",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "3",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "4",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "5",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "6",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "7",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "8",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "9",
                        IsEnabled = true
                    }
                );

                // Plus sign at index 9, where Numeric has the separator.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "+",
                        IsEnabled = true
                    }
                );

                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "0",
                        IsEnabled = true
                    }
                );

                // Minus sign at index 11, the same slot CF uses.
                generatedButtonList.Add(
                    new Letter
                    {
                        State1Content = "-",
                        IsEnabled = true
                    }
                );

                break;
        }

        // The Letter keys built here have no images, and their Action keeps its default value
        // because no initializer sets it.
        return generatedButtonList;
    }
}
