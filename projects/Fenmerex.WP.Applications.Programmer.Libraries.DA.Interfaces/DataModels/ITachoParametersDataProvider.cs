/*
 * Declares a provider contract that returns separate ReadModify lists for illumination and Can
 * parameters.
 */
using System.Collections.Generic;
using Fenmerex.WP.Common.XCut.DTO;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ITachoParametersDataProvider
    {
        List<ReadModify> GetIlluminationParameters();
        List<ReadModify> GetCanParameters();
    }
}
