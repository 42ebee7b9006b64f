/*
 * Shows a correction table in a data grid and lets the user pick one cell to edit. When the
 * model's UpdateStatus flag is set on activation, the table is reloaded from the database and
 * given display labels, Save is enabled and the flag is cleared; otherwise the table is read from
 * the controller. Clicking a value cell turns the grid header back into a database column name,
 * finds a one-based row number and the cell's current value, and stores them on the model. It then
 * publishes a message that carries the model. SaveIxladexCalibrationData writes the table to the
 * controller and disables Save until the next reload.
 */
namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.ViewModels.Pages
{
    using System;
    using System.ComponentModel;
    using System.Data;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using System.Windows.Input;
    using System.Windows.Media;
    using DA.Interfaces.DataModels;
    using Common.Helpers.CaliburnMicroExtensions;
    using Resources.Properties;

    using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models.Messages;
    using Fenmerex.WP.Applications.WorkshopSettings.Libraries.PL.Interfaces;
    using Fenmerex.WP.Common.XCut.Enum;
    using Fenmerex.WP.Common.XCut.SyleliaExceptions;

    using Frameworks.WizardFramework.Libraries.PL.Base.ViewModels.Pages.Generic;

    

    /// <summary>
    /// Raises its own PropertyChanged event for SaveButtonIsEnabled through NotifyPropertyChanged;
    /// the other bound properties do not raise change notifications here.
    /// </summary>
    public class IxladexCorrectionTableViewModel :PageViewModel, IIxladexCorrectionTableViewModel, INotifyPropertyChanged
    {
        private readonly IIxladexCorrectionTableModel pctModel;
        private bool saveButtonIsEnabled;
        public event PropertyChangedEventHandler PropertyChanged;
        public DataTable CorrectionTable { get; set; }
        public IIxladexStoredCorrectionData CorrectData { get; set; }

        public bool SaveButtonIsEnabled
        {
            get
            {
                return this.saveButtonIsEnabled;
            }

            set
            {
                this.saveButtonIsEnabled = value;
                this.NotifyPropertyChanged("SaveButtonIsEnabled");
            }
        }
        private void NotifyPropertyChanged(String info)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(info));
            }
        }

        /// <summary>
        /// The constructor clears UpdateStatus, so the first activation of a new instance reads
        /// from the controller unless the flag is set again before that.
        /// </summary>
        public IxladexCorrectionTableViewModel(IIxladexCorrectionTableModel pctModel)
        {
            this.pctModel = pctModel;
            this.Description = WPResources.WPIxladexCorrectionTable;           
            this.pctModel.UpdateStatus = false;
        }

     
        protected override async System.Threading.Tasks.Task OnActivateAsync(System.Threading.CancellationToken cancellationToken)
        {
            this.SaveButtonIsEnabled = false;
            
            if (this.pctModel.UpdateStatus)
            {
                this.SaveButtonIsEnabled = true;
                this.CorrectionTable = this.pctModel.PopulateCorrectionTableFromDatabase();
                // The flag is cleared right after the database read, so the next activation goes
                // back to the controller unless the flag is set again.
                this.pctModel.UpdateStatus = false;
                this.CorrectionTable = this.FormatCorrectionTableForDisplay(this.CorrectionTable);
            }
            else
            {
                this.CorrectionTable = this.pctModel.PopulateCorrectionTableFromController();
            }
            
            await base.OnActivateAsync(cancellationToken);
        }

        /// <summary>
        /// Changes the table in place and returns the same instance. It inserts a text column at
        /// position 0 and fills the first eight rows with tyre-size labels, so the table must have
        /// at least eight rows or the row indexer throws. The eight weight columns must exist under
        /// their database names. The new headers must match the cases in
        /// GetDatabaseColumnNameFromDataGridColumnHeader character for character, or clicks on
        /// those columns throw.
        /// </summary>
        private DataTable FormatCorrectionTableForDisplay(DataTable table)
        {           
            table.Columns.Add(WPResources.WPTyreSize, typeof(string)).SetOrdinal(0);
            table.Rows[0][0] = WPResources.WPIxladexTyreSize1;
            table.Rows[1][0] = WPResources.WPIxladexTyreSize2;
            table.Rows[2][0] = WPResources.WPIxladexTyreSize3;
            table.Rows[3][0] = WPResources.WPIxladexTyreSize4;
            table.Rows[4][0] = WPResources.WPIxladexTyreSize5;
            table.Rows[5][0] = WPResources.WPIxladexTyreSize6;
            table.Rows[6][0] = WPResources.WPIxladexTyreSize7;
            table.Rows[7][0] = WPResources.DualAxle;
            table.Columns["Weight1"].ColumnName = "0‥1T";
            table.Columns["Weight1Slow"].ColumnName = "0‥1T (6km/h)";
            table.Columns["Weight2"].ColumnName = "1‥3T";
            table.Columns["Weight2Slow"].ColumnName = "1‥3T (6km/h)";
            table.Columns["Weight3"].ColumnName = "3‥6T";
            table.Columns["Weight3Slow"].ColumnName = "3‥6T (6km/h)";
            table.Columns["Weight4"].ColumnName = ">6T";
            table.Columns["Weight4Slow"].ColumnName = ">6T (6km/h)";
            return table;
        }

        public void SaveIxladexCalibrationData()
        {
            this.pctModel.StoreCorrectionTableInController();
            this.SaveButtonIsEnabled = false;
        }

        /// <summary>
        /// Reverses the renaming done for display; for example "1‥3T (6km/h)" gives "Weight2Slow".
        /// Any header not in the list, including a raw database name, throws the invalid-parameter
        /// exception.
        /// </summary>
        private string GetDatabaseColumnNameFromDataGridColumnHeader(string columnHeader)
        {
            string databaseColumn = string.Empty;

            switch (columnHeader)
            {
                case "0‥1T":
                    databaseColumn = "Weight1";
                    break;
                case "0‥1T (6km/h)":
                    databaseColumn = "Weight1Slow";
                    break;
                case "1‥3T":
                    databaseColumn = "Weight2";
                    break;
                case "1‥3T (6km/h)":
                    databaseColumn = "Weight2Slow";
                    break;
                case "3‥6T":
                    databaseColumn = "Weight3";
                    break;
                case "3‥6T (6km/h)":
                    databaseColumn = "Weight3Slow";
                    break;
                case ">6T":
                    databaseColumn = "Weight4";
                    break;
                case ">6T (6km/h)":
                    databaseColumn = "Weight4Slow";
                    break;
                default:
                    throw new SyleliaException("Unexpected column header detected", EnumErrorCode.Invalid_Parameter_passed_to_method);
            }

            return databaseColumn;
        }

        /// <summary>
        /// Only a routed event whose original source is a DataGrid changes anything. Every column
        /// from index 1 onward gets a transparent foreground, so only the first column's text stays
        /// visible. Each of those columns must be a DataGridTextColumn or the cast throws.
        /// </summary>
        public void DataGridLoaded(EventArgs args)
        {
            DependencyObject sourceVisualElement = null;

            RoutedEventArgs routedEventArgs = args as RoutedEventArgs;
            if (routedEventArgs != null)
            {
                sourceVisualElement = (DependencyObject)routedEventArgs.OriginalSource;
            }

            if (sourceVisualElement is DataGrid)
            {
                var dg = sourceVisualElement as DataGrid;
                var columns = dg.Columns;

                for (int r = 1; r < columns.Count; r++)
                {
                    DataGridTextColumn col = (DataGridTextColumn)columns[r];
                    col.Foreground = new SolidColorBrush(Colors.Transparent);
                }
            }
        }

        /// <summary>
        /// Touch events are checked first, then mouse buttons; other argument types leave the
        /// source null and nothing happens. The walk up the visual tree stops at the first cell or
        /// column header, so clicks on a header are ignored.
        /// </summary>
        public void DataGridClicked(EventArgs args)
        {
            DependencyObject sourceVisualElement = null;

            TouchEventArgs touchEventArgs = args as TouchEventArgs;
            if (touchEventArgs != null)
            {
                sourceVisualElement = (DependencyObject)touchEventArgs.OriginalSource;
            }
            else
            {
                MouseButtonEventArgs mouseButtonEventArgs = args as MouseButtonEventArgs;
                if (mouseButtonEventArgs != null)
                {
                    sourceVisualElement = (DependencyObject)mouseButtonEventArgs.OriginalSource;
                }
            }

            while ((sourceVisualElement != null) && !(sourceVisualElement is DataGridCell) &&
                   !(sourceVisualElement is DataGridColumnHeader))
            {
                sourceVisualElement = VisualTreeHelper.GetParent(sourceVisualElement);
            }

            if (sourceVisualElement is DataGridCell)
            {
                var selectedCell = sourceVisualElement as DataGridCell;
                string selectedColumnHeader = selectedCell.Column.Header.ToString();
                while ((sourceVisualElement != null) && !(sourceVisualElement is DataGridRow))
                {
                    sourceVisualElement = VisualTreeHelper.GetParent(sourceVisualElement);
                }

                var selectedRow = sourceVisualElement as DataGridRow;
                // The label column is not editable. For a value cell in the first grid row, the
                // model receives row 1, the database column name and the bound value converted to
                // UInt16: null gives 0, and a value outside 0‥65535 throws.
                if (selectedColumnHeader != WPResources.WPTyreSize)
                {
                    this.pctModel.ClickedColumnHeader = this.GetDatabaseColumnNameFromDataGridColumnHeader(selectedColumnHeader);
                    this.pctModel.ClickedRowIndex = (byte)(this.FindRowIndex(selectedRow) + 1);
                    this.pctModel.ValueToEdit = Convert.ToUInt16(this.ExtractBoundValue(selectedRow, selectedCell));
                    EA.Publish(new IxladexCorrectionTableUpdateWizardMessage(this.pctModel));
               }
            }
        }

        /// <summary>
        /// Asks the owning grid's container generator for the row position, which starts at zero; a
        /// row it does not know gives -1, which becomes 0 after the caller adds 1.
        /// </summary>
        private int FindRowIndex(DataGridRow row)
        {
            DataGrid dataGrid = ItemsControl.ItemsControlFromItemContainer(row) as DataGrid;
            return dataGrid.ItemContainerGenerator.IndexFromContainer(row);
        }
        /// <summary>
        /// Reads the value through the column's binding path rather than the cell's displayed
        /// content, which is transparent. The path is used to look up a property descriptor on the
        /// row item. The column must be a bound column with a Binding, or the casts yield null and
        /// the lookup fails.
        /// </summary>
        private object ExtractBoundValue(DataGridRow row, DataGridCell cell)
        {
            DataGridBoundColumn dataGridBoundColumn = cell.Column as DataGridBoundColumn;
            var binding = dataGridBoundColumn.Binding as System.Windows.Data.Binding;
            var boundPropertyName = binding.Path.Path;
            var rowData = row.Item;
            var properties = TypeDescriptor.GetProperties(rowData);
            var property = properties[boundPropertyName];
            return property.GetValue(rowData);
        }
    }
}
