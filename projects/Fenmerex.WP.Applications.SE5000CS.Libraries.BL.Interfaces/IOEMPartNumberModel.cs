/*
 * Declares the model for reading and modifying tachograph parameters, which are organised into
 * groups that callers step through with GetNextGroup and GetPreviousGroup, with paging inherited
 * from IModelPaging. Parameters come back as ReadModify lists, either for the current group, for a
 * whole group type, or as a single parameter. Changes go back through SaveChangedData or
 * SaveReadModifyParams.
 */
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface IOEMPartNumberModel : IModelPaging
    {
        string Parameter { get; set; }
        int IndexOfLastEditedSubParameter { get; }
        string CurrentLanguageCultureCode { get; }

        ReadModifyParameterGroupType GroupType { get; }
        string GroupTitle { get; }
        bool PreviousGroupExists { get; }
        bool NextGroupExists { get; }

        /// <summary>
        /// This property is settable, so the tacho used by these calls can be replaced without
        /// creating a new model instance.
        /// </summary>
        ITachographInformation CurrentTacho { get; set; }

        List<ReadModify> GetReadModifyParams();
        List<ReadModify> GetAllReadModifyParams(ReadModifyParameterGroupType rmpgt);
        ReadModify GetSpecificReadModifyParam(ReadModifyParameterGroupType rmpgt, ReadModifyParameterType rmpt);
        void SaveChangedData(List<ReadModify> readModifyParams);
        void StopCommsResources();

        bool SaveReadModifyParams(List<ReadModify> readModifyList);
        bool GetNextGroup();
        bool GetPreviousGroup();
        void PopulateParameterGroups();
        void StopCommsResourcesWithoutDispose();
        void ResetCommsStatus();
    }
}
