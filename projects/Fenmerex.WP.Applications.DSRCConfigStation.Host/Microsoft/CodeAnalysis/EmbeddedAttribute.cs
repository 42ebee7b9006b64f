// ReSharper disable once CheckNamespace
namespace Microsoft.CodeAnalysis
{
    // ReSharper disable once CheckNamespace
    internal sealed class EmbeddedAttribute : System.Attribute
    {
    }
}
