/*
 * Builds display lists from the value-list maps held in a ParameterMappings instance, and converts
 * between stored values and their option labels. The instance methods look up the map for a
 * message type, while the static method works only on a ReadModify's own list.
 */
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Common.XCut.DTO;
using static Fenmerex.WP.Common.XCut.DTO.ReadModify;
using System;
using System.Collections;
using System.Collections.Generic;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    /// <summary>
    /// This is a workaround. The Consumer product needs a parameter
    /// to have an OEM Part Number. Instead of changing the Data io classes and XCut classes
    /// Create this helper with its own Valuelist helper class.
    /// </summary>
    public class OEMPartNumberValueListHelper
    {
        private ParameterMappings _params = null;

        public OEMPartNumberValueListHelper(ParameterMappings Params)
        {
            _params = Params;
        }

        /// <summary>
        /// Items are added in map order, and an option label already seen is skipped, so with
        /// duplicate labels only the first item's value is kept. An empty map gives an empty list.
        /// </summary>
        public List<ValueListItem> GetValueList(System.UInt16 msgType)
        {
            ParameterValueListMap valueList = new ParameterValueListMap();
            List<ValueListItem> vli = new List<ValueListItem>();
            ArrayList listOfValues = new ArrayList();

            valueList = _params.GetParamValueListMap(msgType);

            if (valueList.HasValues)
            {
                // Add Items to Value List
                for (int ii = 0; ii < valueList.Values.Length; ii++)
                {
                    ValueListItem item = new ValueListItem(null, true, null);
                    item.LabelText = valueList.Values[ii].Option;
                    item.Value = valueList.Values[ii].Value;
                    if (listOfValues.Contains(valueList.Values[ii].Option) == false)
                    {
                        listOfValues.Add(valueList.Values[ii].Option);
                        vli.Add(item);
                    }
                }
            }
            return vli;
        }

        /// <summary>
        /// The given value and each map value are converted to Int16 and compared. The last
        /// matching entry wins, and an empty string means no match. A non-numeric or out-of-range
        /// value makes Convert throw.
        /// </summary>
        public string GetCurrentOption(System.UInt16 msgType, string value)
        {
            string option = string.Empty;
            ParameterValueListMap valueList = new ParameterValueListMap();
            Int16 pValue = 0;
            Int16 vValue = Convert.ToInt16(value);

            valueList = _params.GetParamValueListMap(msgType);

            if (valueList.HasValues)
            {
                for (int ii = 0; ii < valueList.Values.Length; ii++)
                {
                    pValue = Convert.ToInt16(valueList.Values[ii].Value);
                    if (pValue.CompareTo(vValue) == 0)
                        option = valueList.Values[ii].Option;
                }
            }
            return option;
        }


        /// <summary>
        /// Reverse lookup: finds the item whose label equals the current Value and returns that
        /// item's value as text. The last match wins, and no match gives an empty string.
        /// </summary>
        public static string ValueFromValueList(ReadModify paramlist)
        {
            string value = string.Empty;

            // Check input message
            for (int ii = 0; ii < paramlist.ValueList.Count; ii++)
            {
                if (paramlist.ValueList[ii].LabelText.CompareTo(paramlist.Value) == 0)
                    value = paramlist.ValueList[ii].Value.ToString();
            }
            return value;
        }


    }
}
