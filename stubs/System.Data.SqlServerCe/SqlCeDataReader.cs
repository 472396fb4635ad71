// Stand-in for System.Data.SqlServerCe.SqlCeDataReader (SQL Server Compact 4.0): the rows of a
// SQLite query, as a DbDataReader (SqlBulkCopy reads it).
using System.Collections;
using System.Data.Common;
using Microsoft.Data.Sqlite;

namespace System.Data.SqlServerCe
{
    public class SqlCeDataReader : DbDataReader
    {
        private readonly SqliteDataReader _inner;

        internal SqlCeDataReader(SqliteDataReader pInner)
        {
            _inner = pInner;
        }

        public override int Depth => _inner.Depth;
        public override int FieldCount => _inner.FieldCount;
        public override bool HasRows => _inner.HasRows;
        public override bool IsClosed => _inner.IsClosed;
        public override int RecordsAffected => _inner.RecordsAffected;
        public override object this[int pOrdinal] => GetValue(pOrdinal);
        public override object this[string pName] => GetValue(GetOrdinal(pName));

        public override bool Read() => _inner.Read();
        public override bool NextResult() => _inner.NextResult();
        public override void Close() => _inner.Close();
        public override DataTable GetSchemaTable() => _inner.GetSchemaTable();
        public override IEnumerator GetEnumerator() => _inner.GetEnumerator();

        public override string GetName(int pOrdinal) => _inner.GetName(pOrdinal);
        public override int GetOrdinal(string pName) => _inner.GetOrdinal(pName);
        public override string GetDataTypeName(int pOrdinal) => _inner.GetDataTypeName(pOrdinal);
        public override Type GetFieldType(int pOrdinal) => _inner.GetFieldType(pOrdinal);
        public override bool IsDBNull(int pOrdinal) => _inner.IsDBNull(pOrdinal);

        /// <summary>
        /// Compact hands each value over as the CLR type of its column; SQLite stores GUIDs as
        /// blobs and dates and decimals as text, so the column's declared type picks the reading
        /// (SqlBulkCopy takes no blob or text for a uniqueidentifier).
        /// </summary>
        public override object GetValue(int pOrdinal)
        {
            if (_inner.IsDBNull(pOrdinal))
                return DBNull.Value;
            switch (_inner.GetDataTypeName(pOrdinal).ToLowerInvariant())
            {
                case "uniqueidentifier": return _inner.GetGuid(pOrdinal);
                case "datetime": return _inner.GetDateTime(pOrdinal);
                case "decimal": case "numeric": case "money": return _inner.GetDecimal(pOrdinal);
                case "bit": return _inner.GetBoolean(pOrdinal);
                case "int": return _inner.GetInt32(pOrdinal);
                default: return _inner.GetValue(pOrdinal);
            }
        }

        public override int GetValues(object[] pValues) => _inner.GetValues(pValues);
        public override bool GetBoolean(int pOrdinal) => _inner.GetBoolean(pOrdinal);
        public override byte GetByte(int pOrdinal) => _inner.GetByte(pOrdinal);
        public override long GetBytes(int pOrdinal, long pDataOffset, byte[] pBuffer, int pBufferOffset, int pLength) => _inner.GetBytes(pOrdinal, pDataOffset, pBuffer, pBufferOffset, pLength);
        public override char GetChar(int pOrdinal) => _inner.GetChar(pOrdinal);
        public override long GetChars(int pOrdinal, long pDataOffset, char[] pBuffer, int pBufferOffset, int pLength) => _inner.GetChars(pOrdinal, pDataOffset, pBuffer, pBufferOffset, pLength);
        public override DateTime GetDateTime(int pOrdinal) => _inner.GetDateTime(pOrdinal);
        public override decimal GetDecimal(int pOrdinal) => _inner.GetDecimal(pOrdinal);
        public override double GetDouble(int pOrdinal) => _inner.GetDouble(pOrdinal);
        public override float GetFloat(int pOrdinal) => _inner.GetFloat(pOrdinal);
        public override Guid GetGuid(int pOrdinal) => _inner.GetGuid(pOrdinal);
        public override short GetInt16(int pOrdinal) => _inner.GetInt16(pOrdinal);
        public override int GetInt32(int pOrdinal) => _inner.GetInt32(pOrdinal);
        public override long GetInt64(int pOrdinal) => _inner.GetInt64(pOrdinal);
        public override string GetString(int pOrdinal) => _inner.GetString(pOrdinal);

        protected override void Dispose(bool pDisposing)
        {
            if (pDisposing)
                _inner.Dispose();
            base.Dispose(pDisposing);
        }
    }
}
