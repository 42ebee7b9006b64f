using System;
using System.Data;
using System.Linq;
using System.Text;
using Fenmerex.WP.Applications.TachographSwap.Libraries.BL.Models;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA;
using Fenmerex.WP.Applications.TachographSwap.Libraries.DA.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Common.Services.Contracts.KLine.TachoProvider.DataProviders.Helpers;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataModels;
using Fenmerex.WP.Common.Services.Libraries.KLine.TachoProvider.DataProviders;
using Fenmerex.WP.Tests.Shared;
using NUnit.Framework;
using Unity;

namespace Fenmerex.WP.Applications.TachographSwap.Tests
{
    /// <summary>
    /// The swap's read and write with the parameter definitions as the database hands them out (data-type ids 1-10),
    /// built by the tacho provider plug-in's TachoParameterHelpers, SQL Server standing under the parameter providers
    /// (in place of SetUp's doubles) and the stand-in tachograph on the interface box.
    /// </summary>
    public partial class SwapJobTests
    {
        // Per data-type id 1-10 (byte, short, int, byte array, ASCII, date(3), time-date-offset(8), date ASCII(6),
        // time-date, time offset): the record identifier and the bytes the unit holds.
        private static readonly (ushort Rdi, byte[] Bytes)[] Records =
        {
            (0xF9A1, new byte[] { 0x05 }), (0xF9A2, new byte[] { 0x01, 0x02 }), (0xF9A3, new byte[] { 0, 0, 1, 0 }),
            (0xF9A4, new byte[] { 1, 2, 3 }), (0xF9A5, Encoding.ASCII.GetBytes("ABCD")), (0xF9A6, new byte[] { 5, 40, 30 }),
            (0xF9A7, new byte[] { 0, 30, 12, 5, 40, 30, 125, 126 }), (0xF9A8, Encoding.ASCII.GetBytes("010124")),
            (0xF9A9, new byte[] { 0x20, 0, 0, 0 }), (0xF9AA, new byte[] { 0, 0, 0x0E, 0x10 }),
        };

        private SqlStandIn parametersSql, swapSql;

        private void OnTheDatabasesParameterSet()
        {
            foreach (var (rdi, bytes) in Records) unit.Data[rdi] = bytes;
            var tacho = (TachographInformation)container.Resolve<ITachographInformation>();
            tacho.ParamDataStartByte = 7;
            tacho.NormalisedSwVersion = "7.6";

            // As the tacho select page does once the tacho is known.
            var helpers = container.Resolve<ITachoParameterHelpers>();
            helpers.InitParameterSetValueListMapper();
            var parameters = SqlStandIn.Of<TachoParametersDataProvider>(out parametersSql, helpers, "server", "database");
            parametersSql.Tables["usp_TachoParameterSetByTachoVersion_Select"] = p => Definitions();
            parametersSql.Tables["usp_TachoSwapDownloadParameterSetDataByTachoVersion_Select"] = p => DownloadRecord();
            container.RegisterInstance<ITachoDataProvider>(SqlStandIn.Of<TachoDataProvider>(out _, parameters, "server", "database"));

            var swapParameters = SqlStandIn.Of<TachoSwapParametersDataProvider>(out swapSql, helpers, "server", "database");
            swapSql.Tables["usp_TachoSwapTargetParameterSetBySwapMap_Select"] = p => Definitions();
            model = new TachoSwapModel(new TachoSwapProvider(container.Resolve<ITachoProviderBase>(), new TachoSwapDataProvider(swapParameters, "server", "database")));
        }

        /// <summary>The parameter set's rows: parameter id n has data-type id n.</summary>
        private static DataTable Definitions()
        {
            var columns = new[] { "ID", "TS", "LookUpTachoParameterType_ID", "LookUpTachoParameterDataType_ID", "LookUpTachoParameterDataTypeFormatVariation_ID",
                "Size", "IsLsbFirst", "IsReversedDataPacket", "IsShortRDICode", "RDI", "Security", "Access", "TextDisplayed", "Comment" };
            return SqlStandIn.Table(columns, Records.Select((r, i) => new object[]
                { i + 1, false, 1, i + 1, 0, r.Bytes.Length, false, false, false, (int)r.Rdi, "", "ReadWrite", "", "" }).ToArray());
        }

        /// <summary>The download record the read fills in: the key, then each parameter's id and value.</summary>
        private static DataTable DownloadRecord()
        {
            var table = new DataTable();
            table.Columns.Add("ID", typeof(int));
            for (var n = 1; n <= Records.Length; n++)
            {
                table.Columns.Add("P" + n + "_ID", typeof(int));
                table.Columns.Add("P" + n, typeof(object));
            }
            table.Rows.Add(new object[] { 1 }.Concat(Enumerable.Range(1, Records.Length).SelectMany(n => new object[] { n, DBNull.Value })).ToArray());
            return table;
        }

        [Test]
        public void ReadsEachDataTypeIntoTheDownloadRecord()
        {
            OnTheDatabasesParameterSet();
            Assert.IsTrue(model.ReadTachoParameters());

            var stored = (DataTable)parametersSql.Call("usp_TachoSwapParameterDownloadDataSet_Update")["@TachoParamSetDataDownload"];
            for (var n = 1; n <= Records.Length; n++) Assert.AreNotEqual(DBNull.Value, stored.Rows[0]["P" + n], "P" + n);
        }

        [Test]
        public void WritesEachDataTypeFromTheStoredSet()
        {
            OnTheDatabasesParameterSet();
            // The swap map's value record: (source id, source data-type id, target id) triples in columns 0-50, the
            // values from column 51; each value as the download record holds it.
            var values = new object[] { (byte)7, (ushort)0x0304, (uint)0x200, new byte[] { 4, 5, 6 }, "WXYZ", new byte[] { 6, 44, 31 },
                new byte[] { 0, 15, 10, 6, 44, 31, 125, 127 }, "020225", (uint)0x30000000, (uint)0x1C20 };
            var table = new DataTable();
            for (var c = 0; c < 51 + 17; c++) table.Columns.Add("C" + c, typeof(object));
            var cells = Enumerable.Repeat((object)DBNull.Value, 51 + 17).ToArray();
            for (var j = 0; j < values.Length; j++)
            {
                cells[3 * j] = cells[3 * j + 1] = cells[3 * j + 2] = j + 1;
                cells[51 + j] = values[j];
            }
            table.Rows.Add(cells);
            swapSql.Tables["usp_TachoSwapTargetParameterSetDataBySwapMap_Select"] = p => table;

            model.Faults = model.Swap.WriteStoredTachoSwapDataToConnectedTacho(7);

            Assert.AreEqual(0, model.Faults.Count);
            foreach (var (rdi, bytes) in Records) CollectionAssert.AreNotEqual(bytes, unit.Data[rdi], rdi.ToString("X"));
        }
    }
}
