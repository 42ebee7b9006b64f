/*
 * Lays out a grid from a context object. Row and column definitions are sized from the cells'
 * positions and an optional column schema, a transparent bordered placeholder fills each slot, and
 * each cell's content is put in a border or column header on top. A touch on a touchable cell is
 * traced up the visual tree to the row and column of its border and matched to the cell at that
 * origin. The matched cell's own action runs, or, if it has none, a message with its index goes to
 * EA.Publish. A context change through the dependency property triggers Populate, which rebuilds
 * everything each time.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using Fenmerex.WP.Common.Controls.Mk3GridLib.Interfaces;
using System.Windows.Controls;
using System.Windows.Media;
using Fenmerex.WP.Common.Helpers.CaliburnMicroExtensions;

namespace Fenmerex.WP.Common.Controls.Mk3GridLib
{
    public class Mk3Grid : System.Windows.Controls.Grid
    {
        /// <summary>
        /// Registered to bind two-way by default; a change in its value is what triggers a rebuild,
        /// and the change callback copies the new value into _context.
        /// </summary>
        private static readonly DependencyProperty GridContextProperty;

        static Mk3Grid()
        {
            GridContextProperty = DependencyProperty.Register("GridContext", typeof(IMk3GridContext),
                                                              typeof(Mk3Grid),
                                                              new FrameworkPropertyMetadata
                                                                  {
                                                                      BindsTwoWayByDefault = true,
                                                                      PropertyChangedCallback = GridContextChanged
                                                                  });
            // Makes the default style lookup use Mk3Grid as its key rather than Grid.
            DefaultStyleKeyProperty.OverrideMetadata(typeof(Mk3Grid), new FrameworkPropertyMetadata(typeof(Mk3Grid)));
        }

        /// <summary>
        /// A non-null new context is stored and the grid rebuilt; null also clears _context and the
        /// children, but the old row and column definitions stay.
        /// </summary>
        private static void GridContextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            if (e.NewValue != e.OldValue)
            {
                ((Mk3Grid) d).GridContext = (IMk3GridContext) e.NewValue;
                if (e.NewValue != null)
                    ((Mk3Grid) d).Populate();
                else
                    ((Mk3Grid) d).Children.Clear();
            }
        }

        private IMk3GridContext _context;
        /// <summary>
        /// Setting this property only stores the field, so Populate must then be called to rebuild;
        /// OnTouch reads the same field to find cells.
        /// </summary>
        public IMk3GridContext GridContext
        {
            get
            {
                return _context;
            }
            set
            {
                _context = value;
            }
        }


        /// <summary>
        /// Needs GridContext and its Cells to be non-null. Steps run in order: definitions,
        /// placeholder borders, then cell content, so content is added later and drawn above the
        /// placeholders.
        /// </summary>
        public void Populate()
        {
            // A cell's last row is Row + RowSpan - 1, e.g. Row 2 with RowSpan 2 ends on row 3; the
            // concatenated 0 keeps Max from throwing on an empty Cells list, which then yields one
            // row.
            int maxRow = GridContext.Cells.Select(cell => cell.Row + cell.RowSpan - 1)
                                          .Concat(new[] { 0 }).Max();

            int maxCol = GridContext.Cells.Select(cell => cell.Col + cell.ColSpan - 1)
                                          .Concat(new[] { 0 }).Max();

            RowDefinitions.Clear();

            // Each occupied row sizes to its content, and the extra star row after them takes any
            // leftover height, keeping the content rows at the top.
            for (int i = 0; i <= maxRow; i++)
            {
                RowDefinitions.Add(
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Auto) });
            }
            //Add final star size check
            RowDefinitions.Add(
                    new RowDefinition { Height = new GridLength(1, GridUnitType.Star) });

            ColumnDefinitions.Clear();

            for (int i = 0; i <= maxCol; i++)
            {
                // With a schema, each column index takes the first entry whose ColumnNumber equals
                // it; an index with no entry gets no definition, so the column count can be less
                // than maxCol + 1.
                if (GridContext.ColumnSchema != null)
                {
                    //Find cell header widths
                    for (int cs = 0; cs < GridContext.ColumnSchema.Count; cs++)
                    {
                        var column = GridContext.ColumnSchema[cs];
                        if (column.ColumnNumber == i)
                        {
                            ColumnDefinitions.Add(new ColumnDefinition
                            {
                                Width = new GridLength(column.Width, column.Unit)
                            });
                            break;
                        }
                    }
                }
                else
                {
                    // Without a schema, the first column fits its content and the rest share the
                    // remaining width equally.
                    ColumnDefinitions.Add(i == 0
                                              ? new ColumnDefinition
                                                      {
                                                          Width = new GridLength((1), GridUnitType.Auto)
                                                      }
                                              : new ColumnDefinition
                                                  {
                                                      Width = new GridLength((1), GridUnitType.Star)
                                                  });
                }
            }

            // Removes earlier children; handlers this grid attached to reused cell content are
            // detached below before they are attached again.
            Children.Clear();

            //Add child borders for framework
            for (int col = 0; col <= ColumnDefinitions.Count; col++)
                for (int row = 0; row <= RowDefinitions.Count; row++)
                {
                    // A transparent background, unlike a null one, makes each placeholder
                    // hit-testable.
                    var border = new Border
                        {
                            BorderThickness = new Thickness(1),
                            Background = Brushes.Transparent,
                            Padding = new Thickness(0),
                            Child = new TextBlock { Text = string.Empty },
                        };
                    Grid.SetRow(border, row);
                    Grid.SetColumn(border, col);
                    Children.Add(border);
                }

            // Border and header wrappers are created anew on each call, while the content elements
            // themselves are reused from the cells.
            foreach (var cell in GridContext.Cells)
            {
                // Content reused from an earlier Populate is taken from its old border or header
                // first, as an element can have only one parent.
                var oldParent = LogicalTreeHelper.GetParent(cell.Content);
                if (oldParent is Border oldBorder)
                    oldBorder.Child = null;
                else if (oldParent is GridViewColumnHeader oldHeader)
                    oldHeader.Content = null;

                // Header cells get no touch handlers, even when IsTouchable is set.
                if(cell.IsHeader)
                {
                    //Header
                    var header = new GridViewColumnHeader
                        {
                            Content = cell.Content,
                            Padding = new Thickness(5)
                        };
                    Grid.SetRow(header, cell.Row);
                    Grid.SetColumn(header, cell.Col);
                    Grid.SetRowSpan(header, cell.RowSpan);
                    Grid.SetColumnSpan(header, cell.ColSpan);

                    Children.Add(header);
                }
                else
                {
                    var border = new Border
                        {
                            BorderThickness = new Thickness(1),
                            Background = Brushes.Transparent,
                            Padding = new Thickness(0),
                            Child = cell.Content,
                        };
                    Grid.SetRow(border, cell.Row);
                    Grid.SetColumn(border, cell.Col);
                    Grid.SetRowSpan(border, cell.RowSpan);
                    Grid.SetColumnSpan(border, cell.ColSpan);

                    // Each handler is removed before it is added, so an element reused across
                    // several Populate calls holds just one.
                    if (cell.IsTouchable)
                    {
                        // RepeatButton is checked on its own as it does not derive from Button;
                        // buttons handle their own mouse-up, so their Click event is used instead.
                        var repeatButton = cell.Content as System.Windows.Controls.Primitives.RepeatButton;
                        if(repeatButton!=null)
                        {
                            repeatButton.Click -= OnButtonClick;
                            repeatButton.Click += OnButtonClick;
                        }
                        else
                        {
                            var button = cell.Content as System.Windows.Controls.Button;
                            if(button!=null)
                            {
                                button.Click -= OnButtonClick;
                                button.Click += OnButtonClick;
                            }
                            else
                            {
                                // Content of any other type must be non-null here, as its mouse-up
                                // event is hooked directly.
                                cell.Content.MouseLeftButtonUp -= OnMouseLeftUp;
                                cell.Content.MouseLeftButtonUp += OnMouseLeftUp;
                            }
                        }
                    }
                    Children.Add(border);
                }
            }
        }

        private void OnButtonClick(object sender, RoutedEventArgs e)
        {
            OnTouch(sender, e);
        }

        private void OnMouseLeftUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            OnTouch(sender, e);
        }

        /// <summary>
        /// Uses the event's original source rather than the sender to find the touched slot.
        /// </summary>
        private void OnTouch(object sender, RoutedEventArgs e)
        {
            var source = (DependencyObject) e.OriginalSource;
            var row = 0;
            var col = 0;

            // Each Border or header passed on the way up overwrites row and col, so the last one
            // before the first Grid wins; if none is passed, both stay 0.
            while (source != null && !(source is Grid))
            {
                if (source is Border || source is GridViewColumnHeader)
                {
                    row = (int) source.GetValue(Grid.RowProperty);
                    col = (int)source.GetValue(Grid.ColumnProperty);
                }
                source = VisualTreeHelper.GetParent(source);
            }

            // A cell matches only if its Row and Col equal the found values, which also holds for
            // spanned cells since their border sits at that origin; the first match is used and
            // its index in Cells serves as its id.
            foreach (var cell in GridContext.Cells)
            {
                if (cell.Row == row && cell.Col == col)
                {
                    // The cell's own action comes first; a message is published only for a cell
                    // without one.
                    if (cell.CellAction != null)
                    {
                        InvokeMethod(cell.CellAction, GridContext.Cells.IndexOf(cell));
                    }
                    else
                    {
                        EA.Publish(new Mk3CellEventMessage(GridContext.Cells.IndexOf(cell)));
                    }
                    break;
                }
            }
        }

        /// <summary>
        /// Gives the action the whole Cells list together with the index, so it can read or change
        /// other cells as well.
        /// </summary>
        public void InvokeMethod(Action<IList<IMk3GridCell>, int> action, int cellId)
        {
            action(GridContext.Cells, cellId); 
        }
    }
}
