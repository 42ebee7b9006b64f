using System;
using System.Collections.ObjectModel;
using Caliburn.Micro;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
#endif

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.Interfaces
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.Interfaces
#endif
{
    /// <summary>
    /// Contract every keypad meets so the shell can host it, forward button actions and read the
    /// entered value.
    /// </summary>
    public interface IKeypadViewModel : IScreen, IHaveDisplayName
    {
        event EventHandler KeyPressed;
        /// <summary>
        /// The shell handles Enter and Escape itself and sends the other actions back to the
        /// keypad's methods.
        /// </summary>
        event EventHandler<ButtonEventArgs> ButtonPressed;

        ObservableCollection<KeypadBtnBase> LetterSet { get; }
        ObservableCollection<KeypadBtnBase> VisibleKeyList { get; }
        ObservableCollection<KeypadBtnBase> LeftButtonList { get; }
        ObservableCollection<KeypadBtnBase> RightButtonList { get; }
        Orientation Orientation { get; }
        string RelatedParameter { get; set; }
        string ErrorMessage { get; }
        string CurrentLanguage { get; set; }
        int ToggleIndex { get; }
        bool IsShiftPressed { get; }
        bool IsCapsLockOn { get; }
        int MaxCharCount { get; set; }
        int MinCharCount { get; set; }
        string SelectedLanguage { get; set; }
        /// <summary>
        /// A string, not a bool; the shell sets it to "Visible".
        /// </summary>
        string OutputVisible { get; set; }
        /// <summary>
        /// The shell reads this on Enter and raises it to the host only when it is not empty.
        /// </summary>
        string OutputContent { get; }
        
        /// <summary>
        /// The shell sets these from its own width before calling InitKeys.
        /// </summary>
        int MaxVisibleBtnListWidth { get; set; }
        int MaxActionBtnListWidth { get; set; }
        Parameter Parameter { get; set; }

        string RetrieveInput();
        void RefreshDisplay(ObservableCollection<KeypadBtnBase> newLetterSet);
        /// <summary>
        /// Builds the key lists; call it after language and widths are set.
        /// </summary>
        void InitKeys();
        void Delete();
        void Enter();
        void Space();
        void Escape();
        void Tab();
        void Toggle();
        void Shift();
        void CapsLock();
    }
}
