/*
 * Declares an empty internal marker attribute; it holds no data, so only its presence on a type or
 * member can matter.
 */
using System;
using System.Runtime.CompilerServices;
#pragma warning disable 169

namespace Microsoft.CodeAnalysis
{
    [AttributeUsage(AttributeTargets.Class | AttributeTargets.Delegate | AttributeTargets.Enum | AttributeTargets.Interface | AttributeTargets.Method | AttributeTargets.Property | AttributeTargets.Struct, AllowMultiple = false, Inherited = false)]
    [CompilerGenerated]
    internal sealed class EmbeddedAttribute : Attribute
    {
    }
}
