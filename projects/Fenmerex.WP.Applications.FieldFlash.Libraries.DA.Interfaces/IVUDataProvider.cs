using Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces.DataTypes;

namespace Fenmerex.WP.Applications.FieldFlash.Libraries.DA.Interfaces
{
    /// <summary>
    /// Reads the connected VU's name and firmware identity (written from VUDataProvider, part 195, and TachoConnectModel, 187).
    /// </summary>
    public interface IVUDataProvider
    {
        string GetTachoName(CancellationTokenSource token);

        IUpdateInfo GetUpdateInfo();
    }
}
