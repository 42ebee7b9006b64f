namespace Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels
{
    /// <summary>
    /// Typed form of ITachoParameter; ObjectValue on the base interface exposes the same Value
    /// boxed as object.
    /// </summary>
    public interface ITachoParameter<T> : ITachoParameter
    {
        #region PROPERTIES

        /// <summary>
        /// Provide access to the Tacho Parameter Type in a strongly typed manner
        /// i.e. returns a parameter T of a type conforming to the constraints supplied
        /// with the generic class implementing the ITachoParameter&lt;T&gt; interface.
        /// </summary>
        ITachoParameterDataTypeBase<T> TachoParameterDataType { get; }

        /// <summary>
        /// Provides access to the value of the underlying data type in a  strongly
        /// typed manner.
        /// </summary>
        /// <remarks>This may not be the same value input that a user may type
        /// events must be taken to convert from this value to a value suitable
        /// for storing in the database or exchanging with KLine</remarks>
        /// <see cref="ITachoParameter.DisplayValue" />
        T Value { get; set; }
        #endregion
    }
}
