// Net6 twin of part 040's (or the KeyboardControl project's) file of the same name, which 047 lacks.
using System;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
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
