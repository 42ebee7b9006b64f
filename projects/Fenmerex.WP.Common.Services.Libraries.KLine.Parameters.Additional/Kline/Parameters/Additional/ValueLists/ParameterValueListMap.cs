/*
 * Holds an RDI number, its description and its option list, and names a raw value by handing that
 * list to ParameterValues.GetOption; only HasValues can change after construction.
 */
using Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Additional;

namespace Kline.Parameters.Additional.ValueLists
{
    public struct ParameterValueListMap : IParameterValueListMap
    {
        private readonly ushort rdi;
        private readonly string description;
        private readonly ParameterValues.Values[] values;
        /// <summary>
        /// The constructor sets this true; a default instance of the struct leaves it false, with
        /// values null.
        /// </summary>
        private bool hasValues;

        public ParameterValueListMap(ushort rdi, string description, ParameterValues.Values[] values)
        {
            this.rdi = rdi;
            this.description = description;
            this.values = values;
            hasValues = true;
        }

        public bool HasValues
        {
            get { return hasValues; }
            // As this is a struct, setting this changes only the instance it is set on, never
            // copies made earlier.
            set { hasValues = value; }
        }

        public ushort Rdi
        {
            get { return rdi; }
        }

        public string Description
        {
            get { return description; }
        }

        public ParameterValues.Values[] Values
        {
            get { return values; }
        }

        public string GetValueName(ushort value)
        {
            return ParameterValues.GetOption(values, value);
        }
    }
}
