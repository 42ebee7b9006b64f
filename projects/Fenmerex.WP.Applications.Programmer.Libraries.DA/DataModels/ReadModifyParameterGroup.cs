/*
 * Groups the read/modify parameters of one group type under a name and a data provider. Type, Name
 * and DataProvider are fixed once constructed. The parameter list starts empty and is filled
 * later; whether the group counts as loaded depends only on that list containing items.
 */
using System;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.Enum;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.DTO;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels
{
    public partial class ReadModifyParameterGroup : IReadModifyParameterGroup
    {
        #region IReadModifyParameterGroup Members

        public ReadModifyParameterGroupType Type { get; private set; }

        public string Name { get; private set; }

        public IReadModifyDataProvider DataProvider { get; private set; }

        public List<ReadModify> Parameters { get; set; }

        /// <summary>
        /// Counts as loaded once the list holds at least one item. Clearing the list makes the
        /// group report as not loaded again.
        /// </summary>
        public bool IsLoaded
        {
            get { return this.Parameters.Count != 0; }
        }

        #endregion

        public ReadModifyParameterGroup(ReadModifyParameterGroupType type, string name, IReadModifyDataProvider provider)
        {
            this.Type = type;
            this.Name = name;
            this.DataProvider = provider;

            // Starting with an empty list means IsLoaded is false until parameters are added or a
            // new list is assigned.
            this.Parameters = new List<ReadModify>(); 
        }
    }
}
