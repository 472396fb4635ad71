// Stand-in for System.Data.SqlServerCe.SqlCeEngine (SQL Server Compact 4.0), on SQLite.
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
        /// Compact rewrites a file of an older format as 4.0; the program upgrades the file in
        /// place. SQLite has one file format, so the file is only read to prove that it is a
        /// database (a file that is not fails here).
        /// </summary>
        public void Upgrade(string pDestinationConnectionString)
        {
            using (var vConnection = new SqlCeConnection(_connectionString))
            {
                vConnection.Open();
                using (var vCheck = new SqlCeCommand("PRAGMA schema_version", vConnection))
                    vCheck.ExecuteNonQuery();
            }
        }

        public void Dispose()
        {
        }
    }
}
