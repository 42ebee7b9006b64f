using System;
using System.Collections.ObjectModel;
using Fenmerex.WP.Common.Controls.ControlsXCut.KeyBoardControl.Enums;
#if NET
using Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models;
using Fenmerex.WP.ThemesNet6;
#else
using Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models;
using Fenmerex.WP.Themes;
#endif

#if NET
namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.PL.ViewModels
#else
namespace Fenmerex.WP.Common.Controls.KeyboardControl.PL.ViewModels
#endif
{
    /// <summary>
    /// Keypad for a DSRC serial number such as 0200A00001 (QUARIREX) or 2620B00001 (SRE, see KeyboardInputType):
    /// digits, with one letter at the fifth place. Each key of the DsrcSerial layout carries a digit (State1) and a
    /// letter (State2); the keys show the letters while the fifth character is due and the digits otherwise.
    /// Options (the DsrcSerialKeyPadView list) chooses the maker; the parameter's KeyboardType preselects it.
    /// Written from its callers (KeyboardShellViewModel, DsrcSerialKeyPadView, DsrcSerialKeyPadEnum); no part holds it.
    /// </summary>
    public class DsrcSerialKeyPadViewModel : KeyboardViewModel
    {
        /// <summary>Index of the letter in the serial number (both examples: 4 digits, a letter, 5 digits).</summary>
        private const int LetterIndex = 4;

        private ObservableCollection<DsrcSerialKeyPadEnum> options =
            new ObservableCollection<DsrcSerialKeyPadEnum>((DsrcSerialKeyPadEnum[])Enum.GetValues(typeof(DsrcSerialKeyPadEnum)));
        private DsrcSerialKeyPadEnum selectedOption;

        public DsrcSerialKeyPadViewModel(ParameterEx defaultParam, string selectedLang)
            : base(defaultParam, selectedLang, defaultParam.KeyboardType)
        {
            selectedOption = defaultParam.KeyboardType == KeyboardInputType.DsrcSerialSRE
                ? DsrcSerialKeyPadEnum.SRE
                : DsrcSerialKeyPadEnum.QUARIREX;
        }

        public ObservableCollection<DsrcSerialKeyPadEnum> Options
        {
            get { return options; }
            set { options = value; NotifyOfPropertyChange(() => Options); }
        }

        public DsrcSerialKeyPadEnum SelectedOption
        {
            get { return selectedOption; }
            set { selectedOption = value; NotifyOfPropertyChange(() => SelectedOption); }
        }

        public override void InitKeys()
        {
            LeftButtonList = ButtonListGenerator.GetLeftActionButtons(KeyPadType.DsrcSerial);
            RightButtonList = ButtonListGenerator.GetRightActionButtons(KeyPadType.DsrcSerial);
            LetterSet = ButtonListGenerator.GetLetters(KeyPadType.DsrcSerial);

            BindKeys();

            ColumnCount = 3;
            MaxVisibleBtnListWidth = (int)ScreenSize.ScaleWidth(200);
        }

        /// <summary>The letter while the fifth character is due, the digit otherwise.</summary>
        protected override string KeyContent(KeypadBtnBase key)
        {
            return OutputContent.Length == LetterIndex && !string.IsNullOrEmpty(key.State2Content)
                ? key.State2Content
                : key.State1Content ?? string.Empty;
        }

        public override void KeyPressedEventMethod(object sender, EventArgs e)
        {
            base.KeyPressedEventMethod(sender, e);
            RefreshDisplay(LetterSet);
        }

        public override void Delete()
        {
            base.Delete();
            RefreshDisplay(LetterSet);
        }

        /// <summary>Enter passes only a serial number of the parameter's length.</summary>
        public override void BtnIsPressed(object sender, EventArgs e)
        {
            var btn = (ActionButton)sender;
            if (btn.Action == BtnAction.Enter && !CheckMinMaxLength())
                return;
            base.BtnIsPressed(sender, e);
        }
    }
}
