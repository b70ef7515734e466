/*
 * Builds the warp and weft yarn cards end to end, from the test database through the report onto a
 * copy of the .xls template. It then reads the saved workbook back with NPOI and checks where each
 * value landed and which yarn rows are shown.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;
using Xunit;

namespace WPFExcelReport.Tests
{
    public class DSTREQYARNReportTests
    {
        /// <summary>
        /// Makes the card as the window's buttons do, for line ART1-RED of order K-123, in a temp
        /// working directory that holds the template under the name the report opens.
        /// </summary>
        private static ISheet Card(bool warp)
        {
            DSTREQYARNData m_Data = TestDatabase.Data();
            DataSet setUI = new DataSet();
            setUI.Merge(m_Data.BuildDSTREQYARNData(TestDatabase.UI("K-123")));
            DataRow dwVKPOS = setUI.Tables["VKPOS"].Rows[0];
            setUI.Merge(warp ? m_Data.GetWARPYARN(dwVKPOS) : m_Data.GetWEFTYARN(dwVKPOS));

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString());
            Directory.CreateDirectory(folder);
            // Path.Combine returns the second path alone when it is rooted, as on Windows;
            // elsewhere it becomes one file name inside folder.
            File.Copy(Path.Combine(TestDatabase.Folder, "DSTInventory.xls"), Path.Combine(folder, @"C:\intex.w\Report\DST\DSTInventory.xls"));
            Environment.CurrentDirectory = folder;

            Dictionary<string, object> dicParamater = new Dictionary<string, object>
            {
                { "DocType", "DSTREQYARN" }, { "Company", "00" }, { "ExcelFile", "DST\\DSTInventory.xls" }
            };
            // The report gets this object's exAgent, so it must be set by the dictionary
            // constructor, as BaseFunction's is.
            DSTREQYARNData m_DataX = new DSTREQYARNData(dicParamater);
            DSTREQYARNReport report = new DSTREQYARNReport(dicParamater);
            report.dsSource = setUI;
            report.PrintType = "OpenExcel";
            report.exAgent = m_DataX.exAgent;
            // The warp card goes through WriteExcelReport and the weft card through WriteExcel, so
            // both entry points are run.
            if (warp) report.WriteExcelReport("EXCEL");
            else report.WriteExcel("EXCEL");

            // The saved name is the card's title plus the article, relative to the working
            // directory set above.
            using (FileStream stream = File.OpenRead((warp ? "经纱流转卡" : "纬纱流转卡") + "ART1-RED.xls"))
            {
                HSSFWorkbook workbook = new HSSFWorkbook(stream);
                Assert.Equal(1, workbook.NumberOfSheets);
                // The sheet name is the year, month and day with no zero padding, so a run that
                // crosses midnight could fail here.
                Assert.Equal(DateTime.Now.Year.ToString() + DateTime.Now.Month + DateTime.Now.Day, workbook.GetSheetName(0));
                return workbook.GetSheetAt(0);
            }
        }

        private static string Cell(ISheet sheet, string name)
        {
            // CellReference turns a name such as A4 into zero-based row 3 and column 0; a missing
            // row or cell gives null.
            CellReference reference = new CellReference(name);
            return sheet.GetRow(reference.Row)?.GetCell(reference.Col)?.StringCellValue;
        }

        [Fact]
        public void WarpCardFillsTheWarpSheetWithTheLinesYarns()
        {
            ISheet sheet = Card(true);

            Assert.Equal("经纱流转卡", Cell(sheet, "A1"));
            Assert.Equal("ART1-RED", Cell(sheet, "F2"));
            Assert.Equal("3000", Cell(sheet, "S2"));
            // Each yarn takes two rows, with its colour in column A of the first row and its
            // description under it; PL-D150 has no REQ1 and shows 0.
            Assert.Equal(new[] { "WHITE", "精梳棉", "CT-40S", "2.5" },
                new[] { Cell(sheet, "A4"), Cell(sheet, "A5"), Cell(sheet, "F4"), Cell(sheet, "J4") });
            Assert.Equal(new[] { "BLACK", "涤纶", "PL-D150", "0" },
                new[] { Cell(sheet, "A6"), Cell(sheet, "A7"), Cell(sheet, "F6"), Cell(sheet, "J6") });
            // GetRow is zero-based: sheet rows 5 and 7 are unhidden for the two yarns, while row 9
            // stays hidden.
            Assert.False(sheet.GetRow(4).ZeroHeight);
            Assert.False(sheet.GetRow(6).ZeroHeight);
            Assert.True(sheet.GetRow(8).ZeroHeight);
            // Rows 64 and 65 repeat each yarn as description(article), with the remark beside the
            // first.
            Assert.Equal("精梳棉(CT-40S)", Cell(sheet, "A64"));
            Assert.Equal("第一行,第二行", Cell(sheet, "I64"));
            Assert.Equal("涤纶(PL-D150)", Cell(sheet, "A65"));
        }

        [Fact]
        public void WeftCardFillsTheWeftSheetWithTheLinesYarns()
        {
            ISheet sheet = Card(false);

            Assert.Equal("纬纱流转卡", Cell(sheet, "A1"));
            Assert.Equal("ART1-RED", Cell(sheet, "E2"));
            Assert.Equal("250", Cell(sheet, "O2"));
            Assert.Equal(new[] { "GREY", "纬纱", "CT-32S", "11" },
                new[] { Cell(sheet, "A4"), Cell(sheet, "A5"), Cell(sheet, "E4"), Cell(sheet, "H4") });
            Assert.Equal(new[] { "NAVY", "涤纶丝", "PL-D75", "7.5" },
                new[] { Cell(sheet, "A6"), Cell(sheet, "A7"), Cell(sheet, "E6"), Cell(sheet, "H6") });
            Assert.False(sheet.GetRow(6).ZeroHeight);
            Assert.True(sheet.GetRow(8).ZeroHeight);
        }
    }
}
