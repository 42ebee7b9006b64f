namespace Fenmerex.WP.Applications.Diagnostics.Libraries.DA.Interfaces.DataProviders
{
    /// <summary>
    /// The interface box's serial number in the workshop database (implemented by SerialNumberDataProvider, part 131).
    /// </summary>
    public interface ISerialNumberDataProvider
    {
        string GetSerialNumberFromDb();

        int UpdateSerialNumberInDb(string encryptedSerialNumber);
    }
}
