/*
 * Read-only language entry holding an enum id, a description, a culture code, a resource id and a
 * supported flag.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ILanguageType
    {
        EnumSupportedLanguage LanguageId { get; }

        string Description { get; }

        string CultureCode { get; }

        string ResourceId { get; }

        bool IsSupported { get; }
    }
}
