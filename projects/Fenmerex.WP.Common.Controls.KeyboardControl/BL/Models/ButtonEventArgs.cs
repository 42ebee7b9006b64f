/*
 * Event data that carries a button's text content and its BtnAction, both set by the constructor
 * and still writable afterward through plain property setters.
 */
using System;

namespace Fenmerex.WP.Common.Controls.KeyboardControl.BL.Models
{
    public class ButtonEventArgs : EventArgs 
    {
        public ButtonEventArgs(string content, BtnAction action)
        {
            Content = content;
            Action = action;
        }

        string _content;

        public string Content
        {
            get { return _content; }
            set { _content = value; }
        }

        BtnAction _btnAction;

        public BtnAction Action
        {
            get { return _btnAction; }
            set { _btnAction = value; }
        }
    }
}
