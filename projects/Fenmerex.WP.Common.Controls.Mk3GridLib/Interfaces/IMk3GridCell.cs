/*
 * Describes one grid item: its content element, the zero-based row and column of its top-left
 * slot, how many rows and columns it spans, flags for header and touch handling, and an optional
 * action that receives all cells and this cell's index.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces
{
    public interface IMk3GridCell
    {
        UIElement Content { get; set; }
        int Row { get; set; }
        int Col { get; set; }
        int RowSpan { get; set; }
        int ColSpan { get; set; }
        bool IsTouchable { get; set; }
        bool IsHeader { get; set; }
        bool IsSetting { get; set; }
        Action<IList<IMk3GridCell>, int> CellAction { get; set; }
    }
}
