/*
 * Groups part-number parameters under a type and a name, together with the data provider that
 * belongs to them. The type, name and provider are fixed at construction, while the parameter list
 * can be filled or replaced.
 */
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.DA.DataModels {
    public class OEMPartNumberParameterGroup : IOEMPartNumberParameterGroup {
        public ReadModifyParameterGroupType Type { get; private set; }
        public string Name { get; private set; }
        public IOEMPartNumberDataProvider DataProvider { get; private set; }
        public List<ReadModify> Parameters { get; set; }

        /// <summary>
        /// A group counts as loaded once its list holds at least one entry, so a load that yields
        /// no parameters still reports unloaded.
        /// </summary>
        public bool IsLoaded {
            get { return Parameters.Count != 0; } 
        }

        public OEMPartNumberParameterGroup(ReadModifyParameterGroupType type, string name, IOEMPartNumberDataProvider provider) {
            Type = type;
            Name = name;
            DataProvider = provider;
            // The list starts empty, so IsLoaded is false until parameters are added.
            Parameters = new List<ReadModify>();
        }

    }
}
