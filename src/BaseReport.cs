using System.Collections.Generic;
using System.Data;

namespace WPFExcelReport
{
    /// <summary>
    /// The base of a document's card: it saves what exAgent built and hands it to Excel.
    /// </summary>
    public class BaseReport
    {
        public ExcelX exAgent;
        public DataSet dsSource;
        public string PrintType;

        public BaseReport()
        {
        }

        public BaseReport(Dictionary<string, object> dicParamater)
        {
        }

        public virtual void WriteExcelReport(string fileType)
        {
            string file = exAgent.Save();
            if (PrintType == "OpenExcel")
            {
                exAgent._app.Workbooks.Open(file);
                exAgent._app.Visible = true;
            }
        }
    }
}
