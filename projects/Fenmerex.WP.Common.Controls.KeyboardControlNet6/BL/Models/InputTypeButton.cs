using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
/// <summary>
/// Class <c>InputTypeButton</c>
/// </summary>
public class InputTypeButton
{
    /// <summary>
    /// Initializes a new instance of the <see cref="InputTypeButton"/> class.
    /// </summary>
    public InputTypeButton()
    {
        // Default look is black normal-weight text with a white border; callers change these to
        // mark a selection.
        TextColor = new SolidColorBrush(Colors.Black);
        TextWeight = FontWeights.Normal;
        BorderColor = new SolidColorBrush(Colors.White);
    }

    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public string Value { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is selected.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is selected; otherwise, <c>false</c>.
    /// </value>
    public bool IsSelected { get; set; }

    /// <summary>
    /// Gets or sets the text weight.
    /// </summary>
    /// <value>
    /// The text weight.
    /// </value>
    public FontWeight TextWeight { get; set; }

    /// <summary>
    /// Gets or sets the color of the text.
    /// </summary>
    /// <value>
    /// The color of the text.
    /// </value>
    public SolidColorBrush TextColor { get; set; }

    /// <summary>
    /// Gets or sets the color of the border.
    /// </summary>
    /// <value>
    /// The color of the border.
    /// </value>
    public SolidColorBrush BorderColor { get; set; }
}
