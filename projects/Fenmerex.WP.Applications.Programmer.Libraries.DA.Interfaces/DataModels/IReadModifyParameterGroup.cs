/*
 * Named group of ReadModify parameters that also exposes an IReadModifyDataProvider and flags for
 * loaded and enabled. Parameters is the only settable member, and because it is a List, any holder
 * can also add or remove items in place.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IReadModifyParameterGroup
    {
        ReadModifyParameterGroupType Type { get; }
        string Name { get; }
        IReadModifyDataProvider DataProvider { get; }
        List<ReadModify> Parameters { get; set; }
        bool IsLoaded { get; }
        bool IsEnabled { get; }
    }
}
