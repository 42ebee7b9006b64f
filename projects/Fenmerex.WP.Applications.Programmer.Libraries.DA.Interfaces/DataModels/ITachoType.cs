/*
 * Describes one tachograph model: name, enum id, image name, type flags, a K-Line flag, and min
 * and max values for the K, L and W factors. All of these are get-only, but the four members
 * inherited from ITachoTypeExt can still be set.
 */
using Fenmerex.WP.Common.XCut.Enum;

namespace Fenmerex.WP.Applications.Programmer.Libraries.DA.Interfaces.DataModels
{
    public interface ITachoType : ITachoTypeExt
    {
        string TachoNameId { get; }
        EnumSupportedTachographModel TachoId { get; }
        string TachoImageName { get; }
        bool IsDigital { get; }
        bool IsAnalogue { get; }
        bool IsRadioStyle { get; }
        bool HasDilSwitches { get; }      
        bool KLine{ get; }
        int KFactorMin { get; }
        int KFactorMax { get; }
        int LFactorMin { get; }
        int LFactorMax { get; }
        int WFactorMin { get; }
        int WFactorMax { get; }        
    }
}
