using System.Collections.Generic;
using System.Threading.Tasks;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Common.PowerManagement.Enum;

namespace Fenmerex.WP.Applications.Diagnostics.Libraries.BL.Interfaces.Models
{
    /// <summary>The Diagnostics menu (DiagnosticsViewModel).</summary>
    public interface IDiagnosticsModel
    {
        PaginatedObservableCollection<IWizardMenuButton> GetMenuOptions();
    }

    /// <summary>Re-flashes the interface board's processors; each call returns the text shown to the user.</summary>
    public interface IFirmwareReFlashModel
    {
        string UpdateRenesas();

        string UpdateC8051();
    }

    /// <summary>Removes the paired Bluetooth devices: each name with whether its removal succeeded.</summary>
    public interface IBluetoothAndPortResetModel
    {
        List<(string, bool)> UnpairBluetoothDevices();
    }

    /// <summary>The card and VU download page, which shows its description only.</summary>
    public interface ICardAndVuDownloadModel
    {
    }

    /// <summary>The wireless diagnostics page, which shows its description only.</summary>
    public interface IWirelessDiagnosticsModel
    {
    }

    /// <summary>The Windows power timeouts of the active power plan, in seconds (0 = never).</summary>
    public interface IPowerManagementModel
    {
        uint? GetTurnOffDisplayAfter(PowerSourceType powerSource);

        uint? GetSleepAfter(PowerSourceType powerSource);

        void SetTurnOffDisplayAfter(uint seconds, PowerSourceType powerSource);

        void SetSleepAfter(uint seconds, PowerSourceType powerSource);
    }

    /// <summary>The device serial number, as stored in the database and in the interface board.</summary>
    public interface ISerialNumberModel
    {
        string GetSerialNumberFromDb();

        string GetSerialNumberFromIfBoard();

        Task UpdateSerialNumberInDb(string serialNumber);

        Task UpdateSerialNumberInIfBoard(string serialNumber);

        void ReleaseComPort();
    }
}
