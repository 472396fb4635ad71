// Stand-in for System.Data.SqlServerCe.SqlCeConnection (SQL Server Compact 4.0): opens the
// database file that the connection string's Data Source names with SQLite (Microsoft.Data.Sqlite).
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnection : IDisposable
    {
        // SQL Compact answers queries on INFORMATION_SCHEMA.TABLES and .COLUMNS; SQLite keeps its
        // catalogue elsewhere, so each connection gets these two views over it.
        private const string InformationSchema =
            "ATTACH DATABASE ':memory:' AS INFORMATION_SCHEMA;" +
            "CREATE VIEW INFORMATION_SCHEMA.TABLES AS SELECT name AS TABLE_NAME, 'TABLE' AS TABLE_TYPE " +
            "FROM pragma_table_list WHERE schema = 'main' AND type = 'table' AND name NOT LIKE 'sqlite%';" +
            "CREATE VIEW INFORMATION_SCHEMA.COLUMNS AS SELECT t.name AS TABLE_NAME, c.name AS COLUMN_NAME, " +
            "c.cid + 1 AS ORDINAL_POSITION, c.type AS DATA_TYPE FROM pragma_table_list t " +
            "JOIN pragma_table_info c ON c.arg = t.name AND c.schema = 'main' " +
            "WHERE t.schema = 'main' AND t.type = 'table' AND t.name NOT LIKE 'sqlite%';";

        internal readonly SqliteConnection Inner;

        public SqlCeConnection(string pConnectionString)
        {
            Inner = new SqliteConnection(ToSqlite(pConnectionString));
        }

        public void Open()
        {
            Inner.Open();
            using (SqliteCommand vCommand = Inner.CreateCommand())
            {
                vCommand.CommandText = InformationSchema;
                vCommand.ExecuteNonQuery();
            }
        }

        public void Close()
        {
            Inner.Close();
        }

        public SqlCeCommand CreateCommand()
        {
            return new SqlCeCommand(null, this);
        }

        public void Dispose()
        {
            Inner.Dispose();
        }

        /// <summary>
        /// The SQLite connection string for a Compact one. Only the file carries over; SQLite has
        /// no counterpart of Max Database Size and the other Compact keywords. |DataDirectory| is
        /// expanded as the Compact provider does. No pooling, so that a closed file is free again.
        /// </summary>
        private static string ToSqlite(string pConnectionString)
        {
            string vPath = new SqlCeConnectionStringBuilder(pConnectionString).DataSource.Trim();
            const string DataDirectory = "|DataDirectory|";
            if (vPath.StartsWith(DataDirectory, StringComparison.OrdinalIgnoreCase))
            {
                string vDirectory = AppDomain.CurrentDomain.GetData("DataDirectory") as string ?? AppContext.BaseDirectory;
                vPath = Path.Combine(vDirectory, vPath.Substring(DataDirectory.Length).TrimStart('\\', '/'));
            }

            return new SqliteConnectionStringBuilder { DataSource = vPath, Mode = SqliteOpenMode.ReadWrite, Pooling = false }.ToString();
        }
    }
}
