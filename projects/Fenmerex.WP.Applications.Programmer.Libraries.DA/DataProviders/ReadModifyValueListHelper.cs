/*
 * Converts the option tables kept in a ParameterMappings instance into ValueListItem lists and
 * maps between stored values and option labels. The two instance methods look up a table by
 * message type. The static method resolves the selected label of a ReadModify parameter back to
 * that item's value.
 */
using System.Collections;
using System.Collections.Generic;
using Kline.Parameters.Additional.ValueLists;
using Fenmerex.WP.Common.XCut.DTO;
using static Fenmerex.WP.Common.XCut.DTO.ReadModify;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataProviders
{
    public class ReadModifyValueListHelper
    {
        ParameterMappings _params;
       
        public ReadModifyValueListHelper(ParameterMappings Params)
        {
            _params = Params;     
        }

        /// <summary>
        /// Builds the items in table order. Returns an empty list if the table has no values.
        /// </summary>
        public List<ValueListItem> GetValueList(ushort msgType)
        {
            ParameterValueListMap paramResults = new ParameterValueListMap();
            List<ValueListItem> valueList = new List<ValueListItem>();
            ArrayList Results = new ArrayList();

            paramResults = _params.GetParamValueListMap(msgType);

            if (paramResults.HasValues == true)
            {
                for (int i = 0; i < paramResults.Values.Length; i++)
                {
                    ValueListItem newItem = new ValueListItem(null, true, null);
                    newItem.LabelText = paramResults.Values[i].Option;
                    newItem.Value = paramResults.Values[i].Value;

                    // Options are de-duplicated by label, and the first value seen for a label is
                    // kept.
                    if (!Results.Contains(paramResults.Values[i].Option))
                    {
                        Results.Add(paramResults.Values[i].Option);
                        valueList.Add(newItem);
                    }
                }
            }
            return valueList;
        }

        /// <summary>
        /// The value must be numeric text that fits Int16. Returns an empty string when nothing
        /// matches.
        /// </summary>
        public string GetCurrentOption(ushort msgType, string value)
        {
            string option = string.Empty;
            ParameterValueListMap paramResults = new ParameterValueListMap();
            short compareRes, comparenum = System.Convert.ToInt16(value);

            paramResults = _params.GetParamValueListMap(msgType);

            if (paramResults.HasValues == true)
            {
                for (int i = 0; i < paramResults.Values.Length; i++)
                {
                    compareRes = System.Convert.ToInt16(paramResults.Values[i].Value);

                    // The loop does not stop at a match, so the last matching entry wins.
                    if (compareRes.CompareTo(comparenum) == 0)
                       option = paramResults.Values[i].Option;
                }
            }
            return option;
        }

        /// <summary>
        /// Returns the Value, as a string, of the item whose label equals the parameter's current
        /// value. Returns an empty string if none matches, and the last match wins.
        /// </summary>
        public static string ValueFromValueList(ReadModify paramlist)
        {
            string value = string.Empty;
            for (int i = 0; i < paramlist.ValueList.Count; i++)
            {
                if (paramlist.ValueList[i].LabelText.CompareTo(paramlist.Value) == 0)
                    value = paramlist.ValueList[i].Value.ToString();   
            }
            return value;
        }
    }
}
