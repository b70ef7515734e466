/*
 * Builds a fresh SQLite file from schema.sql on each call and fills it with a fixed set of order
 * lines and warp and weft yarns. It then hands out a data class wired to that file and the UI row
 * that the queries read. Chinese text is stored the way the server delivers it, and keys keep
 * their space padding, so the tests show that the queries trim the keys and turn the text back
 * into Chinese.
 */
using System;
using System.Data;
using System.Data.OracleClient;
using System.IO;
using System.Linq;
using System.Text;
using Mono.Data.Sqlite;

namespace WPFExcelReport.Tests
{
    /// <summary>
    /// A SQLite database made from schema.sql in a temp folder: order K-123 with its article
    /// ART1-RED, two warp yarns and two weft yarns.
    /// </summary>
    internal static class TestDatabase
    {
        /// <summary>
        /// schema.sql and DSTInventory.xls are read from the test's output directory.
        /// </summary>
        internal static readonly string Folder = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// GB2312 bytes read as ISO-8859-1, as the server delivers Chinese text.
        /// </summary>
        internal static string GB(string text)
        {
            // Each byte becomes one char, so a two-byte GB2312 character turns into two Latin-1
            // chars.
            return Encoding.GetEncoding("ISO-8859-1").GetString(Encoding.GetEncoding("gb2312").GetBytes(text));
        }

        internal static string Create()
        {
            // A new file on each call, so one test's data cannot affect another.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".db");
            using (SqliteConnection connection = new SqliteConnection("Data Source=" + file))
            {
                connection.Open();
                using (SqliteCommand command = new SqliteCommand(File.ReadAllText(Path.Combine(Folder, "schema.sql")), connection))
                {
                    command.ExecuteNonQuery();
                }
                Insert(connection, "VKPOS", "K ", "000123", "002", "00000042", "ART2", "BLUE", GB("客户二"), 500, "M", "  ");
                Insert(connection, "VKPOS", "K ", "000123", "001", "00000042", "ART1 ", "RED ", GB("客户一"), 12345, "M", "  ");
                Insert(connection, "VKPOS", "K ", "000123", "003", "00000042", "ART3", "RED", GB("取消"), 100, "M", "AJ");
                Insert(connection, "VKPOS", "K ", "000124", "001", "00000043", "ART4", "RED", GB("别的"), 100, "M", "  ");
                Insert(connection, "VKPOS", "O'", "000007", "001", "00000044", "ART5", "RED", GB("引号"), 100, "M", "  ");

                // The WAFARBEN row holds 3000 and 250, which the warp and weft cards show; WASTKE
                // ties ART1 RED to beam BEAM1.
                Insert(connection, "WAFARBEN", "00", "ART1", "01", "RED", "C", "00000000", "   ", "   ", 3000, 250);
                Insert(connection, "WASTKE", "00", "ART1", "RED", "BEAM1", "01", "RED");
                Insert(connection, "BASTGA", "00", "BEAM1", "01", "RED", "02", "PL-D150", "01", "BLACK", GB("涤纶"), 1234);
                Insert(connection, "BASTGA", "00", "BEAM1", "01", "RED", "01", "CT-40S", "01", "WHITE", GB("精梳棉"), 1000);
                // Only CT-40S gets GASTGA and BASTGAD rows, so PL-D150 is the row the outer joins
                // keep without matches.
                Insert(connection, "GASTGA", "00", "CT-40S", "01", 12000000);
                Insert(connection, "BASTGAD", "00", "BEAM1", "01", "RED", "01", GB("第一行") + "\r\n" + GB("第二行"), 2500);

                Insert(connection, "WASTGA", "00", "ART1", "01", "RED", "PL-D75", "01", "NAVY", GB("涤纶丝"), 3000);
                Insert(connection, "WASTGA", "00", "ART1", "01", "RED", "CT-32S", "01", "GREY", GB("纬纱"), 4000);
                Insert(connection, "GASTGA", "00", "CT-32S", "01", 11000000);
            }
            return file;
        }

        private static void Insert(SqliteConnection connection, string table, params object[] values)
        {
            using (SqliteCommand command = connection.CreateCommand())
            {
                // Values bind by position as @p0, @p1 and so on, so each call must list every
                // column in the schema's order.
                command.CommandText = "INSERT INTO " + table + " VALUES ("
                    + string.Join(",", values.Select((value, i) => "@p" + i)) + ")";
                for (int i = 0; i < values.Length; i++)
                {
                    command.Parameters.AddWithValue("@p" + i, values[i]);
                }
                command.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// The data class as the window's SetUp joins it.
        /// </summary>
        internal static DSTREQYARNData Data()
        {
            DSTREQYARNData data = new DSTREQYARNData();
            // This OracleConnection is never opened; the queries reach SQLite through the proxy.
            data.OracleDB = new OracleConnection();
            data.proxy = new IntexReptServBLClient(Create());
            return data;
        }

        /// <summary>
        /// The window's UIData row, as the query button fills it.
        /// </summary>
        internal static DataRow UI(string article)
        {
            DataTable tableUI = new DataTable("UIData");
            tableUI.Columns.Add("ARTICLE", typeof(string));
            // The row is never added to its table; its only value, ARTICLE, holds an article or an
            // order key, depending on the query tested.
            DataRow dwUI = tableUI.NewRow();
            dwUI["ARTICLE"] = article;
            return dwUI;
        }
    }
}
