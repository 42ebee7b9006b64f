using System;

namespace Fenmerex.WP.Applications.WirelessBrake.BL.Interfaces.Models
{
    /// <summary>The rolling road's wireless brake on the interface box (WirelessBrakeModel).</summary>
    public interface IWirelessBrakeModel : IDisposable
    {
        bool IsCuckooRoller { get; }

        bool IsValidRbtType();

        bool ApplyWirelessBrake();

        bool ReleaseWirelessBrake();

        bool ReadCuckooStatus();

        void ReleaseComms();
    }

    /// <summary>The brake wizard's model (WirelessBrakeItemsModel).</summary>
    public interface IWirelessBrakeItemsModel
    {
    }
}
