// Stand-in for the shell's database helper: the document creates it in SetUp and never calls it.
using System.Data.OracleClient;
using WPFExcelReport;

namespace INTEX.DataBase.Tools
{
    public class INTEXDBC
    {
        public INTEXDBC(OracleConnection OracleDB, IntexReptServBLClient proxy)
        {
        }
    }
}
