/*
 * Declares manufacturer lookup for the selection pages, filtered by the current tacho and
 * optionally by a CAN type, along with the shared paging contract that raises an event when the
 * current page changes.
 */
using System;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using System.Collections.Generic;
using Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.EventArgs;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface IManufacturerSelectionModel : IModelPaging
    {
        IManufacturer CurrentManufacturerObject { get; set; }
        /// <summary>
        /// canType defaults to null, so callers may leave out the CAN filter.
        /// </summary>
        List<IManufacturer> GetAllManufacturers(ITachographInformation currentTacho, ushort? canType = null);
        int GetQUARIREX1381VehicleManufacturersCount(ITachographInformation currentTacho);
    }

    /// <summary>
    /// The manufacturer, vehicle and OEM part number models all inherit this paging contract.
    /// </summary>
    public interface IModelPaging
    {
        int CurrentPage { get; set; }

        event EventHandler<CurrentPageChangedEventArgs> CurrentPageChanged;
    }
}
