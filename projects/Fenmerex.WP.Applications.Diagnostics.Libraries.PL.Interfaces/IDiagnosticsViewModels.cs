namespace Fenmerex.WP.Applications.Diagnostics.Libraries.PL.Interfaces
{
    // The Diagnostics pages (part 193), registered by the host (part 158) under these contracts.
    public interface IDiagnosticsViewModel
    {
    }

    public interface IFirmwareReFlashViewModel
    {
    }

    public interface IBluetoothAndPortResetViewModel
    {
    }

    public interface ICardAndVuDownloadViewModel
    {
    }

    public interface IPowerManagementViewModel
    {
    }

    public interface ISerialNumberViewModel
    {
    }

    public interface IWirelessDiagnosticsViewModel
    {
    }
}
