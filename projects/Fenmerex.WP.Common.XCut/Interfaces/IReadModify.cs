using static Fenmerex.WP.Common.XCut.DTO.ReadModify;
using Fenmerex.WP.Common.XCut.Enum;
using System.Collections.Generic;

namespace Fenmerex.WP.Common.XCut.Interfaces
{
    /// <summary>
    /// Read-modify tachograph parameter interface
    /// </summary>
    public interface IReadModify
    {
        /// <summary>
        /// Name to display on UI
        /// </summary>
        string Name { get; set; }

        /// <summary>
        /// To define the typed input value which will be forwarded for futher communication with PC-TACHO.
        /// </summary>
        string Value { get; set; }

        /// <summary>
        /// Set of possible input range for value
        /// </summary>
        List<ValueListItem> ValueList { get; }

        /// <summary>
        /// Data type
        /// </summary>
        ReadModifyParameterType Type { get; }

        /// <summary>
        /// Additional configuration parameters
        /// </summary>
        DTO.ReadModifyParameterMetadata Metadata { get; }

        /// <summary>
        /// Whether the value has been modified
        /// </summary>
        bool IsDirty { get; set; }

        /// <summary>
        /// Whether an error occurred when saving the value
        /// </summary>
        bool ErrorOnSave { get; set; }

        /// <summary>
        /// Set the value from tacho dictionary. This method should be called before adding any value in ValueList.
        /// </summary>
        /// <param name="value"></param>
        void SetParsedValue(string value);

        /// <summary>
        /// Clears the parsed value.
        /// </summary>
        void ClearParsedValue();
    }
}
