using System.Collections.ObjectModel;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
#endif

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Interfaces
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Interfaces
#endif
{
    public interface IKey
    {
        /// <summary>
        /// Up to four texts per key; which one is shown depends on keypad state such as shift or
        /// caps lock.
        /// </summary>
        string State1Content { get; set; }
        string State2Content { get; set; }
        string State3Content { get; set; }
        string State4Content { get; set; }
        string CurrentLanguage { get; set; }
        string Name { get; set; }
        BtnAction Action { get; set; }
    }
    public interface IKeySet
    {
        string LCID { get; set; }
        /// <summary>
        /// Builds the key buttons for the given locale id.
        /// </summary>
        ObservableCollection<KeypadBtnBase> GetCharacters(string LCID);
    }
}
