// Stand-in for System.Data.SqlServerCe.SqlCeConnectionStringBuilder (SQL Server Compact 4.0):
// reads and writes "Data Source=...;Max Database Size=..." connection strings.
using System.Data.Common;

namespace System.Data.SqlServerCe
{
    public class SqlCeConnectionStringBuilder : DbConnectionStringBuilder
    {
        public SqlCeConnectionStringBuilder(string pConnectionString)
        {
            ConnectionString = pConnectionString;
        }

        /// <summary>The database file, as the connection string names it.</summary>
        public string DataSource
        {
            get { return TryGetValue("Data Source", out object vValue) ? Convert.ToString(vValue) : string.Empty; }
            set { this["Data Source"] = value; }
        }
    }
}
