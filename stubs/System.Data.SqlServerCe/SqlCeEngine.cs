// Stand-in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact 4.0), on SQLite.
using System.IO;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeEngine : IDisposable
    {
        private readonly string _connectionString;

        public SqlCeEngine(string pConnectionString)
        {
            _connectionString = pConnectionString;
        }

        /// <summary>
        /// Compact rewrites a file of an older format as 4.0. SQLite has one file format, so the
        /// source is only read to prove that it is a database (a file that is not fails here), and
        /// a destination other than the source receives a copy of it.
        /// </summary>
        public void Upgrade(string pDestinationConnectionString)
        {
            using (var vSource = new SqliteConnection(SqlCeConnection.ToSqlite(_connectionString, SqliteOpenMode.ReadWrite)))
            {
                vSource.Open();
                using (SqliteCommand vCheck = vSource.CreateCommand())
                {
                    vCheck.CommandText = "PRAGMA schema_version";
                    vCheck.ExecuteScalar();
                }

                string vTo = SqlCeConnection.ToSqlite(pDestinationConnectionString ?? _connectionString, SqliteOpenMode.ReadWriteCreate);
                if (Path.GetFullPath(new SqliteConnectionStringBuilder(vTo).DataSource) == Path.GetFullPath(vSource.DataSource))
                    return;

                using (var vDestination = new SqliteConnection(vTo))
                {
                    vDestination.Open();
                    vSource.BackupDatabase(vDestination);
                }
            }
        }

        public void Dispose()
        {
        }
    }
}
