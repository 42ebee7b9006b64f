/*
 * Moves a 64-value correction table between a database and a controller and presents it as a
 * DataTable. On the database side, dataProvider reads the whole table and writes single-cell edits
 * described by ValueToEdit, ClickedColumnHeader and ClickedRowIndex. On the controller side,
 * dataTableProvider returns stored bytes, which ConstructDataTable unpacks into 8 rows of 8 ushort
 * values. StoreCorrectionTableInController reads the database table, packs each value as two
 * big-endian bytes and sends the result. StoredTableData is shared between these paths: a
 * controller read replaces it, and the next store writes into that object's buffer.
 */
using System;
using System.Data;
using System.Windows;

using Fenmerex.WP.Applications.WorkshopSettings.BL.Interfaces.Models;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataModels;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.Interfaces.DataProviders;
using Fenmerex.WP.Applications.WorkshopSettings.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Interface;
using Fenmerex.WP.Common.Controls.MKIIIButtonLib.Models;
using Fenmerex.WP.Resources.Properties;
using Fenmerex.WP.Themes;


namespace Fenmerex.WP.Applications.WorkshopSettings.Libraries.BL.Models
{
    public class IxladexCorrectionTableModel : IIxladexCorrectionTableModel
    {
        #region Constructor
        public IxladexCorrectionTableModel(IIxladexCorrectionTableDataProvider dataProvider)
        {
            this.dataProvider = dataProvider;
        }

        #endregion

        #region Private fields

        /// <summary>
        /// 64 values, laid out as 8 tyre rows by 8 value columns.
        /// </summary>
        private const int ArrayLength = 64;
        /// <summary>
        /// UpdateIxladexCorrectionTable reports success with this code; any other value is treated
        /// as failure.
        /// </summary>
        private const int Success = 1;

        // DataProviders

        private IIxladexCorrectionTableDataProvider dataProvider;
        /// <summary>
        /// Controller-side provider. StoredTableData holds the last object read from it, or a fresh
        /// object until the first read.
        /// </summary>
        private IIxladexStoredCorrectionTableDataProvider dataTableProvider = new IxladexStoredCorrectionTableDataProvider();
        private IIxladexStoredCorrectionData StoredTableData = new IxladexStoredCorrectionData();
        #endregion

        #region Public Properties
        /// <summary>
        /// The PH Factor Value to be edited 
        /// </summary>
        public ushort ValueToEdit { get; set; }
        /// <summary>
        /// The column header to be edited 
        /// </summary>
        public string ClickedColumnHeader { get; set; }
        /// <summary>
        /// The row (tyre label) to be edited 
        /// </summary>
        public byte ClickedRowIndex { get; set; }
        public bool UpdateStatus { get; set; }
        #endregion

        #region Public Methods
        public DataTable PopulateCorrectionTableFromDatabase()
        {
            return dataProvider.GetIxladexCorrectionTable();
        }

        public DataTable PopulateCorrectionTableFromController()
        {
            StoredTableData = dataTableProvider.ReturnIxladexStoredCorrectionTableData();

            return ConstructDataTable(StoredTableData.IxladexCalibrationData);
        }

        public bool StoreCorrectionTableInController()
        {
            bool returnCode = false;

            // Re-reads the full table from the database on every store, so edits already saved
            // there are included.
            DataTable dt = PopulateCorrectionTableFromDatabase();

            // Every field of every row is unboxed as short, so each column in the database table
            // must hold short values or the cast throws.
            DataTableReader reader = dt.CreateDataReader();

            short[] arr = new short[ArrayLength];

            if (reader.HasRows)
            {
                int readerPosition = 0;

                while (reader.Read())
                {
                    int index;

                    // Fills the array in row-major order: with 8 fields, row 2 field 3 lands at
                    // index 19. More than 64 cells in total throws, and any missing cells stay 0.
                    for (index = 0; index < reader.FieldCount; index++)
                    {
                        arr[index + readerPosition] = (short)reader[index];
                    }
                    readerPosition += reader.FieldCount;
                }
            }

            int length = arr.Length;
            for (int i = 0; i < length; i++)
            {
                // Splits each value high byte first, so 0x0123 becomes 0x01, 0x23 and -1 becomes
                // 0xFF, 0xFF. WriteCalibrationdata must hold at least 128 bytes.
                StoredTableData.WriteCalibrationdata[i * 2] = (Byte)((arr[i] & 0xFF00) >> 8);
                StoredTableData.WriteCalibrationdata[i * 2 + 1] = (Byte)(arr[i] & 0xFF);
            }

            returnCode = dataTableProvider.SetIxladexStoredCorrectionTableData(StoredTableData.WriteCalibrationdata);

            return returnCode;
        }

