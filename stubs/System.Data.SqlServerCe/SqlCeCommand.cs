// Stand-in for System.Data.SqlServerCe.SqlCeCommand (SQL Server Compact 4.0): runs its SQL with
// SQLite on the command's connection.
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeCommand : IDisposable
    {
        private readonly SqliteCommand _inner;

        public SqlCeCommand(string pCommandText, SqlCeConnection pConnection)
        {
            _inner = pConnection.Inner.CreateCommand();
            _inner.CommandText = pCommandText;
        }

        public string CommandText
        {
            get { return _inner.CommandText; }
            set { _inner.CommandText = value; }
        }

        public SqliteParameterCollection Parameters
        {
            get { return _inner.Parameters; }
        }

        public int ExecuteNonQuery()
        {
            return _inner.ExecuteNonQuery();
        }

        public SqlCeDataReader ExecuteReader()
        {
            return new SqlCeDataReader(_inner.ExecuteReader());
        }

        public void Dispose()
        {
            _inner.Dispose();
        }
    }
}
