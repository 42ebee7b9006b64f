using System;

namespace Fenmerex.WP.Common.Attributes
{
    /// <summary>
    /// Declared in no part (the Attributes assembly, part 056, lacks it): marks an interface whose
    /// implementation is registered in the container. Nothing reads it yet.
    /// </summary>
    [AttributeUsage(AttributeTargets.Interface | AttributeTargets.Class, AllowMultiple = false)]
    public sealed class RegisterTypeAttribute : Attribute
    {
    }
}
