using Fenmerex.WP.Applications.SE5000CS.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;

namespace Fenmerex.WP.Applications.SE5000CS.Libraries.BL.Interfaces.Models
{
    /// <summary>
    /// Model access to the model implementing an interface.
    /// </summary>
    /// <remarks>Interfaces are used so that clients communicate with the implementation only through the interface.</remarks>
    public interface IVerifyTachoModel
    {
        ITachographInformation CurrentTacho { get; set; }
        IManufacturer Manufacturer { get; }

        IVehicle Vehicle { get; }

        /// <summary>
        /// Two overloads exist because a serial number can arrive either as a number or as text.
        /// </summary>
        IVehicle VerifyTachograph(int SerialNumber);
        IVehicle VerifyTachograph(string SerialNumber);
    }
}
