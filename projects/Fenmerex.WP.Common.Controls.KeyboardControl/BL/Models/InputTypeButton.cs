/*
 * A plain data holder for one selectable input-type entry: a name and value pair, a selected flag,
 * and the text weight, text colour and border colour used to draw it. Each property only reads or
 * writes its backing field. The class raises no change notification, so code that changes a value
 * has to refresh the display itself.
 */
using System.Windows;
using System.Windows.Media;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
{
    public class InputTypeButton
    {
        #region fields
        private string _name;
        private string _value;
        private bool _isSelected;
        private FontWeight _textWeight;
        private SolidColorBrush _textColor;
        private SolidColorBrush _borderColor;
        #endregion

        /// <summary>
        /// Gives each instance black normal-weight text and a white border, each with its own new
        /// brush. IsSelected starts false, and Name and Value start null.
        /// </summary>
        public InputTypeButton()
        {
            TextColor = new SolidColorBrush(Colors.Black);
            TextWeight = FontWeights.Normal;
            BorderColor = new SolidColorBrush(Colors.White);
        }

        #region properties
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }

        public string Value
        {
            get { return _value; }
            set { _value = value; }
        }

        public bool IsSelected
        {
            get { return _isSelected; }
            set { _isSelected = value; }
        }

        public FontWeight TextWeight
        {
            get { return _textWeight; }
            set { _textWeight = value; }
        }

        public SolidColorBrush TextColor
        {
            get { return _textColor; }
            set { _textColor = value; }
        }

        public SolidColorBrush BorderColor
        {
            get { return _borderColor; }
            set { _borderColor = value; }
        }
        #endregion

    }
}
