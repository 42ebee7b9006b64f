using System;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
#endif
{
    /// <summary>
    /// Describes one value entered on the keyboard: its type, default and current text, and the
    /// length and value limits it must meet.
    /// </summary>
    public class Parameter
    {
        #region fields

        private KeyboardDataType _dataType;
        private string _paramContent = string.Empty;
        private string _paramIdentifier = string.Empty;
        private string _defaultContent = string.Empty;
        private int _maxParamLength;
        /// <summary>
        /// The min and max value default to 0, so a numeric parameter with neither set allows only
        /// 0 if these limits are applied.
        /// </summary>
        private double _minParamValue;
        private double _maxParamValue;
        private KeyboardInputType _parameterType;
        private bool _isEven;
        private int _minParamLength;
        private bool _isMinMaxShareResource;

        /// <summary>
        /// DateTime.MinValue means no lower date limit unless one is set.
        /// </summary>
        private DateTime myMinDate = DateTime.MinValue;
        /// <summary>
        /// Defaults to true, so every parameter is validated unless this is cleared.
        /// </summary>
        private bool _validationRequired = true;

        #endregion fields

        #region properties

        public KeyboardDataType DataType { get => _dataType; set => _dataType = value; }
        public string DefaultContent { get => _defaultContent; set => _defaultContent = value; }
        /// <summary>
        /// Zero by default, so an empty value meets the length minimum unless one is set.
        /// </summary>
        public int MinParamLength { get => _minParamLength; set => _minParamLength = value; }
        /// <summary>
        /// Zero by default; callers must set it for any length limit to make sense.
        /// </summary>
        public int MaxParamLength { get => _maxParamLength; set => _maxParamLength = value; }
        public double MinParamValue { get => _minParamValue; set => _minParamValue = value; }
        public double MaxParamValue { get => _maxParamValue; set => _maxParamValue = value; }
        public string ParamContent { get => _paramContent; set => _paramContent = value; }
        public KeyboardInputType ParameterType { get => _parameterType; set => _parameterType = value; }
        public string ParamIdentifier { get => _paramIdentifier; set => _paramIdentifier = value; }
        public bool IsEven { get => _isEven; set => _isEven = value; }
        public DateTime MinDate { get => myMinDate; set => myMinDate = value; }

        public bool ValidationRequired { get => _validationRequired; set => _validationRequired = value; }

        public bool IsCaps { get; set; }

        public bool IsMinMaxShareResource { get => _isMinMaxShareResource; set => _isMinMaxShareResource = value; }

        #endregion properties
    }
}
