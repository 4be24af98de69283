/*
 * Creates and locates SQLite database files in a Data folder under the current working directory.
 * CreateDBFile creates the folder if needed. For a file that does not exist yet, it creates the
 * file and runs the embedded schema.sql script on it through Dapper. CreateConnectionString always
 * points at Data/main.db, whatever name CreateDBFile was given.
 */
using System;
using System.Data.SQLite;
using System.IO;
using Dapper;

namespace Dratelor.AutoSearch.Winform.Core.Common
{
    //3、Dapper
    //SQLite
    //   https://system.data.sqlite.org/index.html/doc/trunk/www/downloads.wiki
    /// <summary>
    /// SQLite帮助类
    /// </summary>
    public class SqliteDapper
    {
        public static void CreateDBFile(string fileName)
        {
            // Environment.CurrentDirectory is the process working directory, which can differ from
            // the executable's folder.
            string dbPath = Path.Combine(Environment.CurrentDirectory, "Data", fileName);
            string dirPath = Path.GetDirectoryName(dbPath);
            if (!Directory.Exists(dirPath))
            {
                Directory.CreateDirectory(dirPath);
            }
            // An existing file is left as it is, so the schema never runs on it again.
            if (!File.Exists(dbPath))
            {
                SQLiteConnection.CreateFile(dbPath);
                ApplySchema(dbPath);
            }
        }

        /// <summary>
        /// Creates the tables of a new database file from the embedded schema.sql.
        /// </summary>
        private static void ApplySchema(string dbPath)
        {
            // The manifest resource name must be exactly "schema.sql". Otherwise the stream is
            // null and the StreamReader constructor throws.
            using (var reader = new StreamReader(typeof(SqliteDapper).Assembly.GetManifestResourceStream("schema.sql")))
            using (var conn = new SQLiteConnection(new SQLiteConnectionStringBuilder { DataSource = dbPath }.ToString()))
            {
                conn.Open();
                conn.Execute(reader.ReadToEnd());
            }
        }


        /// <summary>
        /// 创建连接
        /// </summary>
        /// <returns></returns>
        internal static string CreateConnectionString()
        {
            var filePath = Path.Combine(Environment.CurrentDirectory, "Data", "main.db");
            var connBuilder = new SQLiteConnectionStringBuilder
            {
                DataSource = filePath
            };
            return connBuilder.ToString();
        }
    }
}
