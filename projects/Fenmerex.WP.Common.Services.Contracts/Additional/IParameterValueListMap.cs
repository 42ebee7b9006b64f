/*
 * Maps a ushort parameter value to a display name, alongside a description.
 */
namespace Fenmerex.WP.Common.Services.Contracts.KLine.Parameters.Additional
{
    public interface IParameterValueListMap
    {
        bool HasValues { get; set; }

        string Description { get; }

        string GetValueName(ushort value);
    }
}
