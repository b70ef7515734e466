// The start: does the desktop shell's part, the dictionary, SetUp and a window, and no more.
// Usage: Host <SQLite database made from stubs/ReportServer/schema.sql>
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;
using System.Windows;
using WPFExcelReport;

namespace Host
{
    public static class Program
    {
        [STAThread]
        public static void Main(string[] args)
        {
            Dictionary<string, object> dicParamater = new Dictionary<string, object>();
            // Never opened: every query goes through the proxy.
            dicParamater["OracleDB"] = new OracleConnection();
            dicParamater["dsParamaters"] = new DataSet();
            dicParamater["proxy"] = new IntexReptServBLClient(args[0]);
            dicParamater["DocType"] = "DSTREQYARN";
            dicParamater["Company"] = "00";
            dicParamater["ExcelFile"] = "DST\\DSTInventory.xls";

            DSTREQYARN document = new DSTREQYARN();
            document.SetUp(dicParamater);
            new Application().Run(new Window { Title = document.Name, Content = document });
        }
    }
}
