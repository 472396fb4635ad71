// Stand-in for ErikEJ.SqlCe.SqlCeBulkCopy and its column mappings and progress event: writes the
// rows of a DataTable into a table of the SQL Server Compact database (the SQLite-backed stand-in).
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlServerCe;
using System.Linq;

namespace ErikEJ.SqlCe
{
    public class SqlCeBulkCopy : IDisposable
    {
        private readonly string _connectionString;

        public SqlCeBulkCopy(string pConnectionString)
        {
            _connectionString = pConnectionString;
        }

        public string DestinationTableName { get; set; }

        /// <summary>RowsCopied is raised each time this many more rows are written; 0 raises none.</summary>
        public int NotifyAfter { get; set; }

        public List<SqlCeBulkCopyColumnMapping> ColumnMappings { get; } = new List<SqlCeBulkCopyColumnMapping>();

        public event EventHandler<SqlCeRowsCopiedEventArgs> RowsCopied;

        /// <summary>
        /// Inserts every row in one transaction: each mapped source column into its destination
        /// column. A failure rolls the whole table back.
        /// </summary>
        public void WriteToServer(DataTable pTable)
        {
            using (var vConnection = new SqlCeConnection(_connectionString))
            {
                vConnection.Open();
                using (SqlCeCommand vInsert = vConnection.CreateCommand())
                {
                    vInsert.CommandText = "INSERT INTO " + Quote(DestinationTableName) +
                                          " (" + string.Join(", ", ColumnMappings.Select(pM => Quote(pM.DestinationColumn))) + ") VALUES (" +
                                          string.Join(", ", ColumnMappings.Select((pM, pI) => "@p" + pI)) + ")";
                    new SqlCeCommand("BEGIN", vConnection).ExecuteNonQuery();
                    try
                    {
                        long vCopied = 0;
                        foreach (DataRow vRow in pTable.Rows)
                        {
                            vInsert.Parameters.Clear();
                            for (int i = 0; i < ColumnMappings.Count; i++)
                                vInsert.Parameters.AddWithValue("@p" + i, vRow[ColumnMappings[i].SourceColumn]);
                            vInsert.ExecuteNonQuery();

                            vCopied++;
                            if (NotifyAfter > 0 && vCopied % NotifyAfter == 0)
                                RowsCopied?.Invoke(this, new SqlCeRowsCopiedEventArgs(vCopied));
                        }

                        new SqlCeCommand("COMMIT", vConnection).ExecuteNonQuery();
                    }
                    catch
                    {
                        new SqlCeCommand("ROLLBACK", vConnection).ExecuteNonQuery();
                        throw;
                    }
                }
            }
        }

        private static string Quote(string pName)
        {
            return "[" + pName.Replace("]", "]]") + "]";
        }

        public void Dispose()
        {
        }
    }

    public class SqlCeBulkCopyColumnMapping
    {
        public SqlCeBulkCopyColumnMapping(string pSourceColumn, string pDestinationColumn)
        {
            SourceColumn = pSourceColumn;
            DestinationColumn = pDestinationColumn;
        }

        public string SourceColumn { get; }
        public string DestinationColumn { get; }
    }

    public class SqlCeRowsCopiedEventArgs : EventArgs
    {
        public SqlCeRowsCopiedEventArgs(long pRowsCopied)
        {
            RowsCopied = pRowsCopied;
        }

        /// <summary>Rows written so far by this WriteToServer.</summary>
        public long RowsCopied { get; }
    }
}
