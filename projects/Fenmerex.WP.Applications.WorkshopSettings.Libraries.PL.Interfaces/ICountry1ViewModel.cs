// Declared in no part: the page view-model interface that Country1ViewModel (part 083) implements and the host (066) registers
// in Unity. No caller uses a member through it.
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces
{
    public interface ICountry1ViewModel
    {
    }
}
