using System;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// generic interface for an attribute and its target type
    /// </summary>
    /// <typeparam name="TAttribute">the attribute type required</typeparam>
    public interface ITypeAttributePair<out TAttribute> where TAttribute : Attribute
    {
        /// <summary>
        /// Gets the attribute
        /// </summary>
        TAttribute Attribute { get; }

        /// <summary>
        /// Gets the target type of the attribute
        /// </summary>
        Type TargetType { get; }
    }
}
