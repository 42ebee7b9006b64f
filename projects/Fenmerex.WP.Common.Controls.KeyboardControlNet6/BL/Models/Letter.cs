using System.Windows;
using System.Windows.Input;
using Fenmerex.WP.ThemesNet6;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;

/// <summary>
/// Class <c>Letter</c>
/// </summary>
public class Letter : KeypadBtnBase
{
    /// <summary>
    /// Value of the Name element in the language file; the generated numeric keys leave it null.
    /// </summary>
    public string Identifier { get; set; }

    /// <summary>
    /// Points the default style key at Letter so the theme style for Letter is applied instead of
    /// the plain Button style.
    /// </summary>
    static Letter()
    {
        DefaultStyleKeyProperty.OverrideMetadata(
            typeof(Letter),
            new FrameworkPropertyMetadata(typeof(Letter)));
    }

    public Letter()
    {
        // Turns off the stylus flick, press-and-hold and tap-feedback gestures so a quick tap
        // registers at once as a key press, without a right-click delay or visual ripple.
        Stylus.SetIsFlicksEnabled(this, false);
        Stylus.SetIsPressAndHoldEnabled(this, false);
        Stylus.SetIsTapFeedbackEnabled(this, false);
    }

    /// <summary>
    /// <para>When overridden in a derived class, is invoked whenever application code or internal processes (such as a rebuilding layout pass) call <see cref="M:System.Windows.Controls.Control.ApplyTemplate()"/>. In simplest terms, this means the method is called just before a UI element displays in an application. For more information, see Remarks.</para>
    /// </summary>
    public override void OnApplyTemplate()
    {
        base.OnApplyTemplate();
        // The font is scaled from a base of 22 to the screen every time the template is applied,
        // which overrides any FontSize set from a style.
        FontSize = ScreenSize.ScaleFontSize(22);
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.UIElement.TouchDown"/> event.
    /// </summary>
    /// <param name="e">The instance containing the event data.</param>
    protected override void OnTouchDown(TouchEventArgs e)
    {
        // The event is marked handled before base processing so parent controls do not also react
        // to the touch.
        e.Handled = true;
        base.OnTouchDown(e);
        // Calls the move handler right away so that logic tied to touch movement also runs on the
        // first contact.
        OnTouchMove(e);
        // Sets the pressed visual from touch, without waiting for the promoted mouse events.
        IsPressed = true;
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.UIElement.TouchUp"/> event.
    /// </summary>
    /// <param name="e">The instance containing the event data.</param>
    protected override void OnTouchUp(TouchEventArgs e)
    {
        base.OnTouchUp(e);
        IsPressed = false;
    }

    /// <summary>
    /// Raises the <see cref="E:System.Windows.UIElement.TouchLeave"/> event.
    /// </summary>
    /// <param name="e">The instance containing the event data.</param>
    protected override void OnTouchLeave(TouchEventArgs e)
    {
        // Base is not called. Sliding a finger off the key clears the pressed look, so the key
        // does not stay drawn as pressed.
        IsPressed = false;
    }

    /// <summary>
    /// Provides class handling for the <see cref="E:System.Windows.UIElement.PreviewMouseRightButtonDown"/> routed event that occurs when the right mouse button is pressed while the mouse pointer is over this control.
    /// </summary>
    /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
    protected override void OnPreviewMouseRightButtonDown(MouseButtonEventArgs e)
    {
        // Right clicks are swallowed so a mouse or a press-and-hold gesture cannot open a context
        // menu on a key.
        e.Handled = true;
    }

    /// <summary>
    /// Provides class handling for the <see cref="E:System.Windows.UIElement.PreviewMouseRightButtonUp"/> routed event that occurs when the right mouse button is released while the mouse pointer is over this control.
    /// </summary>
    /// <param name="e">The <see cref="T:System.Windows.Input.MouseButtonEventArgs"/> that contains the event data.</param>
    protected override void OnPreviewMouseRightButtonUp(MouseButtonEventArgs e)
    {
        e.Handled = true;
    }
}
