using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using Microsoft.Office.Interop.Excel;

namespace WPFExcelReport
{
    /// <summary>
    /// Builds a card workbook from a sheet of the .xls template, then Excel shows it.
    /// </summary>
    public class ExcelX
    {
        public Application _app = new Application();
        public string strExcelFile;

        private HSSFWorkbook workbook;
        private ISheet sheet;
        private string file;

        public void Open(string template)
        {
            using (FileStream stream = File.OpenRead(template))
            {
                workbook = new HSSFWorkbook(stream);
            }
        }

        /// <summary>
        /// Keeps only the template's sheet templet, named date, to be saved as fileName in folder
        /// (an empty folder is the working directory).
        /// </summary>
        public void CreateNewSheet(string fileName, string templet, string date, string folder, string option)
        {
            int index = workbook.GetSheetIndex(templet);
            for (int i = workbook.NumberOfSheets - 1; i >= 0; i--)
            {
                if (i != index) workbook.RemoveSheetAt(i);
            }
            workbook.SetSheetName(0, date);
            sheet = workbook.GetSheetAt(0);
            file = Path.Combine(folder, fileName);
        }

        /// <summary>
        /// Row and column count from 1, as in Excel.
        /// </summary>
        public void SetCellValue(int row, int col, string value, bool option)
        {
            IRow sheetRow = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            (sheetRow.GetCell(col - 1) ?? sheetRow.CreateCell(col - 1)).SetCellValue(value);
        }

        public void ShowRows(int row1, int col1, int row2, int col2)
        {
            for (int row = row1; row <= row2; row++)
            {
                (sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1)).ZeroHeight = false;
            }
        }

        /// <summary>
        /// Writes the card and returns its full path.
        /// </summary>
        public string Save()
        {
            using (FileStream stream = File.Create(file))
            {
                workbook.Write(stream);
            }
            return Path.GetFullPath(file);
        }
    }
}
