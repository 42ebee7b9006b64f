namespace System.Runtime.CompilerServices
{
    /// <summary>
    /// Carries the default nullability for a whole scope so each member needs no NullableAttribute
    /// of its own.
    /// </summary>
    [System.AttributeUsage(
        System.AttributeTargets.Class |
        System.AttributeTargets.Delegate |
        System.AttributeTargets.Interface |
        System.AttributeTargets.Method |
        System.AttributeTargets.Struct,
        AllowMultiple = false,
        Inherited = false)]
    internal sealed class NullableContextAttribute : System.Attribute
    {
        // Stores the value from the compiler attribute in a
        // format convenient for the runtime.
#pragma warning disable IDE1006 // Naming Styles
        public readonly byte Flag;

        /// <summary>
        /// The byte is the nullability state applied to members inside the marked scope.
        /// </summary>
        public NullableContextAttribute(byte value) => Flag = value;
#pragma warning restore IDE1006 // Naming Styles
    }
}
