using System.Collections.Generic;
using Fenmerex.WP.Applications.Programmer.Libraries.DA.DataModels;
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.BL.Interfaces.Models
{
    /// <summary>
    /// Read Modify Model Interface
    /// </summary>
    public interface IReadModifyModel : IModelPaging
    {
        /// <summary>
        /// gets and sets the parameter
        /// </summary>
        string Parameter { get; set; }

        /// <summary>
        /// gets and sets the current group index
        /// </summary>
        int CurrentGroupIndex { get; set; }

        /// <summary>
        /// gets and sets the groups
        /// </summary>
        List<ReadModifyParameterGroup> Groups { get; set; }

        /// <summary>
        /// gets and sets the calibration parameters
        /// </summary>
        List<ReadModify> CalibrationParams { get; set; }

        /// <summary>
        /// gets the index of the last edited sub parameter
        /// </summary>
        int IndexOfLastEditedSubParameter { get; }

        /// <summary>
        /// gets the current language culture code
        /// </summary>
        string CurrentLanguageCultureCode { get; }

        /// <summary>
        /// gets the group type
        /// </summary>
        ReadModifyParameterGroupType GroupType { get; }

        /// <summary>
        /// gets the group title
        /// </summary>
        string GroupTitle { get; }

        /// <summary>
        /// gets a value indicating whether a previous group exists
        /// </summary>
        bool PreviousGroupExists { get; }

        /// <summary>
        /// gets a value indicating whether a next group exists
        /// </summary>
        bool NextGroupExists { get; }

        /// <summary>
        /// Gets the read modify parameters.
        /// </summary>
        /// <returns></returns>
        List<ReadModify> GetReadModifyParams();

        /// <summary>
        /// Gets all read modify parameters for a group type.
        /// </summary>
        /// <param name="rmpgt">The parameter group type.</param>
        /// <returns></returns>
        List<ReadModify> GetAllReadModifyParams(ReadModifyParameterGroupType rmpgt);

        /// <summary>
        /// Gets a specific read modify parameter.
        /// </summary>
        /// <param name="rmpgt">The parameter group type.</param>
        /// <param name="rmpt">The parameter type.</param>
        /// <returns></returns>
        ReadModify GetSpecificReadModifyParam(ReadModifyParameterGroupType rmpgt, ReadModifyParameterType rmpt);

        /// <summary>
        /// Saves the changed data.
        /// </summary>
        /// <param name="readModifyParams">The read modify parameters.</param>
        void SaveChangedData(List<ReadModify> readModifyParams);

        /// <summary>
        /// Stops the comms resources.
        /// </summary>
        void StopCommsResources();

        /// <summary>
        /// Saves the read modify parameters.
        /// </summary>
        /// <param name="readModifyList">The read modify list.</param>
        /// <returns></returns>
        bool SaveReadModifyParams(List<ReadModify> readModifyList);

        /// <summary>
        /// Moves to the next group.
        /// </summary>
        /// <returns></returns>
        bool GetNextGroup();

        /// <summary>
        /// Moves to the previous group.
        /// </summary>
        /// <returns></returns>
        bool GetPreviousGroup();

        /// <summary>
        /// Disposes this instance.
        /// </summary>
        void Dispose();

        /// <summary>
        /// Stops the comms resources without disposing.
        /// </summary>
        void StopCommsResourcesWithoutDispose();

        /// <summary>
        /// Resets the comms status.
        /// </summary>
        void ResetCommsStatus();

        /// <summary>
        /// Checks the PIN of the expert (open choice) read/modify.
        /// </summary>
        bool ValidatePIN(string pin);

        /// <summary>
        /// Reads one RDI from the tachograph.
        /// </summary>
        byte[] GetSingleRDI(ushort rdi);

        /// <summary>
        /// Writes one RDI to the tachograph; the old value goes into the write log.
        /// </summary>
        void SetSingleRDI(ushort rdi, byte[] value, byte[] oldValue);
    }
}
