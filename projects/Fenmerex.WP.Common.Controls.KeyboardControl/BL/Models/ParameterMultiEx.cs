using System;

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
#endif
{
    /// <summary>
    /// Paramete multi ex
    /// </summary>
    public class ParameterMultiEx : Parameter
    {
        #region Properties
        /// <summary>
        /// Holds an array of string building up a bigger IP address for example or any other multiple parameter held in 1 PAcket data item
        /// </summary>
        public string[] ParameterArray { get; set; }

        /// <summary>
        /// Holds arrays of minMaxLengths based on ParameterArray items. For example the first Item1 and Item2 are Tuple which holds 'Length' 2, '255'(which is the Min and Max value Regardless of length you need that.
        /// </summary>
        public Tuple<byte, byte>[] ParameterMixMaxLengths { get; set; }
        #endregion
    }
}
