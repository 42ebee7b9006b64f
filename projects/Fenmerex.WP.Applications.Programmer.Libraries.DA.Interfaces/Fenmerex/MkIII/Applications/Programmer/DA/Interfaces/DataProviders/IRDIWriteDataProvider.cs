/*
 * Logs an IRDIWrite entry and returns the expert parameters PIN as a string.
 */
using Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels;

namespace Fenmerex.MkIII.Applications.Programmer.DA.Interfaces.DataProviders
{
    public interface IRDIWriteDataProvider
    {
        void InsertRDIWriteLog(IRDIWrite rdiWrite);
        string ReturnExpertParametersPinNumber();
    }
}
