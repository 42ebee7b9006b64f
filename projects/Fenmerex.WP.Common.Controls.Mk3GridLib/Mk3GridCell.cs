/*
 * Plain data holder that either constructor fills; by default a cell spans one row and one column,
 * is not touchable, is neither header nor setting, and has no action.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib
{
    public class Mk3GridCell : IMk3GridCell
    {
        public UIElement Content { get; set; }
        public int Row { get; set; }
        public int Col { get; set; }
        public int RowSpan { get; set; }
        public int ColSpan { get; set; }
        public bool IsTouchable { get; set; }
        public bool IsHeader { get; set; }
        public bool IsSetting { get; set; }
        public Action<IList<IMk3GridCell>, int> CellAction { get; set; }

        /// <summary>
        /// Row and Col give the zero-based top-left slot; the grid sizes its row and column counts
        /// from Row + RowSpan - 1 and Col + ColSpan - 1.
        /// </summary>
        public Mk3GridCell(UIElement content, int row, int col, int rowSpan = 1,
                           int colSpan = 1, bool isTouchable = false, bool isHeader = false, bool isSetting = false, Action<IList<IMk3GridCell>, int> action = null)
        {
            Content = content;
            Row = row;
            Col = col;
            RowSpan = rowSpan;
            ColSpan = colSpan;
            IsTouchable = isTouchable;
            IsHeader = isHeader;
            IsSetting = isSetting;
            CellAction = action;
        }


        /// <summary>
        /// Wraps the text in a wrapping TextBlock, so a touchable text cell is hooked through
        /// mouse-up rather than Click.
        /// </summary>
        public Mk3GridCell(string content, int row, int col, int rowSpan = 1,
                           int colSpan = 1, bool isTouchable = false, bool isHeader = false, bool isSetting = false, Action<IList<IMk3GridCell>, int> action = null)
            : this(new TextBlock { Text = content, TextWrapping = TextWrapping.Wrap }, row, col, rowSpan, colSpan, isTouchable, isHeader, isSetting, action)
        {
        }
    }
}