        /// <summary>
        /// This reverses the big-endian packing: bytes 0x01, 0x23 become 0x0123. Values are read as
        /// ushort and then stored in ushort columns.
        /// </summary>
        private DataTable ConstructDataTable(byte[] storedData)
        {
            // Column 0 is the string tyre-size label. It is followed by four weight bands, each
            // with a 6 km/h column before its plain column, giving 8 ushort columns in the same
            // order as the stored values.
            var correctionTable = new DataTable();


            ushort[] arr = new ushort[ArrayLength];

            correctionTable.Columns.Add(WPResources.WPTyreSize, typeof(string)).SetOrdinal(0);

            correctionTable.Columns.Add("0‥1T (6km/h)", typeof(ushort));
            correctionTable.Columns.Add("0‥1T", typeof(ushort));

            correctionTable.Columns.Add("1‥3T (6km/h)", typeof(ushort));
            correctionTable.Columns.Add("1‥3T", typeof(ushort));

            correctionTable.Columns.Add("3‥6T (6km/h)", typeof(ushort));
            correctionTable.Columns.Add("3‥6T", typeof(ushort));

            correctionTable.Columns.Add(">6T (6km/h)", typeof(ushort));
            correctionTable.Columns.Add(">6T", typeof(ushort));


            // Pairs the bytes, so 128 bytes give 64 values. An odd trailing byte is ignored, more
            // than 128 bytes overflows arr, and fewer leaves the remaining values at 0.
            int numshorts = storedData.Length / 2 ;
            for (int i = 0; i < numshorts; i++)
            {
                arr[i] = (ushort)((storedData[i * 2] << 8) + storedData[i * 2 + 1]);
            }

            // Row r takes values r*8 to r*8+7; for example, the third row holds arr[16] to
            // arr[23]. The eighth row is labelled as the dual axle.
            correctionTable.Rows.Add(WPResources.WPIxladexTyreSize1, arr[0], arr[1], arr[2], arr[3], arr[4], arr[5], arr[6], arr[7]);
            correctionTable.Rows.Add(WPResources.WPIxladexTyreSize2, arr[8], arr[9], arr[10], arr[11], arr[12], arr[13], arr[14], arr[15]);
            correctionTable.Rows.Add(WPResources.WPIxladexTyreSize3, arr[16], arr[17], arr[18], arr[19], arr[20], arr[21], arr[22], arr[23]);
            correctionTable.Rows.Add(WPResources.WPIxladexTyreSize4, arr[24], arr[25], arr[26], arr[27], arr[28], arr[29], arr[30], arr[31]);
            correctionTable.Rows.Add(WPResources.WPIxladexTyreSize5, arr[32], arr[33], arr[34], arr[35], arr[36], arr[37], arr[38], arr[39]);
            correctionTable.Rows.Add(WPResources.WPIxladexTyreSize6, arr[40], arr[41], arr[42], arr[43], arr[44], arr[45], arr[46], arr[47]);
            correctionTable.Rows.Add(WPResources.WPIxladexTyreSize7, arr[48], arr[49], arr[50], arr[51], arr[52], arr[53], arr[54], arr[55]);
            correctionTable.Rows.Add(WPResources.DualAxle, arr[56], arr[57], arr[58], arr[59], arr[60], arr[61], arr[62], arr[63]);


            return correctionTable;
        }

        public bool UpdateCorrectionTableInDatabase()
        {
            // The three edit properties must be set before this call; any return code other than 1
            // gives false.
            int updateCode = dataProvider.UpdateIxladexCorrectionTable(ClickedColumnHeader, ClickedRowIndex, ValueToEdit);

            return updateCode == Success ? true : false;
        }
        #endregion
    }
}
