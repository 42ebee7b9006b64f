using System;

namespace Fenmerex.WP.Common.CSharpUtils
{
    /// <summary>
    /// Generic T keeps value types unboxed, but the action gets a copy, so mutating a struct inside
    /// it leaves the caller's value unchanged.
    /// </summary>
    public static class TypeExtensions
    {
        /// <summary>
        /// https://stackoverflow.com/questions/17489250/c-sharp-equivalent-of-kotlins-apply
        /// https://kotlinlang.org/docs/reference/scope-functions.html#apply
        /// Calls the specified function on this object.
        /// </summary>
        /// <typeparam name="T">the type of object</typeparam>
        /// <param name="_object">the object to apply on</param> 
        /// <param name="_action">delegate function to be executed on the object</param>
        public static void With<T>(this T _object, Action<T> _action)
        {
            // Returns nothing, so unlike a chain-returning apply this ends the fluent chain. A
            // null _action throws NullReferenceException; a null _object is passed through
            // unchecked.
            _action(_object);
        }
    }
}
