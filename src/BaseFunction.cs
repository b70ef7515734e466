using System.Collections.Generic;
using System.Data;
using System.Data.OracleClient;

namespace WPFExcelReport
{
    /// <summary>
    /// The base of a document's data class: every query goes through the report server's proxy.
    /// </summary>
    public class BaseFunction
    {
        public OracleConnection OracleDB;
        public IntexReptServBLClient proxy;
        public OracleCommand orlReadCommand;
        public ExcelX exAgent;

        public BaseFunction()
        {
        }

        /// <summary>
        /// The cards are made through this constructor, so it creates their Excel agent.
        /// </summary>
        public BaseFunction(Dictionary<string, object> dicParamater)
        {
            exAgent = new ExcelX();
        }

        public DataSet Connect2Proxy(OracleCommand orlReadCommand)
        {
            return proxy.RunSQL(orlReadCommand.CommandText);
        }
    }
}
