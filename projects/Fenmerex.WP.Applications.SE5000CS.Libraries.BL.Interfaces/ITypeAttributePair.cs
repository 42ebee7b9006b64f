using System;
using System.Runtime.CompilerServices;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// The out modifier makes a pair with a derived attribute type usable where a pair with a base
    /// attribute type is expected.
    /// </summary>
    public interface ITypeAttributePair<out TAttribute>
        where TAttribute : Attribute
    {
        /// <summary>
        /// Type of attribute.
        /// </summary>
        TAttribute Attribute { get; }
        /// <summary>
        /// Type that has the attribute.
        /// </summary>
        Type TargetType { get; }
    }
}
