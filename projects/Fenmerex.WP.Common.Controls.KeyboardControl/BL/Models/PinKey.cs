#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
#endif
{
    /// <summary>
    /// Pin key
    /// </summary>
    public class PinKey
    {
        #region Fields
        /// <summary>
        /// Starts empty so a new key shows a blank slot until a digit is entered; the pin pad then
        /// sets it to "*" rather than to the digit itself.
        /// </summary>
        private string _displayContent = string.Empty;
        /// <summary>
        /// Holds the digit that was pressed, while DisplayContent holds only the mask; a value of 0
        /// marks a cleared slot as well as a real zero.
        /// </summary>
        private int _value;
        #endregion 

        #region Properties
        /// <summary>
        /// The layer of litters displayed on this kkey
        /// </summary>
        public string DisplayContent
        {
            get { return _displayContent; }
            set { _displayContent = value; }
        }

        /// <summary>
        /// Value of this key, sent back to device.
        /// </summary> 
        public int Value
        {
            get { return _value; }
            set { _value = value; }
        }

        #endregion 
    }
}
