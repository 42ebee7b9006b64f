/*
 * Abstract WPF button base shared by the action keys and the character keys. It holds the text for
 * up to four key states, plus the current content and language, as dependency properties, and the
 * BtnAction that a press stands for.
 */
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;

public abstract class KeypadBtnBase : Button
{
    /// <summary>
    /// All six properties here are registered with Letter as the owner type. Registering another
    /// property of the same name for Letter would therefore fail.
    /// </summary>
    public static DependencyProperty CurrentContentProperty = DependencyProperty.Register("CurrentContent", typeof(string), typeof(Letter));
    public string CurrentContent
    {
        get => (string)GetValue(CurrentContentProperty);
        set => SetValue(CurrentContentProperty, value);
    }

    public static DependencyProperty State1ContentProperty = DependencyProperty.Register("State1Content", typeof(string), typeof(Letter));
    public string State1Content
    {
        get => (string)GetValue(State1ContentProperty);
        set => SetValue(State1ContentProperty, value);
    }

    public static DependencyProperty State2ContentProperty = DependencyProperty.Register("State2Content", typeof(string), typeof(Letter));
    public string State2Content
    {
        get => (string)GetValue(State2ContentProperty);
        set => SetValue(State2ContentProperty, value);
    }

    public static DependencyProperty State3ContentProperty = DependencyProperty.Register("State3Content", typeof(string), typeof(Letter));
    public string State3Content
    {
        get => (string)GetValue(State3ContentProperty);
        set => SetValue(State3ContentProperty, value);
    }

    public static DependencyProperty State4ContentProperty = DependencyProperty.Register("State4Content", typeof(string), typeof(Letter));
    public string State4Content
    {
        get => (string)GetValue(State4ContentProperty);
        set => SetValue(State4ContentProperty, value);
    }

    public static DependencyProperty CurrentLanguageProperty = DependencyProperty.Register("CurrentLanguage", typeof(string), typeof(Letter));
    public string CurrentLanguage
    {
        get => (string)GetValue(CurrentLanguageProperty);
        set => SetValue(CurrentLanguageProperty, value);
    }

    /// <summary>
    /// Action is a plain CLR property, not a dependency property, so it cannot be bound or styled.
    /// KeySet sets it to None, and ButtonListGenerator sets it on action buttons.
    /// </summary>
    public BtnAction Action { get; set; }

    protected KeypadBtnBase()
    {
    }
}
