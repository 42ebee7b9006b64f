// Stand-in for sharpPDF's predefinedFont (sharpPDF is not served): only the font the code names.
namespace sharpPDF.Enumerators
{
    /// <summary>The standard PDF fonts.</summary>
    public enum predefinedFont
    {
        csCourier,
    }
}
