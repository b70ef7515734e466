// Replacement of the report server's client. The real client hands SQL to a server that runs it
// on the company's Oracle database; this one runs the same Oracle SQL on a SQLite file, teaching
// SQLite the Oracle functions and the (+) outer joins that the queries use.
using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;
using Mono.Data.Sqlite;

namespace WPFExcelReport
{
    public class IntexReptServBLClient
    {
        private readonly string database;

        static IntexReptServBLClient()
        {
            SqliteFunction.RegisterFunction(typeof(Decode));
            SqliteFunction.RegisterFunction(typeof(Nvl));
            SqliteFunction.RegisterFunction(typeof(ToNumber));
            SqliteFunction.RegisterFunction(typeof(Chr));
        }

        public IntexReptServBLClient(string database)
        {
            this.database = database;
        }

        /// <summary>
        /// Runs the SQL text and returns its result as the one table of a DataSet.
        /// </summary>
        public DataSet RunSQL(string sql)
        {
            DataSet ds = new DataSet();
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + database))
            using (SqliteDataAdapter adapter = new SqliteDataAdapter(OuterJoins(sql), connection))
            {
                adapter.Fill(ds);
            }
            return ds;
        }

        /// <summary>
        /// The conditions "x = T.col(+)" of one alias T become "LEFT JOIN table T ON ...", placed
        /// after the tables that are joined as they stand.
        /// </summary>
        private static string OuterJoins(string sql)
        {
            if (!sql.Contains("(+)")) return sql;
            Match query = Regex.Match(sql, @"^(.*?\bfrom\s)(.*?)\bwhere\s(.*?)(\border\s+by\s[\w\s,]*)?$",
                RegexOptions.IgnoreCase | RegexOptions.Singleline);
            if (!query.Success) return sql;

            Dictionary<string, List<string>> on = new Dictionary<string, List<string>>(StringComparer.OrdinalIgnoreCase);
            List<string> where = new List<string>();
            // AND outside quoted literals: an even number of quotes follows it.
            foreach (string condition in Regex.Split(query.Groups[3].Value, @"\bAND\b(?=(?:[^']*'[^']*')*[^']*$)", RegexOptions.IgnoreCase))
            {
                Match outer = Regex.Match(condition, @"(\w+)\.\w+\s*\(\+\)");
                if (!outer.Success)
                {
                    where.Add(condition);
                    continue;
                }
                string alias = outer.Groups[1].Value;
                if (!on.ContainsKey(alias)) on[alias] = new List<string>();
                on[alias].Add(condition.Replace("(+)", ""));
            }

            List<string> tables = new List<string>();
            string joins = "";
            foreach (string table in query.Groups[2].Value.Split(',').Select(t => t.Trim()))
            {
                string alias = table.Split(' ').Last();
                if (on.ContainsKey(alias)) joins += " LEFT JOIN " + table + " ON " + string.Join(" AND ", on[alias]);
                else tables.Add(table);
            }
            return query.Groups[1].Value + string.Join(",", tables) + joins
                + " WHERE " + string.Join(" AND ", where) + " " + query.Groups[4].Value;
        }

        /// <summary>
        /// Oracle counts '' as NULL.
        /// </summary>
        internal static string Text(object value)
        {
            string text = value == null || value is DBNull ? null : Convert.ToString(value, CultureInfo.InvariantCulture);
            return text == "" ? null : text;
        }
    }

    /// <summary>
    /// DECODE(expr, search, result, ..., default): NULL matches NULL, as on Oracle.
    /// </summary>
    [SqliteFunction(Name = "DECODE", Arguments = -1, FuncType = FunctionType.Scalar)]
    internal class Decode : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            int i = 1;
            for (; i + 1 < args.Length; i += 2)
            {
                if (IntexReptServBLClient.Text(args[0]) == IntexReptServBLClient.Text(args[i])) return args[i + 1];
            }
            return i < args.Length ? args[i] : null;
        }
    }

    [SqliteFunction(Name = "NVL", Arguments = 2, FuncType = FunctionType.Scalar)]
    internal class Nvl : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return IntexReptServBLClient.Text(args[0]) == null ? args[1] : args[0];
        }
    }

    /// <summary>
    /// A whole number comes back as an integer, so that '000123' joins text as '123'.
    /// </summary>
    [SqliteFunction(Name = "TO_NUMBER", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class ToNumber : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            string text = IntexReptServBLClient.Text(args[0]);
            if (text == null) return null;
            decimal number = decimal.Parse(text.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture);
            if (number == decimal.Truncate(number)) return (long)number;
            return (double)number;
        }
    }

    [SqliteFunction(Name = "CHR", Arguments = 1, FuncType = FunctionType.Scalar)]
    internal class Chr : SqliteFunction
    {
        public override object Invoke(object[] args)
        {
            return ((char)Convert.ToInt32(args[0])).ToString();
        }
    }
}
