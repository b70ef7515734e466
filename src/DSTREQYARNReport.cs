/*
 * Writes the warp or weft yarn list of one article into a sheet copied from a template in an Excel
 * workbook. The caller sets dsSource and exAgent, then calls WriteExcelReport for warp or
 * WriteExcel for weft. Each opens the fixed workbook and creates a new sheet from a template
 * sheet, named after the article and a date string. It fills the sheet from the matching table and
 * finishes with the base report's "DirectPrint" step.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;


using ReflectionStudio.Core.Events;

namespace WPFExcelReport
{
    class DSTREQYARNReport :BaseReport
    {
        public OracleCommand orlReadCommand = new OracleCommand();

        public DataSet setUI = new DataSet();
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        private Dictionary<string, object> dicParamater;
        public DataSet dsResult;

        private string ABPAUFFKRS;
        private string ABPAUFFLFD;
        private string ABPAUFFPOS;
        private string DocType;
        private string strCompany;
        private string strExcelFile;
        private string CellName = "";
        private string CellValue = "";

        public DSTREQYARNReport()
        {

        }

        /// <summary>
        /// All three keys must be present in the dictionary. Both write methods later replace the
        /// ExcelFile value.
        /// </summary>
        public DSTREQYARNReport(Dictionary<string, object> dicParamater)
            : base(dicParamater)
        {
            DocType = dicParamater["DocType"].ToString().Trim();
            strCompany = dicParamater["Company"].ToString().Trim();
            strExcelFile = dicParamater["ExcelFile"].ToString().Trim();
        }
        public void FillInWARPYARN(DataSet setSource)
        {
            try
            {
                // Each yarn takes two sheet rows starting at row 4, and a one-row summary list
                // starts at row 64. The third yarn therefore fills rows 8 and 9 and summary row
                // 66.
                int rr = 4;
                int ro = 64;
                DataTable WARPYARN = setSource.Tables["WARPYARN"];
                foreach (DataRow drWARPYARN in WARPYARN.Rows)
                {
                    // Row 2 is rewritten for every yarn, so the values of the last row remain.
                    exAgent.SetCellValue(2, 6, drWARPYARN["ARTICLE"].ToString(), false);
                    exAgent.SetCellValue(2, 19, drWARPYARN["WAFGRPBEZ"].ToString(), false);

                    exAgent.SetCellValue(rr, 1, drWARPYARN["BAGGFARBE"].ToString(), false);
                    exAgent.SetCellValue(rr + 1, 1, drWARPYARN["BAGBEM"].ToString(), false);
                    exAgent.SetCellValue(rr, 6, drWARPYARN["BAGGART"].ToString(), false);

                    // The warp sheet takes REQ1 rather than REQ.
                    exAgent.SetCellValue(rr, 10, drWARPYARN["REQ1"].ToString(), false);

                    exAgent.ShowRows(rr + 1, 1, rr + 1, 26);

                    // Joins the BAGBEM text with the yarn article in brackets; REMARK goes in
                    // column 9 of the same row.
                    exAgent.SetCellValue(ro, 1, drWARPYARN["BAGBEM"].ToString() + "(" + drWARPYARN["BAGGART"].ToString() + ")", false);
                    exAgent.SetCellValue(ro, 9, drWARPYARN["REMARK"].ToString(), false);


                    rr = rr + 2;
                    ro = ro + 1;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        public void FillInWEFTYARN(DataSet setSource)
        {
            try
            {
                // Uses the same two-row layout from row 4 as the warp sheet but keeps no summary
                // list. REQ goes to column 8.
                int rr = 4;
                DataTable WEFTYARN = setSource.Tables["WEFTYARN"];
                foreach (DataRow drWEFTYARN in WEFTYARN.Rows)
                {
                    exAgent.SetCellValue(2, 5, drWEFTYARN["ARTICLE"].ToString(), false);
                    exAgent.SetCellValue(2, 15, drWEFTYARN["WAFMUDESS"].ToString(), false);

                    exAgent.SetCellValue(rr, 1, drWEFTYARN["WAGGFARBE"].ToString(), false);
                    exAgent.SetCellValue(rr + 1, 1, drWEFTYARN["WAGBEM"].ToString(), false);
                    exAgent.SetCellValue(rr, 5, drWEFTYARN["WAGGART"].ToString(), false);
                    exAgent.SetCellValue(rr, 8, drWEFTYARN["REQ"].ToString(), false);

                    exAgent.ShowRows(rr + 1, 1, rr + 1, 26);

                    rr = rr + 2;
                }
            }
            catch (Exception ex)
            {
                Tracer.Error(ex.StackTrace, ex);
            }
        }

        public override void WriteExcelReport(string fileType)
        {
            string xFileName = "";
            string xFolder = "";
            string xTemplet = "DSTAB45";

            // Replaces the dictionary value, so the workbook always comes from
            // C:\intex.w\Report\DST.
            strExcelFile = "DST\\DSTInventory.xls";
            // The first WARPYARN row supplies the file name, so the table must exist and hold a
            // row, or this throws before the workbook is opened.
            DataRow drWARPYARN = dsSource.Tables["WARPYARN"].Rows[0];
            string ARTICLE = drWARPYARN["ARTICLE"].ToString().Trim();

            string xTemplate = @"C:\intex.w\Report\" + strExcelFile;
            exAgent.Open(xTemplate);
            exAgent.strExcelFile = strExcelFile;
            // Month and day are not zero-padded, so the length of this string varies.
            string xDate = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
            xFileName = "经纱流转卡" + ARTICLE + ".xls";
            exAgent.CreateNewSheet(xFileName, xTemplet, xDate, xFolder, "");

            FillInWARPYARN(dsSource);
            // The base call always gets "DirectPrint", whatever fileType holds.
            base.WriteExcelReport("DirectPrint");
        }

        /// <summary>
        /// Weft counterpart of WriteExcelReport: same workbook, template sheet DSTAB55DI, and the
        /// first WEFTYARN row supplies the file name.
        /// </summary>
        public void WriteExcel(string fileType)
        {
            string xFileName = "";
            string xFolder = "";
            string xTemplet = "DSTAB55DI";

            strExcelFile = "DST\\DSTInventory.xls";
            DataRow drWEFTYARN = dsSource.Tables["WEFTYARN"].Rows[0];
            string ARTICLE = drWEFTYARN["ARTICLE"].ToString().Trim();

            string xTemplate = @"C:\intex.w\Report\" + strExcelFile;
            exAgent.Open(xTemplate);
            exAgent.strExcelFile = strExcelFile;
            string xDate = DateTime.Now.Year.ToString() + DateTime.Now.Month.ToString() + DateTime.Now.Day.ToString();
            xFileName = "纬纱流转卡" + ARTICLE + ".xls";
            exAgent.CreateNewSheet(xFileName, xTemplet, xDate, xFolder, "");

            FillInWEFTYARN(dsSource);
            base.WriteExcelReport("DirectPrint");
        }



    }
}
