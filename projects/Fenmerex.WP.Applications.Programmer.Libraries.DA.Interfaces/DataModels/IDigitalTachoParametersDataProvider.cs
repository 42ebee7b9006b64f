/*
 * Extends ITachoParametersProvider with three builders that turn a string value into a ReadModify.
 * The first two identify the parameter by a ushort rdi and have identical parameter lists; the
 * third takes ReadModifyParameterMetadata instead of an rdi.
 */
using Fenmerex.WP.Common.XCut.DTO;
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface IDigitalTachoParametersDataProvider : ITachoParametersProvider
    {
        ReadModify GetParamFromValueList(string value, ushort rdi, ReadModifyParameterType parameterType, string displayName);

        ReadModify GetParamFromValueListReadOnly(string value, ushort rdi, ReadModifyParameterType parameterType, string displayName);

        ReadModify GetParamWithMetaData(string value, ReadModifyParameterType parameterType, string displayName, ReadModifyParameterMetadata parameterMetadata);
    }
}
