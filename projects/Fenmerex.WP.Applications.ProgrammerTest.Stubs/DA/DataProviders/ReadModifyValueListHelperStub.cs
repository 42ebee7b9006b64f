/*
 * Builds ReadModify value list items from the value map that ParameterMappings gives for a message
 * type. It also maps between stored values and their option labels. All three methods scan
 * linearly and give an empty list or empty string when nothing matches.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.XCut.DTO;
using Kline.Parameters.Additional.ValueLists;

namespace Fenmerex.WP.Applications.ProgrammerTest.Stubs.DA.DataProviders
{
    public class ReadModifyValueListHelperStub
    {
        /// <summary>
        /// Holds the mappings given to the constructor; every lookup goes through it.
        /// </summary>
        private ParameterMappings _params;

        public ReadModifyValueListHelperStub(ParameterMappings Params)
        {
            _params = Params;
        }

        public List<ReadModify.ValueListItem> GetValueList(ushort msgType)
        {
            var currParams = new ParameterValueListMap();
            var localList = new List<ReadModify.ValueListItem>();
            var labelTextList = new ArrayList();

            currParams = _params.GetParamValueListMap(msgType);

            if (currParams.HasValues)
            {
                for (int x = 0; x < currParams.Values.Length; x++)
                {
                    var listItem = new ReadModify.ValueListItem(null, true, null);
                    listItem.LabelText = currParams.Values[x].Option;
                    listItem.Value = currParams.Values[x].Value;
                    // Entries are de-duplicated by option label, so when two values share a label
                    // only the first gets a list item.
                    if (!labelTextList.Contains(currParams.Values[x].Option))
                    {
                        labelTextList.Add(currParams.Values[x].Option);
                        localList.Add(listItem);
                    }
                }
            }
            return localList;
        }
        /// <summary>
        /// Gets the current option from the Value List
        /// </summary>
        /// <returns> The Option mapped to the given value</returns>
        /// <param name="msgType">The Message Type.</param>
        /// <param name="value">The Value.</param>

        public string GetCurrentOption(ushort msgType, string value)
        {
            var currOption = String.Empty;
            var currParams = new ParameterValueListMap();
            int currValue;
            // Convert.ToInt16 throws for text that is not a number or is outside the short range,
            // and a null string gives 0.
            int setValue = Convert.ToInt16(value);

            currParams = _params.GetParamValueListMap(msgType);

            if (currParams.HasValues)
            {
                // The loop does not stop at a match, so when several entries share a value the
                // last one's option is returned.
                for (int x = 0; x < currParams.Values.Length; x++)
                {
                    currValue = (Convert.ToInt16(currParams.Values[x].Value));

                    if (currValue.CompareTo(setValue) == 0)
                        currOption = currParams.Values[x].Option;
                }
            }
            return currOption;
        }

        /// <summary>
        /// Value from value list
        /// </summary>
        /// <returns>The value associated with the labelText</returns>
        /// <param name="paramlist">The Current ReadModify Parameter.</param>
        public static string ValueFromValueList(ReadModify paramlist)
        {
            string returnValue = string.Empty;
            for (int index = 0; index < paramlist.ValueList.Count; index++)
            {
                // String.CompareTo is a culture-sensitive comparison. As above, the last matching
                // label wins.
                if ((paramlist.ValueList[index].LabelText.CompareTo(paramlist.Value) == 0))
                    returnValue = paramlist.ValueList[index].Value.ToString();
            }
            return returnValue;
        }

    }
}
