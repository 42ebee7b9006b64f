/*
 * Carries a button's text content together with its BtnAction. Both values are set by the
 * constructor and stay writable afterwards through plain properties.
 */
using System;

namespace Fenmerex.WP.Common.Controls.KeyboardControlNet6.BL.Models
{
    public class ButtonEventArgs : EventArgs
    {
        private string _content;
        private BtnAction _btnAction;

        public string Content
        {
            get => _content;
            set => _content = value;
        }

        public BtnAction Action
        {
            get => _btnAction;
            set => _btnAction = value;
        }

        public ButtonEventArgs(string content, BtnAction action)
        {
            Content = content;
            Action = action;
        }

    }
}
