/*
 * Defines the attribute the C# compiler uses to record nullable annotations on a member's types,
 * one byte per type position.
 */
namespace System.Runtime.CompilerServices
{
    [System.AttributeUsage(
        System.AttributeTargets.Class | 
        System.AttributeTargets.Property |
        System.AttributeTargets.Field | 
        System.AttributeTargets.Event |
        System.AttributeTargets.Parameter | 
        System.AttributeTargets.ReturnValue |
        System.AttributeTargets.GenericParameter, 
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableAttribute : Attribute
    {
        public readonly byte[] NullableFlags;

        /// <summary>
        /// A single byte is used when one flag covers the whole type.
        /// </summary>
        public NullableAttribute(byte flag) => NullableFlags = new[]{ flag };

        public NullableAttribute(byte[] flags) => NullableFlags = flags;
    }
}
