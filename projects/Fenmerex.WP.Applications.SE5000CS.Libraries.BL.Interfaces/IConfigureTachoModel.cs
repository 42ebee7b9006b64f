/*
 * Declares the tachograph configuration step: Work runs against a chosen vehicle and tacho under a
 * cancellation source, CloseComms ends communication, and UpdateDb records a vehicle's serial and
 * part numbers.
 */
using System.Threading;
using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    public interface IConfigureTachoModel
    {
        void Work(IVehicle currentVehicleObject, ITachographInformation currentTacho, CancellationTokenSource cancellationToken);
        bool CloseComms();
        /// <summary>
        /// The two overloads accept the serial number as either an int or a string.
        /// </summary>
        void UpdateDb(int vehicleId, int serialNumber, string tachoPartNumber);
        void UpdateDb(int vehicleId, string serialNumber, string tachoPartNumber);
    }
}
