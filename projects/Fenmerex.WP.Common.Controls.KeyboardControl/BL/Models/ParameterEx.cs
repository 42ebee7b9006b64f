using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.Controls.ControlsXCut.CheckboxListControl;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
#endif
{
    /// <summary>
    /// Class that extends the Parameter class
    /// </summary>
    public class ParameterEx : Parameter
    {
        #region Fields

        /// <summary>
        /// The shown view models never invoke these callbacks or read the display settings below;
        /// they are only stored here for other consumers of the parameter.
        /// </summary>
        private Action<string> _enterPressed;
        private Func<string, string> _validationCallback;
        private Action<string> _deletePressed;
        private EventHandler _escapePressed;

        private KeyboardInputType _keyboardType;
        private string _cultureCode;
        private string _pageTitle;

        /// <summary>
        /// Number of digits allowed after the decimal point; as a byte it cannot be negative, so
        /// zero is the smallest value.
        /// </summary>
        private byte _allowedPrecision;

        private int _intEnumHelpFileSection;
        /// <summary>
        /// When this list is non-null and non-empty it takes the place of IntEnumValues, and its
        /// order matches the order of the bit values.
        /// </summary>
        private List<CheckboxData> _bitFieldParameterData;
        /// <summary>
        /// Holds text that is already translated and is shown to the user as it is, so nothing in
        /// this class formats it further.
        /// </summary>
        private string _warningMessage;

        #endregion

        #region Properties

        /// <summary>
        /// Reference to callback if onEnterPress release should proceed
        /// </summary>
        public Action<string> EnterPressed
        {
            get { return this._enterPressed; }
            set { this._enterPressed = value; }
        }

        /// <summary>
        /// Reference to callback if onEnterPress release should not proceed
        /// </summary>
        public Func<string, string> ValidationCallback
        {
            get { return this._validationCallback; }
            set { this._validationCallback = value; }
        }

        /// <summary>
        /// Reference to callback if onDeletePress release should proceed
        /// </summary>
        public Action<string> DeletePressed
        {
            get { return this._deletePressed; }
            set { this._deletePressed = value; }
        }

        /// <summary>
        /// Reference to callback if onEscapePress release should proceed
        /// </summary>
        public EventHandler EscapePressed
        {
            get { return this._escapePressed; }
            set { this._escapePressed = value; }
        }

        /// <summary>
        /// KeyboardInputType of the specific parameter used to set the keyboardViewModel
        /// </summary>
        public KeyboardInputType KeyboardType
        {
            get { return this._keyboardType; }
            set { this._keyboardType = value; }
        }

        /// <summary>
        /// Language param used for date format of keyboard control (not the text - this is always set for the device interface language in the device settings)
        /// </summary>
        public string CultureCode
        {
            get { return this._cultureCode; }
            set { this._cultureCode = value; }
        }

        /// <summary>
        /// Text to be displayed above the text box on the keyboard control
        /// </summary>
        public string PageTitle
        {
            get { return this._pageTitle; }
            set { this._pageTitle = value; }
        }

        /// <summary>
        ///  A precision value e.g. "2" would mean a valid entry to the keypad would be "1.02"
        /// </summary>
        public byte AllowedPrecision
        {
            get { return this._allowedPrecision; }
            set { this._allowedPrecision = value; }
        }

        /// <summary>
        /// The PDF page number
        /// </summary>
        public int IntEnumHelpFileSection
        {
            get { return this._intEnumHelpFileSection; }
            set { this._intEnumHelpFileSection = value; }
        }

        /// <summary>
        /// Ordered List representing each bitwise operation value. This will now be used instead of IntEnumValues if not null/empty.
        /// </summary>
        public List<CheckboxData> BitFieldParameterData
        {
            get { return this._bitFieldParameterData; }
            set { this._bitFieldParameterData = value; }
        }

        /// <summary>
        /// Warnings shown when the ticked bit-field values match their trigger (read/modify parameters).
        /// </summary>
        public List<CheckboxWarning> BitFieldParameterWarnings { get; set; }

        /// <summary>
        /// A Language translated warning message is displayed on the keyboard as a warning for the user. E.g. key in integer parameter "wrong value entered but will be capped"
        /// </summary>
        public string WarningMessage
        {
            get { return _warningMessage; }
            set { _warningMessage = value; }
        }
        #endregion
    }
}
